namespace DSS.GUIControlLib
{
  partial class VersionDialog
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
      this.appNameLabel = new System.Windows.Forms.Label();
      this.versionLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // appNameLabel
      // 
      this.appNameLabel.Location = new System.Drawing.Point(12, 12);
      this.appNameLabel.Size = new System.Drawing.Size(300, 20);
      this.appNameLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.MessageBoxFont, System.Drawing.FontStyle.Bold);
      this.appNameLabel.Name = "appNameLabel";
      // 
      // versionLabel
      // 
      this.versionLabel.Location = new System.Drawing.Point(12, 40);
      this.versionLabel.Size = new System.Drawing.Size(300, 20);
      this.versionLabel.Name = "versionLabel";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(237, 70);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      this.okButton.Name = "okButton";
      // 
      // VersionDialog
      // 
      this.AcceptButton = this.okButton;
      this.ClientSize = new System.Drawing.Size(324, 105);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.appNameLabel);
      this.Controls.Add(this.versionLabel);
      this.Controls.Add(this.okButton);
      this.Name = "VersionDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label appNameLabel;
    private System.Windows.Forms.Label versionLabel;
    private System.Windows.Forms.Button okButton;
  }
}
