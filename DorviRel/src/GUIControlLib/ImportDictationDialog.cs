using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// Picks the dictation files to upload, with the choices to delete the originals afterwards and
  /// to keep those choices as the default.
  /// </summary>
  public partial class ImportDictationDialog : Form
  {
    private readonly string filter;

    private readonly IntPtr ownerHandle;

    /// <summary>
    /// ImportDictationDialog constructor
    /// </summary>
    /// <param name="title">window title; empty for the upload menu's text</param>
    /// <param name="fileName">a file to start the list with; empty for none</param>
    /// <param name="filter">file types in the common dialog form: description and pattern pairs, each ended by "\0"</param>
    /// <param name="ownerHandle">window the file picker belongs to</param>
    public ImportDictationDialog(string title, string fileName, string filter, IntPtr ownerHandle)
    {
      InitializeComponent();
      this.Text = string.IsNullOrEmpty(title) ? Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_MENU_UPLOAD_TO_CLOUD).TrimEnd('.', '…') : title;
      this.fileNameLabel.Text = Glossary.GetString(StringResourceIds.IDS_FILE_NAME);
      this.browseButton.Text = Glossary.GetString(StringResourceIds.IDS_OPTION_WF_DR_BROWSE);
      this.originalDeleteCheckBox.Text = Glossary.GetString(StringResourceIds.IDS_IMPORT_ORIGINALDELETE);
      this.defaultCheckBox.Text = Glossary.GetString(StringResourceIds.IDS_IMPORT_DEFAULTCHECK);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
      this.cancelButton.Text = Glossary.GetString(StringResourceIds.IDS_CANCEL);

      // "desc\0pattern;\0...\0\0" becomes "desc|pattern|...".
      this.filter = string.Join("|", (filter ?? string.Empty).Split('\0').Where(s => s.Length > 0).Select(s => s.TrimEnd(';')));
      this.ownerHandle = ownerHandle;
      if (!string.IsNullOrEmpty(fileName))
      {
        this.fileListBox.Items.Add(fileName);
      }
    }

    /// <summary>
    /// Folder the file picker opens in; after a pick, the folder of the picked files.
    /// </summary>
    public string ImportDistination { get; set; } = string.Empty;

    /// <summary>
    /// Whether the original files are deleted after the upload.
    /// </summary>
    public bool OriginalDeleteCheck
    {
      get { return this.originalDeleteCheckBox.Checked; }
      set { this.originalDeleteCheckBox.Checked = value; }
    }

    /// <summary>
    /// Whether the choices are kept as the default.
    /// </summary>
    public bool DefaultCheck
    {
      get { return this.defaultCheckBox.Checked; }
      set { this.defaultCheckBox.Checked = value; }
    }

    /// <summary>
    /// OK when files were chosen and OK was pressed; Cancel otherwise.
    /// </summary>
    public DialogResult ImportDialogResult { get; private set; } = DialogResult.Cancel;

    /// <summary>
    /// Full paths of the chosen files.
    /// </summary>
    public List<string> FileName
    {
      get { return this.fileListBox.Items.Cast<string>().ToList(); }
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
      using (var picker = new OpenFileDialog())
      {
        picker.Multiselect = true;
        picker.Filter = this.filter;
        picker.InitialDirectory = this.ImportDistination;
        Control owner = Control.FromHandle(this.ownerHandle);
        if (picker.ShowDialog(owner ?? this) == DialogResult.OK)
        {
          foreach (string path in picker.FileNames.Where(p => !this.fileListBox.Items.Contains(p)))
          {
            this.fileListBox.Items.Add(path);
          }
          this.ImportDistination = Path.GetDirectoryName(picker.FileNames[0]);
        }
      }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      // Without a file there is nothing to upload, so OK does nothing yet.
      if (this.fileListBox.Items.Count == 0)
      {
        return;
      }
      this.ImportDialogResult = DialogResult.OK;
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.ImportDialogResult = DialogResult.Cancel;
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }
  }
}
