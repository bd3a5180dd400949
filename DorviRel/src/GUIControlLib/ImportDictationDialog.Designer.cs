namespace DSS.GUIControlLib
{
  partial class ImportDictationDialog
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
      this.fileNameLabel = new System.Windows.Forms.Label();
      this.fileListBox = new System.Windows.Forms.ListBox();
      this.browseButton = new System.Windows.Forms.Button();
      this.originalDeleteCheckBox = new System.Windows.Forms.CheckBox();
      this.defaultCheckBox = new System.Windows.Forms.CheckBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // fileNameLabel
      // 
      this.fileNameLabel.Location = new System.Drawing.Point(12, 12);
      this.fileNameLabel.Size = new System.Drawing.Size(360, 20);
      this.fileNameLabel.Name = "fileNameLabel";
      // 
      // fileListBox
      // 
      this.fileListBox.Location = new System.Drawing.Point(12, 36);
      this.fileListBox.Size = new System.Drawing.Size(360, 120);
      this.fileListBox.HorizontalScrollbar = true;
      this.fileListBox.Name = "fileListBox";
      // 
      // browseButton
      // 
      this.browseButton.Location = new System.Drawing.Point(382, 36);
      this.browseButton.Size = new System.Drawing.Size(90, 23);
      this.browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
      this.browseButton.Name = "browseButton";
      // 
      // originalDeleteCheckBox
      // 
      this.originalDeleteCheckBox.Location = new System.Drawing.Point(12, 166);
      this.originalDeleteCheckBox.Size = new System.Drawing.Size(460, 20);
      this.originalDeleteCheckBox.Name = "originalDeleteCheckBox";
      // 
      // defaultCheckBox
      // 
      this.defaultCheckBox.Location = new System.Drawing.Point(12, 190);
      this.defaultCheckBox.Size = new System.Drawing.Size(460, 20);
      this.defaultCheckBox.Name = "defaultCheckBox";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(316, 222);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      this.okButton.Name = "okButton";
      // 
      // cancelButton
      // 
      this.cancelButton.Location = new System.Drawing.Point(397, 222);
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      this.cancelButton.Name = "cancelButton";
      // 
      // ImportDictationDialog
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(484, 257);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.fileNameLabel);
      this.Controls.Add(this.fileListBox);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.originalDeleteCheckBox);
      this.Controls.Add(this.defaultCheckBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Name = "ImportDictationDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label fileNameLabel;
    private System.Windows.Forms.ListBox fileListBox;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.CheckBox originalDeleteCheckBox;
    private System.Windows.Forms.CheckBox defaultCheckBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
  }
}
