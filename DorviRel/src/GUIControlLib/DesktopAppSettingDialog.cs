using System;
using System.Windows.Forms;
using DSS.GUIResourceLib;
using OptionManagement;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// The application's settings: the data folder that holds the dictations, backups and logs.
  /// </summary>
  public partial class DesktopAppSettingDialog : Form
  {
    private readonly OptionManager optionManager;

    private CfgDapGeneral general;

    /// <summary>
    /// Raised after OK has stored a data folder other than the one before.
    /// </summary>
    public event EventHandler DataFolderChange;

    /// <summary>
    /// DesktopAppSettingDialog constructor
    /// </summary>
    /// <param name="optionManager">option manager the settings are read from and stored in</param>
    public DesktopAppSettingDialog(OptionManager optionManager)
    {
      InitializeComponent();
      this.optionManager = optionManager;
      this.Text = Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_MENU_SETTINGS).TrimEnd('.', '…');
      this.dataFolderLabel.Text = Glossary.GetString(StringResourceIds.IDS_USERSETTING_GENERAL_DATA_FOLDER_LABEL);
      this.browseButton.Text = Glossary.GetString(StringResourceIds.IDS_OPTION_WF_DR_BROWSE);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
      this.cancelButton.Text = Glossary.GetString(StringResourceIds.IDS_CANCEL);
    }

    /// <summary>
    /// Whether the direct recording settings are offered; this application has none.
    /// </summary>
    public bool DirectRecording { get; set; }

    /// <summary>
    /// Whether the instruction comment settings are offered; this application has none.
    /// </summary>
    public bool InstructionComment { get; set; }

    private void DesktopAppSettingDialog_Load(object sender, EventArgs e)
    {
      this.optionManager.GetCfgDapGeneral(out this.general);
      this.dataFolderTextBox.Text = this.general?.DataFolderPath ?? string.Empty;
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
      using (var picker = new FolderBrowserDialog())
      {
        picker.SelectedPath = this.dataFolderTextBox.Text;
        if (picker.ShowDialog(this) == DialogResult.OK)
        {
          this.dataFolderTextBox.Text = picker.SelectedPath;
        }
      }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      string folder = this.dataFolderTextBox.Text.Trim();
      bool isChanged = this.general != null && folder.Length > 0 && folder != this.general.DataFolderPath;
      if (isChanged)
      {
        this.general.DataFolderPath = folder;
        this.optionManager.SetCfgDapGeneral(this.general);
      }
      this.DialogResult = DialogResult.OK;
      this.Close();
      if (isChanged)
      {
        this.DataFolderChange?.Invoke(this, EventArgs.Empty);
      }
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }
  }
}
