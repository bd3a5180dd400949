namespace DSS.GUIControlLib
{
  partial class NotificationWindowBase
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
      this.iconPictureBox = new System.Windows.Forms.PictureBox();
      this.messageLabel = new System.Windows.Forms.Label();
      this.closeButton = new System.Windows.Forms.Button();
      this.dictationListView = new System.Windows.Forms.ListView();
      this.autoCloseTimer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // iconPictureBox
      // 
      this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
      this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
      this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.iconPictureBox.Name = "iconPictureBox";
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new System.Drawing.Point(56, 12);
      this.messageLabel.Size = new System.Drawing.Size(260, 32);
      this.messageLabel.AutoEllipsis = true;
      this.messageLabel.Name = "messageLabel";
      // 
      // closeButton
      // 
      this.closeButton.Location = new System.Drawing.Point(322, 8);
      this.closeButton.Size = new System.Drawing.Size(24, 24);
      this.closeButton.Text = "×";
      this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
      this.closeButton.Name = "closeButton";
      // 
      // dictationListView
      // 
      this.dictationListView.Location = new System.Drawing.Point(12, 52);
      this.dictationListView.Size = new System.Drawing.Size(334, 100);
      this.dictationListView.View = System.Windows.Forms.View.Details;
      this.dictationListView.FullRowSelect = true;
      this.dictationListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.dictationListView.Name = "dictationListView";
      // 
      // autoCloseTimer
      // 
      this.autoCloseTimer.Tick += new System.EventHandler(this.AutoCloseTimer_Tick);
      // 
      // NotificationWindowBase
      // 
      this.ClientSize = new System.Drawing.Size(358, 164);
      this.ControlBox = false;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.TopMost = true;
      this.Shown += new System.EventHandler(this.NotificationWindowBase_Shown);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NotificationWindowBase_FormClosed);
      this.Controls.Add(this.iconPictureBox);
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.closeButton);
      this.Controls.Add(this.dictationListView);
      this.Name = "NotificationWindowBase";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.PictureBox iconPictureBox;
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Button closeButton;
    private System.Windows.Forms.ListView dictationListView;
    private System.Windows.Forms.Timer autoCloseTimer;
  }
}
