namespace DSS.GUIControlLib
{
  partial class PopupMessageDialog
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
      this.components = new System.ComponentModel.Container();
      this.messageLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.closeTimer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new System.Drawing.Point(12, 12);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new System.Drawing.Size(360, 60);
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(297, 80);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // closeTimer
      // 
      this.closeTimer.Tick += new System.EventHandler(this.CloseTimer_Tick);
      // 
      // PopupMessageDialog
      // 
      this.AcceptButton = this.okButton;
      this.ClientSize = new System.Drawing.Size(384, 115);
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.okButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PopupMessageDialog";
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Timer closeTimer;
  }
}
