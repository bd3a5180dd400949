using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DSS.DictationLib;
using DSS.DssFormat;
using DSS.GUIResourceLib;
using OptionManagement;

namespace DSS.CommonGUILib
{
    /// <summary>
    /// Edits the job data of one dictation: file name, author, worktype and its option items,
    /// priority, lock and notes. The caller sets Dictation and the candidate lists, shows the
    /// dialog, and on OK reads the edited values back from the properties.
    /// </summary>
    public partial class EditJobDataCommonDialog : Form
    {
        /// <summary>
        /// Where the dialog is opened from.
        /// </summary>
        public enum StyleType
        {
            Upload,
        }

        public EditJobDataCommonDialog()
        {
            InitializeComponent();

            this.Text = Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_EDIT_JOB_DATA);
            this.fileNameLabel.Text = Glossary.GetString(StringResourceIds.IDS_FILE_NAME);
            this.authorIdLabel.Text = Glossary.GetString(StringResourceIds.IDS_AUTHOR_ID);
            this.workTypeIdLabel.Text = Glossary.GetString(StringResourceIds.IDS_WORKTYPE_ID);
            this.priorityCheckBox.Text = Glossary.GetString(StringResourceIds.IDS_PRIORITY);
            this.priorityLevelLabel.Text = Glossary.GetString(StringResourceIds.IDS_PRIORITY_LEVEL);
            this.lockedCheckBox.Text = Glossary.GetString(StringResourceIds.IDS_LOCKED);
            this.optionItemLabel.Text = Glossary.GetString(StringResourceIds.IDS_OPTION_ITEM);
            this.notesLabel.Text = Glossary.GetString(StringResourceIds.IDS_NOTES);
            this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
            this.cancelButton.Text = Glossary.GetString(StringResourceIds.IDS_CANCEL);
        }

        #region Input

        /// <summary>
        /// The dictation whose job data is shown.
        /// </summary>
        public DictationReference Dictation { get; set; }

        public string Password { get; set; }

        public string DeviceDrive { get; set; }

        /// <summary>
        /// The author ID the workflow settings give; a candidate when AuthorIDList is not set.
        /// </summary>
        public CfgWfAuthorID WfAuthorID { get; set; }

        /// <summary>
        /// The worktypes to choose from, with their option items.
        /// </summary>
        public List<CfgWfWorktypeID> WfWorktypeIDs { get; set; }

        /// <summary>
        /// The author IDs to choose from.
        /// </summary>
        public List<string> AuthorIDList { get; set; }

        #endregion

        #region Output

        public string FileName => this.fileNameTextBox.Text;

        public DssPriorityStatus Priority => this.priorityCheckBox.Checked ? DssPriorityStatus.Priority : DssPriorityStatus.Normal;

        public int PriorityLevel => (int)this.priorityLevelNumericUpDown.Value;

        public bool Locked => this.lockedCheckBox.Checked;

        public string AuthorID => this.authorIdComboBox.Text;

        public string WorkTypeID => this.workTypeIdComboBox.Text;

        /// <summary>
        /// The option items of the chosen worktype: Name is the label, Id the value entered.
        /// </summary>
        public Queue<DssOptionItem> OptionItemData
        {
            get
            {
                var items = new Queue<DssOptionItem>();
                foreach (DataGridViewRow row in this.optionItemDataGridView.Rows)
                {
                    items.Enqueue(new DssOptionItem
                    {
                        Name = (string)row.Cells[0].Value ?? string.Empty,
                        Id = (string)row.Cells[1].Value ?? string.Empty,
                    });
                }
                return items;
            }
        }

        public string Notes => this.notesTextBox.Text;

        #endregion

        /// <summary>
        /// Fills the controls from Dictation and the candidate lists.
        /// </summary>
        private void EditJobDataCommonDialog_Load(object sender, EventArgs e)
        {
            if (this.AuthorIDList != null)
            {
                this.authorIdComboBox.Items.AddRange(this.AuthorIDList.ToArray());
            }
            else if (this.WfAuthorID != null && !string.IsNullOrEmpty(this.WfAuthorID.strId))
            {
                this.authorIdComboBox.Items.Add(this.WfAuthorID.strId);
            }
            if (this.WfWorktypeIDs != null)
            {
                this.workTypeIdComboBox.Items.AddRange(this.WfWorktypeIDs.Select(w => w.strId).ToArray());
            }

            if (this.Dictation == null)
            {
                return;
            }

            this.fileNameTextBox.Text = string.IsNullOrEmpty(this.Dictation.EditedFileName) ? this.Dictation.FileName : this.Dictation.EditedFileName;
            this.authorIdComboBox.Text = this.Dictation.AuthorID;
            this.workTypeIdComboBox.Text = this.Dictation.WorkTypeID;
            this.priorityCheckBox.Checked = this.Dictation.PriorityStatus == DssPriorityStatus.Priority;
            this.priorityLevelNumericUpDown.Value = Math.Max(this.priorityLevelNumericUpDown.Minimum, Math.Min(this.priorityLevelNumericUpDown.Maximum, this.Dictation.PriorityLevel));
            this.lockedCheckBox.Checked = this.Dictation.IsLocked;
            this.notesTextBox.Text = this.Dictation.Notes;
            this.FillOptionItems();
        }

        private void WorkTypeIdComboBox_TextChanged(object sender, EventArgs e)
        {
            this.FillOptionItems();
        }

        /// <summary>
        /// One row per enabled option item of the chosen worktype. A value the dictation already
        /// holds for that label is kept; otherwise the default is shown when the worktype says so
        /// (initial display 2). Without worktype settings the dictation's own items are shown.
        /// </summary>
        private void FillOptionItems()
        {
            var current = new Dictionary<string, string>();
            if (this.Dictation?.OptionItemData != null)
            {
                foreach (var item in this.Dictation.OptionItemData)
                {
                    if (!string.IsNullOrEmpty(item.Name) && !current.ContainsKey(item.Name))
                    {
                        current.Add(item.Name, item.Id);
                    }
                }
            }

            this.optionItemDataGridView.Rows.Clear();
            CfgWfWorktypeID workType = this.WfWorktypeIDs?.FirstOrDefault(w => w.strId == this.workTypeIdComboBox.Text);
            if (workType == null)
            {
                if (this.WfWorktypeIDs == null)
                {
                    foreach (var pair in current)
                    {
                        this.optionItemDataGridView.Rows.Add(pair.Key, pair.Value);
                    }
                }
                return;
            }

            foreach (CfgWfOptionItem item in workType.arrOptionItemList.Where(i => i.uiEnable == 1))
            {
                string value;
                if (!current.TryGetValue(item.strLabel ?? string.Empty, out value))
                {
                    value = (item.uiInitDisplay == 2) ? item.strDefault : string.Empty;
                }
                this.optionItemDataGridView.Rows.Add(item.strLabel, value);
            }
        }
    }
}
