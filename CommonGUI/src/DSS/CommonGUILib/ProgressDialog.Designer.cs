namespace DSS.CommonGUILib
{
  partial class ProgressDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.animationPictureBox = new System.Windows.Forms.PictureBox();
      this.fromCaptionLabel = new System.Windows.Forms.Label();
      this.fromLabel = new System.Windows.Forms.Label();
      this.toCaptionLabel = new System.Windows.Forms.Label();
      this.toLabel = new System.Windows.Forms.Label();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.remainingCaptionLabel = new System.Windows.Forms.Label();
      this.remainingLabel = new System.Windows.Forms.Label();
      this.cancelButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.animationPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // animationPictureBox
      // 
      this.animationPictureBox.Location = new System.Drawing.Point(12, 12);
      this.animationPictureBox.Name = "animationPictureBox";
      this.animationPictureBox.Size = new System.Drawing.Size(360, 50);
      this.animationPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.animationPictureBox.TabIndex = 0;
      this.animationPictureBox.TabStop = false;
      // 
      // fromCaptionLabel
      // 
      this.fromCaptionLabel.AutoSize = true;
      this.fromCaptionLabel.Location = new System.Drawing.Point(12, 72);
      this.fromCaptionLabel.Name = "fromCaptionLabel";
      this.fromCaptionLabel.Size = new System.Drawing.Size(33, 13);
      this.fromCaptionLabel.TabIndex = 1;
      this.fromCaptionLabel.Text = "From:";
      // 
      // fromLabel
      // 
      this.fromLabel.AutoEllipsis = true;
      this.fromLabel.Location = new System.Drawing.Point(80, 72);
      this.fromLabel.Name = "fromLabel";
      this.fromLabel.Size = new System.Drawing.Size(292, 13);
      this.fromLabel.TabIndex = 2;
      // 
      // toCaptionLabel
      // 
      this.toCaptionLabel.AutoSize = true;
      this.toCaptionLabel.Location = new System.Drawing.Point(12, 94);
      this.toCaptionLabel.Name = "toCaptionLabel";
      this.toCaptionLabel.Size = new System.Drawing.Size(23, 13);
      this.toCaptionLabel.TabIndex = 3;
      this.toCaptionLabel.Text = "To:";
      // 
      // toLabel
      // 
      this.toLabel.AutoEllipsis = true;
      this.toLabel.Location = new System.Drawing.Point(80, 94);
      this.toLabel.Name = "toLabel";
      this.toLabel.Size = new System.Drawing.Size(292, 13);
      this.toLabel.TabIndex = 4;
      // 
      // progressBar
      // 
      this.progressBar.Location = new System.Drawing.Point(12, 118);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(360, 20);
      this.progressBar.TabIndex = 5;
      // 
      // remainingCaptionLabel
      // 
      this.remainingCaptionLabel.AutoSize = true;
      this.remainingCaptionLabel.Location = new System.Drawing.Point(12, 148);
      this.remainingCaptionLabel.Name = "remainingCaptionLabel";
      this.remainingCaptionLabel.Size = new System.Drawing.Size(60, 13);
      this.remainingCaptionLabel.TabIndex = 6;
      this.remainingCaptionLabel.Text = "Remaining:";
      // 
      // remainingLabel
      // 
      this.remainingLabel.AutoEllipsis = true;
      this.remainingLabel.Location = new System.Drawing.Point(80, 148);
      this.remainingLabel.Name = "remainingLabel";
      this.remainingLabel.Size = new System.Drawing.Size(200, 13);
      this.remainingLabel.TabIndex = 7;
      // 
      // cancelButton
      // 
      this.cancelButton.Location = new System.Drawing.Point(297, 143);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 8;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // ProgressDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(384, 178);
      this.ControlBox = false;
      this.Controls.Add(this.animationPictureBox);
      this.Controls.Add(this.fromCaptionLabel);
      this.Controls.Add(this.fromLabel);
      this.Controls.Add(this.toCaptionLabel);
      this.Controls.Add(this.toLabel);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.remainingCaptionLabel);
      this.Controls.Add(this.remainingLabel);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProgressDialog";
      this.ShowInTaskbar = false;
      this.Text = "Progress";
      ((System.ComponentModel.ISupportInitialize)(this.animationPictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.PictureBox animationPictureBox;
    private System.Windows.Forms.Label fromCaptionLabel;
    private System.Windows.Forms.Label fromLabel;
    private System.Windows.Forms.Label toCaptionLabel;
    private System.Windows.Forms.Label toLabel;
    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.Label remainingCaptionLabel;
    private System.Windows.Forms.Label remainingLabel;
    private System.Windows.Forms.Button cancelButton;
  }
}
