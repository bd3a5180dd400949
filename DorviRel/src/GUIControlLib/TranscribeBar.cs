using System;
using System.IO;
using System.Windows.Forms;
using DSS.DictationLib;
using DSS.GUIResourceLib;
using OptionManagement;
using TCWLib;
using ValueChangedEventHandler = DSS.GUIControlLib.EventBase.ValueChangedEventHandler;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// The player bar: shows the download of a cloud dictation, then plays it with start, rewind,
  /// play/stop, fast forward, end and a position slider, or hands over to the transcription
  /// editor (TCW) or the text editor (TEW).
  /// </summary>
  public partial class TranscribeBar : Form, ButtonInterface
  {
    private PlayButtonEventOperation playButtonEventOperation;

    private DictationReference dictation;

    private uint playLength;

    private uint playPosition;

    private bool playButtonOn;

    /// <summary>
    /// Raised when the downloaded dictation opens in the transcription editor (TCWWindow).
    /// </summary>
    public event EventHandler DownloadCompletedTCWEditorEventHandler;

    /// <summary>
    /// Raised when the downloaded text opens in the text editor (TEWWindow).
    /// </summary>
    public event EventHandler DownloadCompletedTEWEditorEventHandler;

    /// <summary>
    /// Raised when the downloaded dictation stays in this bar to be played.
    /// </summary>
    public event EventHandler DownloadCompletedTBEventHandler;

    public event MouseEventHandler PlayStopMouseUp;

    public event MouseEventHandler RewindMouseUp;

    public event MouseEventHandler FastForwardMouseUp;

    public event MouseEventHandler StartMouseUp;

    public event MouseEventHandler EndMouseUp;

    public event ValueChangedEventHandler PositionValueChanged;

    /// <summary>
    /// TranscribeBar constructor
    /// </summary>
    /// <param name="moduleType">module the bar works for</param>
    /// <param name="mode">transcription of a cloud dictation, or a local file played on its own</param>
    public TranscribeBar(ModuleType moduleType, DisplayMode mode)
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_USERSETTING_PLAYBACK_CONTROL);
    }

    /// <summary>
    /// The dictation played. Setting it opens it in the player.
    /// </summary>
    public DictationReference Dictation
    {
      get { return this.dictation; }
      set
      {
        this.dictation = value;
        if (value != null)
        {
          this.Text = value.FileName;
          this.playButtonEventOperation?.Open(value.FilePath, value.RecordingTime);
        }
      }
    }

    /// <summary>
    /// True while the dictation downloads: the bar shows the progress instead of the player.
    /// </summary>
    public bool IsDownloadingMode
    {
      get { return this.downloadProgressBar.Visible; }
      set
      {
        this.downloadProgressBar.Visible = value;
        foreach (Control control in new Control[] { this.startButton, this.rewindButton, this.playStopButton, this.fastForwardButton, this.endButton, this.positionTrackBar, this.timeLabel })
        {
          control.Visible = !value;
        }
      }
    }

    /// <summary>
    /// True while the user may not close the bar (e.g. during the download).
    /// </summary>
    public bool IsInvalidClosePlaybar { get; set; }

    /// <summary>
    /// Counts the transcription time of the dictation.
    /// </summary>
    public TranscriptionDuration TranscriptionDurationCounter { get; set; }

    /// <summary>
    /// The transcription editor opened by DownloadCompleted.
    /// </summary>
    public TCWMainWnd TCWWindow { get; set; }

    /// <summary>
    /// The text editor opened by DownloadCompleted.
    /// </summary>
    public TEWMainWnd TEWWindow { get; set; }

    /// <summary>
    /// True when the bar is closed by the status change window.
    /// </summary>
    public bool IsFromCallingChangeStatusWindow { get; set; }

    /// <summary>
    /// True when a hot key ended the transcription with StatusType and ExecuteNextFile.
    /// </summary>
    public bool IsHotkeyFunc { get; set; }

    public TranscribeEndStatus.StatusType StatusType { get; set; } = TranscribeEndStatus.StatusType.None;

    public bool ExecuteNextFile { get; set; }

    /// <summary>
    /// Playback data of the dictation, handed on to the status window.
    /// </summary>
    public bool Mp3FileFormat { get; set; }

    public string Mp3FilePath { get; set; }

    public int Mp3PlaybackPosition { get; set; }

    public int[] Mp3IndexMark { get; set; }

    /// <summary>
    /// Whether the bar may record; this bar only plays.
    /// </summary>
    public bool EnabledRecording { get; set; }

    public string RecordingFileName { get; set; }

    public AudioFormat RecordingAudioFormat { get; set; }

    /// <summary>
    /// The playing that the bar's buttons drive. The bar takes over its buttons.
    /// </summary>
    public PlayButtonEventOperation PlayButtonEventOperation
    {
      get { return this.playButtonEventOperation; }
      set
      {
        this.playButtonEventOperation = value;
        if (value != null)
        {
          value.ButtonInterface = this;
        }
      }
    }

    /// <summary>
    /// Shows the bar's buttons anew after another control has had them.
    /// </summary>
    public void ShortcutRefreshEvent(object sender, EventArgs e)
    {
      this.ShowPosition();
    }

    /// <summary>
    /// Shows the download progress.
    /// </summary>
    /// <param name="percent">0 to 100</param>
    public void UpdateProgress(int percent)
    {
      this.downloadProgressBar.Value = Math.Max(0, Math.Min(100, percent));
    }

    /// <summary>
    /// The dictation has been downloaded: with a recognised transcript it opens in the
    /// transcription editor, otherwise it stays in this bar to be played.
    /// </summary>
    /// <param name="dictation">the dictation</param>
    /// <param name="transcriptFilePath">the transcript RTF</param>
    /// <param name="hasJson">true when the download held a recognition result</param>
    public void DownloadCompleted(DictationReference dictation, string transcriptFilePath, bool hasJson)
    {
      this.Dictation = dictation;
      if (hasJson && File.Exists(transcriptFilePath))
      {
        this.TCWWindow = new TCWMainWnd(transcriptFilePath);
        this.TCWWindow.InformationComment = dictation.Notes;
        this.TCWWindow.Show();
        this.DownloadCompletedTCWEditorEventHandler?.Invoke(this, EventArgs.Empty);
        return;
      }
      this.DownloadCompletedTBEventHandler?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The text of a dictation has been downloaded: it opens in the text editor.
    /// </summary>
    /// <param name="textFilePath">the text document</param>
    public void DownloadCompleted(string textFilePath)
    {
      this.TEWWindow = new TEWMainWnd(textFilePath);
      this.TEWWindow.Show();
      this.DownloadCompletedTEWEditorEventHandler?.Invoke(this, EventArgs.Empty);
    }

    public uint PlayPosition
    {
      get { return this.playPosition; }
      set
      {
        this.playPosition = value;
        this.ShowPosition();
      }
    }

    public uint IndicatorPosition
    {
      set
      {
        this.playPosition = value;
        this.ShowPosition();
      }
    }

    public uint PlayLength
    {
      get { return this.playLength; }
      set
      {
        this.playLength = value;
        this.ShowPosition();
      }
    }

    public bool PlayButtonOn
    {
      get { return this.playButtonOn; }
      set
      {
        this.playButtonOn = value;
        this.playStopButton.Text = value ? "■" : "▶";
      }
    }

    public Control MainControl
    {
      get { return this; }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // While closing is not allowed, the user's close is refused before anyone hears of it.
      if (this.IsInvalidClosePlaybar && e.CloseReason == CloseReason.UserClosing)
      {
        e.Cancel = true;
        return;
      }
      base.OnFormClosing(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      this.playButtonEventOperation?.Release(this);
      base.OnFormClosed(e);
    }

    private void ShowPosition()
    {
      this.positionTrackBar.Maximum = (int)this.playLength;
      this.positionTrackBar.Value = (int)Math.Min(this.playPosition, this.playLength);
      this.timeLabel.Text = ToTime(this.playPosition) + " / " + ToTime(this.playLength);
    }

    private static string ToTime(uint milliseconds)
    {
      return TimeSpan.FromMilliseconds(milliseconds).ToString(@"hh\:mm\:ss");
    }

    private void StartButton_Click(object sender, EventArgs e)
    {
      this.StartMouseUp?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
    }

    private void RewindButton_Click(object sender, EventArgs e)
    {
      this.RewindMouseUp?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
    }

    private void PlayStopButton_Click(object sender, EventArgs e)
    {
      this.PlayStopMouseUp?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
    }

    private void FastForwardButton_Click(object sender, EventArgs e)
    {
      this.FastForwardMouseUp?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
    }

    private void EndButton_Click(object sender, EventArgs e)
    {
      this.EndMouseUp?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
    }

    private void PositionTrackBar_Scroll(object sender, EventArgs e)
    {
      this.PositionValueChanged?.Invoke(this, this.positionTrackBar.Value);
    }
  }
}
