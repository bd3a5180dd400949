namespace DSS.GUIControlLib
{
  partial class TranscribeEndStatus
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
      this.finishedRadioButton = new System.Windows.Forms.RadioButton();
      this.pendingRadioButton = new System.Windows.Forms.RadioButton();
      this.cancelRadioButton = new System.Windows.Forms.RadioButton();
      this.nextFileCheckBox = new System.Windows.Forms.CheckBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // finishedRadioButton
      // 
      this.finishedRadioButton.Location = new System.Drawing.Point(12, 12);
      this.finishedRadioButton.Size = new System.Drawing.Size(250, 20);
      this.finishedRadioButton.Checked = true;
      this.finishedRadioButton.Name = "finishedRadioButton";
      // 
      // pendingRadioButton
      // 
      this.pendingRadioButton.Location = new System.Drawing.Point(12, 36);
      this.pendingRadioButton.Size = new System.Drawing.Size(250, 20);
      this.pendingRadioButton.Name = "pendingRadioButton";
      // 
      // cancelRadioButton
      // 
      this.cancelRadioButton.Location = new System.Drawing.Point(12, 60);
      this.cancelRadioButton.Size = new System.Drawing.Size(250, 20);
      this.cancelRadioButton.Name = "cancelRadioButton";
      // 
      // nextFileCheckBox
      // 
      this.nextFileCheckBox.Location = new System.Drawing.Point(12, 92);
      this.nextFileCheckBox.Size = new System.Drawing.Size(250, 20);
      this.nextFileCheckBox.Name = "nextFileCheckBox";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(106, 124);
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      this.okButton.Name = "okButton";
      // 
      // cancelButton
      // 
      this.cancelButton.Location = new System.Drawing.Point(187, 124);
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      // 
      // TranscribeEndStatus
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(274, 159);
      this.Shown += new System.EventHandler(this.TranscribeEndStatus_Shown);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TranscribeEndStatus_FormClosing);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Controls.Add(this.finishedRadioButton);
      this.Controls.Add(this.pendingRadioButton);
      this.Controls.Add(this.cancelRadioButton);
      this.Controls.Add(this.nextFileCheckBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Name = "TranscribeEndStatus";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.RadioButton finishedRadioButton;
    private System.Windows.Forms.RadioButton pendingRadioButton;
    private System.Windows.Forms.RadioButton cancelRadioButton;
    private System.Windows.Forms.CheckBox nextFileCheckBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
  }
}
