namespace DSS.GUIControlLib
{
  partial class PopupDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Releases the resources in use.
    /// </summary>
    /// <param name="disposing">true to release managed resources</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.textLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // textLabel
      // 
      this.textLabel.Location = new System.Drawing.Point(12, 12);
      this.textLabel.Size = new System.Drawing.Size(300, 40);
      this.textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textLabel.Name = "textLabel";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(125, 60);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      // 
      // PopupDialog
      // 
      this.AcceptButton = this.okButton;
      this.ClientSize = new System.Drawing.Size(324, 95);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.textLabel);
      this.Controls.Add(this.okButton);
      this.Name = "PopupDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label textLabel;
    private System.Windows.Forms.Button okButton;
  }
}
