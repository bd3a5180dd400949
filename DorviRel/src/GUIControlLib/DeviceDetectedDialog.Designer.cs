namespace DSS.GUIControlLib
{
  partial class DeviceDetectedDialog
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
      this.messageLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new System.Drawing.Point(12, 12);
      this.messageLabel.Size = new System.Drawing.Size(360, 60);
      this.messageLabel.Name = "messageLabel";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(297, 80);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      // 
      // DeviceDetectedDialog
      // 
      this.AcceptButton = this.okButton;
      this.ClientSize = new System.Drawing.Size(384, 115);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.okButton);
      this.Name = "DeviceDetectedDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Button okButton;
  }
}
