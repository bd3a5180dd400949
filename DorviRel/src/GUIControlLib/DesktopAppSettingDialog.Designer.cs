namespace DSS.GUIControlLib
{
  partial class DesktopAppSettingDialog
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
      this.dataFolderLabel = new System.Windows.Forms.Label();
      this.dataFolderTextBox = new System.Windows.Forms.TextBox();
      this.browseButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // dataFolderLabel
      // 
      this.dataFolderLabel.Location = new System.Drawing.Point(12, 12);
      this.dataFolderLabel.Size = new System.Drawing.Size(360, 20);
      this.dataFolderLabel.Name = "dataFolderLabel";
      // 
      // dataFolderTextBox
      // 
      this.dataFolderTextBox.Location = new System.Drawing.Point(12, 36);
      this.dataFolderTextBox.Size = new System.Drawing.Size(360, 20);
      this.dataFolderTextBox.Name = "dataFolderTextBox";
      // 
      // browseButton
      // 
      this.browseButton.Location = new System.Drawing.Point(382, 34);
      this.browseButton.Size = new System.Drawing.Size(90, 23);
      this.browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
      this.browseButton.Name = "browseButton";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(316, 72);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      this.okButton.Name = "okButton";
      // 
      // cancelButton
      // 
      this.cancelButton.Location = new System.Drawing.Point(397, 72);
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      this.cancelButton.Name = "cancelButton";
      // 
      // DesktopAppSettingDialog
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(484, 107);
      this.Load += new System.EventHandler(this.DesktopAppSettingDialog_Load);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.dataFolderLabel);
      this.Controls.Add(this.dataFolderTextBox);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Name = "DesktopAppSettingDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label dataFolderLabel;
    private System.Windows.Forms.TextBox dataFolderTextBox;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
  }
}
