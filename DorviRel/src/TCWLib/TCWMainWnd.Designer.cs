namespace TCWLib
{
  partial class TCWMainWnd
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
      this.panelComment = new System.Windows.Forms.Panel();
      this.textBoxComment = new System.Windows.Forms.TextBox();
      this.labelComment = new System.Windows.Forms.Label();
      this.panelComment.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelComment
      // 
      this.panelComment.Controls.Add(this.textBoxComment);
      this.panelComment.Controls.Add(this.labelComment);
      this.panelComment.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelComment.Location = new System.Drawing.Point(0, 424);
      this.panelComment.Name = "panelComment";
      this.panelComment.Size = new System.Drawing.Size(640, 56);
      this.panelComment.TabIndex = 1;
      // 
      // textBoxComment
      // 
      this.textBoxComment.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxComment.Location = new System.Drawing.Point(0, 16);
      this.textBoxComment.Multiline = true;
      this.textBoxComment.Name = "textBoxComment";
      this.textBoxComment.Size = new System.Drawing.Size(640, 40);
      this.textBoxComment.TabIndex = 1;
      // 
      // labelComment
      // 
      this.labelComment.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelComment.Location = new System.Drawing.Point(0, 0);
      this.labelComment.Name = "labelComment";
      this.labelComment.Size = new System.Drawing.Size(640, 16);
      this.labelComment.TabIndex = 0;
      this.labelComment.Text = "Comment";
      // 
      // TCWMainWnd
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.panelComment);
      this.Name = "TCWMainWnd";
      this.Text = "Transcription";
      this.panelComment.ResumeLayout(false);
      this.panelComment.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Panel panelComment;
    private System.Windows.Forms.TextBox textBoxComment;
    private System.Windows.Forms.Label labelComment;
  }
}
