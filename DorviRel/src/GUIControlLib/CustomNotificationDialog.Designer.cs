namespace DSS.GUIControlLib
{
  partial class CustomNotificationDialog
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
      this.iconPictureBox = new System.Windows.Forms.PictureBox();
      this.messageLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.yesButton = new System.Windows.Forms.Button();
      this.noButton = new System.Windows.Forms.Button();
      this.detailButton = new System.Windows.Forms.Button();
      this.descriptionTextBox = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // iconPictureBox
      // 
      this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
      this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
      this.iconPictureBox.Name = "iconPictureBox";
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new System.Drawing.Point(56, 12);
      this.messageLabel.Size = new System.Drawing.Size(316, 60);
      this.messageLabel.Name = "messageLabel";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(297, 80);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      // 
      // yesButton
      // 
      this.yesButton.Location = new System.Drawing.Point(135, 80);
      this.yesButton.Size = new System.Drawing.Size(75, 23);
      this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
      this.yesButton.Name = "yesButton";
      // 
      // noButton
      // 
      this.noButton.Location = new System.Drawing.Point(216, 80);
      this.noButton.Size = new System.Drawing.Size(75, 23);
      this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
      this.noButton.Name = "noButton";
      // 
      // detailButton
      // 
      this.detailButton.Location = new System.Drawing.Point(297, 80);
      this.detailButton.Size = new System.Drawing.Size(75, 23);
      this.detailButton.Click += new System.EventHandler(this.DetailButton_Click);
      this.detailButton.Name = "detailButton";
      // 
      // descriptionTextBox
      // 
      this.descriptionTextBox.Location = new System.Drawing.Point(12, 112);
      this.descriptionTextBox.Size = new System.Drawing.Size(360, 150);
      this.descriptionTextBox.Multiline = true;
      this.descriptionTextBox.ReadOnly = true;
      this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.descriptionTextBox.Visible = false;
      this.descriptionTextBox.Name = "descriptionTextBox";
      // 
      // CustomNotificationDialog
      // 
      this.ClientSize = new System.Drawing.Size(384, 115);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.iconPictureBox);
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.yesButton);
      this.Controls.Add(this.noButton);
      this.Controls.Add(this.detailButton);
      this.Controls.Add(this.descriptionTextBox);
      this.Name = "CustomNotificationDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.PictureBox iconPictureBox;
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button yesButton;
    private System.Windows.Forms.Button noButton;
    private System.Windows.Forms.Button detailButton;
    private System.Windows.Forms.TextBox descriptionTextBox;
  }
}
