using System;
using System.Windows.Forms;
using Audio;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// Plays the dictation of the player: it takes the button events of the ButtonInterface it is
  /// given (the player bar's buttons, or the resident control while no bar is open) and pushes
  /// the playback state back into it.
  /// </summary>
  public class PlayButtonEventOperation : IDisposable
  {
    /// <summary>
    /// Skip of the rewind and fast forward buttons, in milliseconds.
    /// </summary>
    private const int SkipLength = 3000;

    private readonly AudioPlayer player = new AudioPlayer();

    private readonly Timer positionTimer = new Timer { Interval = 100 };

    private ButtonInterface buttonInterface;

    /// <summary>
    /// Raised when playing starts or stops, so the windows showing the dictation can follow.
    /// </summary>
    public event EventHandler SpeakerNotificationEventHandler;

    /// <summary>
    /// Raised when another control takes the buttons, so its shortcuts are shown anew.
    /// </summary>
    public event EventHandler HotkeyRefresh;

    public PlayButtonEventOperation()
    {
      this.positionTimer.Tick += this.PositionTimer_Tick;
      this.player.PlaybackEnded += (s, e) => this.OnPlayStateChanged();
    }

    /// <summary>
    /// The buttons that drive the playing. The playback state is pushed into them at once.
    /// </summary>
    public ButtonInterface ButtonInterface
    {
      set
      {
        if (this.buttonInterface != null)
        {
          this.buttonInterface.PlayStopMouseUp -= this.PlayStop_MouseUp;
          this.buttonInterface.RewindMouseUp -= this.Rewind_MouseUp;
          this.buttonInterface.FastForwardMouseUp -= this.FastForward_MouseUp;
          this.buttonInterface.StartMouseUp -= this.Start_MouseUp;
          this.buttonInterface.EndMouseUp -= this.End_MouseUp;
          this.buttonInterface.PositionValueChanged -= this.Position_ValueChanged;
        }
        this.buttonInterface = value;
        if (value != null)
        {
          value.PlayStopMouseUp += this.PlayStop_MouseUp;
          value.RewindMouseUp += this.Rewind_MouseUp;
          value.FastForwardMouseUp += this.FastForward_MouseUp;
          value.StartMouseUp += this.Start_MouseUp;
          value.EndMouseUp += this.End_MouseUp;
          value.PositionValueChanged += this.Position_ValueChanged;
          this.ShowState();
        }
        this.HotkeyRefresh?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Password of the encrypted dictation being played.
    /// </summary>
    public string DictationPassword { get; set; } = string.Empty;

    /// <summary>
    /// True when the password is to be asked again for the next dictation.
    /// </summary>
    public bool DoInitialozePassword { get; set; }

    /// <summary>
    /// True while a transcription is going on.
    /// </summary>
    public bool StartTranscription { get; set; }

    /// <summary>
    /// True while the dictation plays.
    /// </summary>
    public bool IsPlaying
    {
      get { return this.player.IsPlaying; }
    }

    /// <summary>
    /// Playing position in milliseconds.
    /// </summary>
    public int Position
    {
      get { return this.player.Position; }
    }

    /// <summary>
    /// Opens a dictation for playing from its start.
    /// </summary>
    /// <param name="filePath">the dictation file</param>
    /// <param name="length">its recording length in milliseconds</param>
    /// <returns>false when the file is not there</returns>
    public bool Open(string filePath, int length)
    {
      bool isOpened = this.player.Open(filePath, length);
      this.positionTimer.Stop();
      this.ShowState();
      return isOpened;
    }

    /// <summary>
    /// Lets go of the buttons if they are still the ones given, e.g. when the player bar closes.
    /// </summary>
    /// <param name="buttons">the buttons that go away</param>
    public void Release(ButtonInterface buttons)
    {
      if (this.buttonInterface == buttons)
      {
        this.ButtonInterface = null;
      }
    }

    /// <summary>
    /// Closes the dictation information window; this application opens none.
    /// </summary>
    public void InformationWindow_InfoClose()
    {
    }

    public void Dispose()
    {
      this.ButtonInterface = null;
      this.positionTimer.Dispose();
      this.player.Dispose();
    }

    private void PlayStop_MouseUp(object sender, MouseEventArgs e)
    {
      if (this.player.IsPlaying)
      {
        this.player.Stop();
      }
      else
      {
        this.player.Play();
      }
      this.OnPlayStateChanged();
    }

    private void Rewind_MouseUp(object sender, MouseEventArgs e)
    {
      this.player.Position = this.player.Position - SkipLength;
      this.ShowState();
    }

    private void FastForward_MouseUp(object sender, MouseEventArgs e)
    {
      this.player.Position = this.player.Position + SkipLength;
      this.ShowState();
    }

    private void Start_MouseUp(object sender, MouseEventArgs e)
    {
      this.player.Position = 0;
      this.ShowState();
    }

    private void End_MouseUp(object sender, MouseEventArgs e)
    {
      this.player.Stop();
      this.player.Position = this.player.Length;
      this.OnPlayStateChanged();
    }

    private void Position_ValueChanged(object sender, int value)
    {
      this.player.Position = value;
      this.ShowState();
    }

    private void PositionTimer_Tick(object sender, EventArgs e)
    {
      this.ShowState();
    }

    private void OnPlayStateChanged()
    {
      if (this.player.IsPlaying)
      {
        this.positionTimer.Start();
      }
      else
      {
        this.positionTimer.Stop();
      }
      this.ShowState();
      this.SpeakerNotificationEventHandler?.Invoke(this, EventArgs.Empty);
    }

    private void ShowState()
    {
      if (this.buttonInterface == null)
      {
        return;
      }
      int position = this.player.Position;
      this.buttonInterface.PlayLength = (uint)this.player.Length;
      this.buttonInterface.PlayPosition = (uint)position;
      this.buttonInterface.IndicatorPosition = (uint)position;
      this.buttonInterface.PlayButtonOn = this.player.IsPlaying;
    }
  }
}
