namespace DSS.GUIControlLib
{
  partial class FinishUploadDialog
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
      this.mainMessageLabel = new System.Windows.Forms.Label();
      this.subMessageLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // mainMessageLabel
      // 
      this.mainMessageLabel.Location = new System.Drawing.Point(12, 12);
      this.mainMessageLabel.Size = new System.Drawing.Size(360, 20);
      this.mainMessageLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.MessageBoxFont, System.Drawing.FontStyle.Bold);
      this.mainMessageLabel.Name = "mainMessageLabel";
      // 
      // subMessageLabel
      // 
      this.subMessageLabel.Location = new System.Drawing.Point(12, 40);
      this.subMessageLabel.Size = new System.Drawing.Size(360, 40);
      this.subMessageLabel.Name = "subMessageLabel";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(297, 88);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      // 
      // FinishUploadDialog
      // 
      this.AcceptButton = this.okButton;
      this.ClientSize = new System.Drawing.Size(384, 123);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.mainMessageLabel);
      this.Controls.Add(this.subMessageLabel);
      this.Controls.Add(this.okButton);
      this.Name = "FinishUploadDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label mainMessageLabel;
    private System.Windows.Forms.Label subMessageLabel;
    private System.Windows.Forms.Button okButton;
  }
}
