namespace DSS.GUIControlLib
{
  partial class TranscribeBar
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
      this.startButton = new System.Windows.Forms.Button();
      this.rewindButton = new System.Windows.Forms.Button();
      this.playStopButton = new System.Windows.Forms.Button();
      this.fastForwardButton = new System.Windows.Forms.Button();
      this.endButton = new System.Windows.Forms.Button();
      this.positionTrackBar = new System.Windows.Forms.TrackBar();
      this.timeLabel = new System.Windows.Forms.Label();
      this.downloadProgressBar = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();
      // 
      // startButton
      // 
      this.startButton.Location = new System.Drawing.Point(8, 8);
      this.startButton.Size = new System.Drawing.Size(36, 28);
      this.startButton.Text = "|◀";
      this.startButton.Click += new System.EventHandler(this.StartButton_Click);
      this.startButton.Name = "startButton";
      // 
      // rewindButton
      // 
      this.rewindButton.Location = new System.Drawing.Point(48, 8);
      this.rewindButton.Size = new System.Drawing.Size(36, 28);
      this.rewindButton.Text = "◀◀";
      this.rewindButton.Click += new System.EventHandler(this.RewindButton_Click);
      this.rewindButton.Name = "rewindButton";
      // 
      // playStopButton
      // 
      this.playStopButton.Location = new System.Drawing.Point(88, 8);
      this.playStopButton.Size = new System.Drawing.Size(36, 28);
      this.playStopButton.Text = "▶";
      this.playStopButton.Click += new System.EventHandler(this.PlayStopButton_Click);
      this.playStopButton.Name = "playStopButton";
      // 
      // fastForwardButton
      // 
      this.fastForwardButton.Location = new System.Drawing.Point(128, 8);
      this.fastForwardButton.Size = new System.Drawing.Size(36, 28);
      this.fastForwardButton.Text = "▶▶";
      this.fastForwardButton.Click += new System.EventHandler(this.FastForwardButton_Click);
      this.fastForwardButton.Name = "fastForwardButton";
      // 
      // endButton
      // 
      this.endButton.Location = new System.Drawing.Point(168, 8);
      this.endButton.Size = new System.Drawing.Size(36, 28);
      this.endButton.Text = "▶|";
      this.endButton.Click += new System.EventHandler(this.EndButton_Click);
      this.endButton.Name = "endButton";
      // 
      // positionTrackBar
      // 
      this.positionTrackBar.Location = new System.Drawing.Point(212, 8);
      this.positionTrackBar.Size = new System.Drawing.Size(220, 28);
      this.positionTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
      this.positionTrackBar.Scroll += new System.EventHandler(this.PositionTrackBar_Scroll);
      this.positionTrackBar.Name = "positionTrackBar";
      // 
      // timeLabel
      // 
      this.timeLabel.Location = new System.Drawing.Point(436, 12);
      this.timeLabel.Size = new System.Drawing.Size(110, 20);
      this.timeLabel.Text = "00:00:00 / 00:00:00";
      this.timeLabel.Name = "timeLabel";
      // 
      // downloadProgressBar
      // 
      this.downloadProgressBar.Location = new System.Drawing.Point(8, 12);
      this.downloadProgressBar.Size = new System.Drawing.Size(538, 20);
      this.downloadProgressBar.Visible = false;
      this.downloadProgressBar.Name = "downloadProgressBar";
      // 
      // TranscribeBar
      // 
      this.ClientSize = new System.Drawing.Size(554, 44);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.TopMost = true;
      this.Controls.Add(this.startButton);
      this.Controls.Add(this.rewindButton);
      this.Controls.Add(this.playStopButton);
      this.Controls.Add(this.fastForwardButton);
      this.Controls.Add(this.endButton);
      this.Controls.Add(this.positionTrackBar);
      this.Controls.Add(this.timeLabel);
      this.Controls.Add(this.downloadProgressBar);
      this.Name = "TranscribeBar";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button startButton;
    private System.Windows.Forms.Button rewindButton;
    private System.Windows.Forms.Button playStopButton;
    private System.Windows.Forms.Button fastForwardButton;
    private System.Windows.Forms.Button endButton;
    private System.Windows.Forms.TrackBar positionTrackBar;
    private System.Windows.Forms.Label timeLabel;
    private System.Windows.Forms.ProgressBar downloadProgressBar;
  }
}
