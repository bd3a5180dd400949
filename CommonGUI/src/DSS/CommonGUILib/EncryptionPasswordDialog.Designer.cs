namespace DSS.CommonGUILib
{
  partial class EncryptionPasswordDialog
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
      this.fileNameLabel = new System.Windows.Forms.Label();
      this.passwordTextBox = new System.Windows.Forms.TextBox();
      this.confirmLabel = new System.Windows.Forms.Label();
      this.confirmTextBox = new System.Windows.Forms.TextBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new System.Drawing.Point(12, 12);
      this.messageLabel.Size = new System.Drawing.Size(300, 20);
      this.messageLabel.Name = "messageLabel";
      // 
      // fileNameLabel
      // 
      this.fileNameLabel.Location = new System.Drawing.Point(12, 36);
      this.fileNameLabel.Size = new System.Drawing.Size(300, 20);
      this.fileNameLabel.Name = "fileNameLabel";
      // 
      // passwordTextBox
      // 
      this.passwordTextBox.Location = new System.Drawing.Point(12, 60);
      this.passwordTextBox.Size = new System.Drawing.Size(300, 20);
      this.passwordTextBox.UseSystemPasswordChar = true;
      this.passwordTextBox.Name = "passwordTextBox";
      // 
      // confirmLabel
      // 
      this.confirmLabel.Location = new System.Drawing.Point(12, 88);
      this.confirmLabel.Size = new System.Drawing.Size(300, 20);
      this.confirmLabel.Name = "confirmLabel";
      // 
      // confirmTextBox
      // 
      this.confirmTextBox.Location = new System.Drawing.Point(12, 112);
      this.confirmTextBox.Size = new System.Drawing.Size(300, 20);
      this.confirmTextBox.UseSystemPasswordChar = true;
      this.confirmTextBox.Name = "confirmTextBox";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(156, 144);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      this.okButton.Name = "okButton";
      // 
      // cancelButton
      // 
      this.cancelButton.Location = new System.Drawing.Point(237, 144);
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      // 
      // EncryptionPasswordDialog
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(324, 179);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.fileNameLabel);
      this.Controls.Add(this.passwordTextBox);
      this.Controls.Add(this.confirmLabel);
      this.Controls.Add(this.confirmTextBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Name = "EncryptionPasswordDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Label fileNameLabel;
    private System.Windows.Forms.TextBox passwordTextBox;
    private System.Windows.Forms.Label confirmLabel;
    private System.Windows.Forms.TextBox confirmTextBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
  }
}
