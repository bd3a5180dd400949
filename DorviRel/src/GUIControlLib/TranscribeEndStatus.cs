using System;
using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// Asks how a transcription ends: finished, pending or cancelled, and whether the next file
  /// follows. Closing it without OK answers None.
  /// </summary>
  public partial class TranscribeEndStatus : Form
  {
    /// <summary>
    /// The answer.
    /// </summary>
    public enum StatusType
    {
      Finished,
      Pending,
      Cancel,
      None,
    }

    public TranscribeEndStatus()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_CHANGE_STATUS);
      this.finishedRadioButton.Text = Glossary.GetString(StringResourceIds.IDS_CHANGE_STATUS_FINISHED);
      this.pendingRadioButton.Text = Glossary.GetString(StringResourceIds.IDS_CHANGE_STATUS_PENDING);
      this.cancelRadioButton.Text = Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_TCW_MENU_FILE_CANCEL);
      this.nextFileCheckBox.Text = Glossary.GetString(StringResourceIds.IDS_TRANSCRIBE_THE_NEXT_FILE);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
      this.cancelButton.Text = Glossary.GetString(StringResourceIds.IDS_CANCEL);
    }

    /// <summary>
    /// Whether the next file is transcribed afterwards.
    /// </summary>
    public bool CheckStatus
    {
      get { return this.nextFileCheckBox.Checked; }
      set { this.nextFileCheckBox.Checked = value; }
    }

    /// <summary>
    /// True when a hot key or foot switch has already chosen the status; the dialog then closes
    /// at once with it.
    /// </summary>
    public bool IsHotkey { get; set; }

    /// <summary>
    /// The chosen status.
    /// </summary>
    public StatusType Status { get; set; } = StatusType.None;

    /// <summary>
    /// Playback data of the dictation, passed on to the caller.
    /// </summary>
    public bool Mp3FileFormat { get; set; }

    public string Mp3FilePath { get; set; }

    public int Mp3PlaybackPosition { get; set; }

    public int[] Mp3IndexMark { get; set; }

    private bool isAnswered;

    private void TranscribeEndStatus_Shown(object sender, EventArgs e)
    {
      if (this.IsHotkey)
      {
        this.isAnswered = true;
        this.Close();
        return;
      }
      this.finishedRadioButton.Checked = this.Status != StatusType.Pending && this.Status != StatusType.Cancel;
      this.pendingRadioButton.Checked = this.Status == StatusType.Pending;
      this.cancelRadioButton.Checked = this.Status == StatusType.Cancel;
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      this.Status = this.pendingRadioButton.Checked ? StatusType.Pending
        : this.cancelRadioButton.Checked ? StatusType.Cancel
        : StatusType.Finished;
      this.isAnswered = true;
      this.DialogResult = DialogResult.OK;
    }

    private void TranscribeEndStatus_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (!this.isAnswered)
      {
        this.Status = StatusType.None;
      }
    }
  }
}
