namespace DSS.CommonGUILib
{
  partial class EditJobDataCommonDialog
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
      this.fileNameLabel = new System.Windows.Forms.Label();
      this.fileNameTextBox = new System.Windows.Forms.TextBox();
      this.authorIdLabel = new System.Windows.Forms.Label();
      this.authorIdComboBox = new System.Windows.Forms.ComboBox();
      this.workTypeIdLabel = new System.Windows.Forms.Label();
      this.workTypeIdComboBox = new System.Windows.Forms.ComboBox();
      this.optionItemLabel = new System.Windows.Forms.Label();
      this.optionItemDataGridView = new System.Windows.Forms.DataGridView();
      this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.valueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.priorityCheckBox = new System.Windows.Forms.CheckBox();
      this.priorityLevelLabel = new System.Windows.Forms.Label();
      this.priorityLevelNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.lockedCheckBox = new System.Windows.Forms.CheckBox();
      this.notesLabel = new System.Windows.Forms.Label();
      this.notesTextBox = new System.Windows.Forms.TextBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.optionItemDataGridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.priorityLevelNumericUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // fileNameLabel
      // 
      this.fileNameLabel.AutoSize = true;
      this.fileNameLabel.Location = new System.Drawing.Point(12, 15);
      this.fileNameLabel.Name = "fileNameLabel";
      this.fileNameLabel.Size = new System.Drawing.Size(52, 13);
      this.fileNameLabel.TabIndex = 0;
      this.fileNameLabel.Text = "File Name";
      // 
      // fileNameTextBox
      // 
      this.fileNameTextBox.Location = new System.Drawing.Point(110, 12);
      this.fileNameTextBox.Name = "fileNameTextBox";
      this.fileNameTextBox.Size = new System.Drawing.Size(262, 20);
      this.fileNameTextBox.TabIndex = 1;
      // 
      // authorIdLabel
      // 
      this.authorIdLabel.AutoSize = true;
      this.authorIdLabel.Location = new System.Drawing.Point(12, 42);
      this.authorIdLabel.Name = "authorIdLabel";
      this.authorIdLabel.Size = new System.Drawing.Size(52, 13);
      this.authorIdLabel.TabIndex = 2;
      this.authorIdLabel.Text = "Author ID";
      // 
      // authorIdComboBox
      // 
      this.authorIdComboBox.Location = new System.Drawing.Point(110, 39);
      this.authorIdComboBox.Name = "authorIdComboBox";
      this.authorIdComboBox.Size = new System.Drawing.Size(262, 21);
      this.authorIdComboBox.TabIndex = 3;
      // 
      // workTypeIdLabel
      // 
      this.workTypeIdLabel.AutoSize = true;
      this.workTypeIdLabel.Location = new System.Drawing.Point(12, 69);
      this.workTypeIdLabel.Name = "workTypeIdLabel";
      this.workTypeIdLabel.Size = new System.Drawing.Size(68, 13);
      this.workTypeIdLabel.TabIndex = 4;
      this.workTypeIdLabel.Text = "Worktype ID";
      // 
      // workTypeIdComboBox
      // 
      this.workTypeIdComboBox.Location = new System.Drawing.Point(110, 66);
      this.workTypeIdComboBox.Name = "workTypeIdComboBox";
      this.workTypeIdComboBox.Size = new System.Drawing.Size(262, 21);
      this.workTypeIdComboBox.TabIndex = 5;
      this.workTypeIdComboBox.TextChanged += new System.EventHandler(this.WorkTypeIdComboBox_TextChanged);
      // 
      // optionItemLabel
      // 
      this.optionItemLabel.AutoSize = true;
      this.optionItemLabel.Location = new System.Drawing.Point(12, 96);
      this.optionItemLabel.Name = "optionItemLabel";
      this.optionItemLabel.Size = new System.Drawing.Size(64, 13);
      this.optionItemLabel.TabIndex = 6;
      this.optionItemLabel.Text = "Option Item";
      // 
      // optionItemDataGridView
      // 
      this.optionItemDataGridView.AllowUserToAddRows = false;
      this.optionItemDataGridView.AllowUserToDeleteRows = false;
      this.optionItemDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.optionItemDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameColumn,
            this.valueColumn});
      this.optionItemDataGridView.RowHeadersVisible = false;
      this.optionItemDataGridView.Location = new System.Drawing.Point(110, 93);
      this.optionItemDataGridView.Name = "optionItemDataGridView";
      this.optionItemDataGridView.Size = new System.Drawing.Size(262, 110);
      this.optionItemDataGridView.TabIndex = 7;
      // 
      // nameColumn
      // 
      this.nameColumn.HeaderText = "";
      this.nameColumn.Name = "nameColumn";
      this.nameColumn.ReadOnly = true;
      this.nameColumn.Width = 110;
      // 
      // valueColumn
      // 
      this.valueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.valueColumn.HeaderText = "";
      this.valueColumn.Name = "valueColumn";
      // 
      // priorityCheckBox
      // 
      this.priorityCheckBox.AutoSize = true;
      this.priorityCheckBox.Location = new System.Drawing.Point(110, 212);
      this.priorityCheckBox.Name = "priorityCheckBox";
      this.priorityCheckBox.Size = new System.Drawing.Size(57, 17);
      this.priorityCheckBox.TabIndex = 8;
      this.priorityCheckBox.Text = "Priority";
      this.priorityCheckBox.UseVisualStyleBackColor = true;
      // 
      // priorityLevelLabel
      // 
      this.priorityLevelLabel.AutoSize = true;
      this.priorityLevelLabel.Location = new System.Drawing.Point(12, 238);
      this.priorityLevelLabel.Name = "priorityLevelLabel";
      this.priorityLevelLabel.Size = new System.Drawing.Size(70, 13);
      this.priorityLevelLabel.TabIndex = 9;
      this.priorityLevelLabel.Text = "Priority Level";
      // 
      // priorityLevelNumericUpDown
      // 
      this.priorityLevelNumericUpDown.Location = new System.Drawing.Point(110, 236);
      this.priorityLevelNumericUpDown.Name = "priorityLevelNumericUpDown";
      this.priorityLevelNumericUpDown.Size = new System.Drawing.Size(60, 20);
      this.priorityLevelNumericUpDown.TabIndex = 10;
      this.priorityLevelNumericUpDown.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
      // 
      // lockedCheckBox
      // 
      this.lockedCheckBox.AutoSize = true;
      this.lockedCheckBox.Location = new System.Drawing.Point(200, 237);
      this.lockedCheckBox.Name = "lockedCheckBox";
      this.lockedCheckBox.Size = new System.Drawing.Size(58, 17);
      this.lockedCheckBox.TabIndex = 11;
      this.lockedCheckBox.Text = "Locked";
      this.lockedCheckBox.UseVisualStyleBackColor = true;
      // 
      // notesLabel
      // 
      this.notesLabel.AutoSize = true;
      this.notesLabel.Location = new System.Drawing.Point(12, 265);
      this.notesLabel.Name = "notesLabel";
      this.notesLabel.Size = new System.Drawing.Size(35, 13);
      this.notesLabel.TabIndex = 12;
      this.notesLabel.Text = "Notes";
      // 
      // notesTextBox
      // 
      this.notesTextBox.Location = new System.Drawing.Point(110, 262);
      this.notesTextBox.Name = "notesTextBox";
      this.notesTextBox.Size = new System.Drawing.Size(262, 60);
      this.notesTextBox.TabIndex = 13;
      this.notesTextBox.Multiline = true;
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(216, 335);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 14;
      this.okButton.Text = "OK";
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // cancelButton
      // 
      this.cancelButton.Location = new System.Drawing.Point(297, 335);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 15;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // EditJobDataCommonDialog
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(384, 370);
      this.Controls.Add(this.fileNameLabel);
      this.Controls.Add(this.fileNameTextBox);
      this.Controls.Add(this.authorIdLabel);
      this.Controls.Add(this.authorIdComboBox);
      this.Controls.Add(this.workTypeIdLabel);
      this.Controls.Add(this.workTypeIdComboBox);
      this.Controls.Add(this.optionItemLabel);
      this.Controls.Add(this.optionItemDataGridView);
      this.Controls.Add(this.priorityCheckBox);
      this.Controls.Add(this.priorityLevelLabel);
      this.Controls.Add(this.priorityLevelNumericUpDown);
      this.Controls.Add(this.lockedCheckBox);
      this.Controls.Add(this.notesLabel);
      this.Controls.Add(this.notesTextBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EditJobDataCommonDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Edit Job Data";
      this.Load += new System.EventHandler(this.EditJobDataCommonDialog_Load);
      ((System.ComponentModel.ISupportInitialize)(this.optionItemDataGridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.priorityLevelNumericUpDown)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label fileNameLabel;
    private System.Windows.Forms.TextBox fileNameTextBox;
    private System.Windows.Forms.Label authorIdLabel;
    private System.Windows.Forms.ComboBox authorIdComboBox;
    private System.Windows.Forms.Label workTypeIdLabel;
    private System.Windows.Forms.ComboBox workTypeIdComboBox;
    private System.Windows.Forms.Label optionItemLabel;
    private System.Windows.Forms.DataGridView optionItemDataGridView;
    private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn valueColumn;
    private System.Windows.Forms.CheckBox priorityCheckBox;
    private System.Windows.Forms.Label priorityLevelLabel;
    private System.Windows.Forms.NumericUpDown priorityLevelNumericUpDown;
    private System.Windows.Forms.CheckBox lockedCheckBox;
    private System.Windows.Forms.Label notesLabel;
    private System.Windows.Forms.TextBox notesTextBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
  }
}
