namespace TCWLib
{
  partial class TEWMainWnd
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
      this.richTextBoxDocument = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // richTextBoxDocument
      // 
      this.richTextBoxDocument.Dock = System.Windows.Forms.DockStyle.Fill;
      this.richTextBoxDocument.Location = new System.Drawing.Point(0, 0);
      this.richTextBoxDocument.Name = "richTextBoxDocument";
      this.richTextBoxDocument.Size = new System.Drawing.Size(640, 480);
      this.richTextBoxDocument.TabIndex = 0;
      this.richTextBoxDocument.Text = "";
      // 
      // TEWMainWnd
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.richTextBoxDocument);
      this.Name = "TEWMainWnd";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Text Editor";
      this.ResumeLayout(false);

    }

    #endregion

    protected System.Windows.Forms.RichTextBox richTextBoxDocument;
  }
}
