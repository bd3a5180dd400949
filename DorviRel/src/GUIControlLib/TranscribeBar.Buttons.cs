/*
 * Fills out the rest of the ButtonInterface surface for the player bar, so the bar can be handed
 * to PlayButtonEventOperation like any other set of buttons. The events here are only declared:
 * this file raises none of them, and PlayButtonEventOperation subscribes to none of them, only to
 * the play, rewind, fast forward, start, end and position events. The properties either keep what
 * is written to them without acting on it or drop the value, and the methods return at once, so
 * calling any of them in any order leaves the bar and the playback as they were.
 */
using System;
using System.Windows.Forms;
using DSS.DeviceOperation;
using DSS.DssFormat;
using DSS.GUIControlLib.TimeDomain;
using ValueChangedEventHandler = DSS.GUIControlLib.EventBase.ValueChangedEventHandler;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// The parts of ButtonInterface the player bar has no control for: events that are never
  /// raised, settings that are only kept, and buttons that do nothing.
  /// </summary>
  public partial class TranscribeBar
  {
    /// <summary>
    /// Subscribing stores the handler in this event's delegate field; nothing in this file invokes
    /// it, so a handler added here is not called by the code shown.
    /// </summary>
    public event MouseEventHandler RecodeMouseUp;
    public event MouseEventHandler MicMouseUp;
    public event MouseEventHandler InsertOverMouseUp;
    public event MouseEventHandler InfoMouseUp;
    public event MouseEventHandler InstCommentMouseUp;
    public event MouseEventHandler PriorityMouseUp;
    public event MouseEventHandler PreviousIndexMarkMouseUp;
    public event MouseEventHandler NextIndexMarkMouseUp;
    public event MouseEventHandler StatusMouseUp;
    public event MouseEventHandler ToolMouseUp;
    public event MouseEventHandler RecodeVerbalMouseUp;
    public event EventHandler FinifshedClick;
    public event EventHandler PendingClick;
    public event EventHandler CancelClick;
    public event MouseEventHandler TransciribeBarMouseUp;
    public event MouseEventHandler SettingMouseUp;
    public event MouseEventHandler UserCustomizeMouseUp;
    public event MouseEventHandler VideoConferenceRecordeMouseUp;
    public event MouseEventHandler VideoConferenceRecordeMouseDown;
    public event MouseEventHandler VideoConferenceStopMouseUp;
    public event MouseEventHandler VideoConferenceStopMouseDown;
    public event MouseEventHandler PlayStopMouseDown;
    public event MouseEventHandler RecodeMouseDown;
    public event MouseEventHandler PreviousIndexMarkMouseDown;
    public event MouseEventHandler RewindMouseDown;
    public event MouseEventHandler NextIndexMarkMouseDown;
    public event MouseEventHandler FastForwardMouseDown;
    public event MouseEventHandler RecodeVerbalMouseDown;
    /// <summary>
    /// Speed, tone, noise and volume changes are not reported through these value-changed events,
    /// since nothing here raises them.
    /// </summary>
    public event ValueChangedEventHandler SpeedValueChanged;
    public event ValueChangedEventHandler ToneValueChanged;
    public event ValueChangedEventHandler NoiseValueChanged;
    public event ValueChangedEventHandler VolumeValueChanged;
    public event EventHandler IndicatorDragStart;
    public event EventHandler IndicatorDragEnd;
    public event ValueChangedEventHandler TimeScaleValueChanged;
    public event ValueChangedEventHandler OtherPositionValueChanged;
    public event EventHandler RewindDoubleClick;
    public event EventHandler FastFowardDoubleClick;
    public event EventHandler FastFowardButtonDownEvent;
    public event EventHandler FastFowardButtonUpEvent;
    public event EventHandler RewindButtonDownEvent;
    public event EventHandler RewindButtonUpEvent;
    public event EventHandler SpaceKeyUp;
    /// <summary>
    /// These setters have empty bodies and no getter, so the value written is thrown away and
    /// cannot be read back; setting OtherPosition to 5000, for example, changes neither the
    /// trackbar nor any stored field.
    /// </summary>
    public bool DisIndicatorMove { set { } }
    public uint OtherPosition { set { } }
    /// <summary>
    /// The array properties hold the reference the caller passes, not a copy, and stay null until
    /// set, so a caller reading IndexMarks before writing it must handle null.
    /// </summary>
    public int[] IndexMarks { get; set; }
    public DssVerbalComment[] VerbalComments { get; set; }
    public bool InsertMode { get; set; }
    public bool InstCommentMode { get; set; }
    public bool HighPriority { get; set; }
    public bool VisibleStatusBar { get; set; }
    public bool VisibleToolBar { get; set; }
    /// <summary>
    /// Auto-properties such as MicSens keep the last value, so a later read returns it, but nothing
    /// in this file acts on it.
    /// </summary>
    public AudioRecSense MicSens { get; set; }
    public bool IsSupportCloseTalk { get; set; }
    /// <summary>
    /// SpeedValue is stored and read back unchanged; PlayButtonEventOperation sets no speed on its
    /// AudioPlayer, so the value has no effect on playback.
    /// </summary>
    public int SpeedValue { get; set; }
    /// <summary>
    /// Unlike SpeedValue and NoiseValue, ToneValue and VolumeValue drop what is written and cannot
    /// be read back at all.
    /// </summary>
    public int ToneValue { set { } }
    public int NoiseValue { get; set; }
    public uint VolumeValue { set { } }
    /// <summary>
    /// TimeScale starts as enumScale.Second, the member with value 0, until a caller sets it.
    /// </summary>
    public enumScale TimeScale { get; set; }
    public int Channel { get; set; }
    public bool RecordButtonOn { get; set; }
    /// <summary>
    /// The Enable flags start false and only store the flag: setting EnablePlayButton to false
    /// leaves the designer's playStopButton clickable, and setting it to true enables nothing.
    /// </summary>
    public bool EnableRecordButton { get; set; }
    public bool EnableFastForwardButton { get; set; }
    public bool EnableRewindButton { get; set; }
    public bool EnablePreviousIndexMarkButton { get; set; }
    public bool EnableNextIndexMarkButton { get; set; }
    public bool EnablePlayButton { get; set; }
    public bool EnableStartButton { get; set; }
    public bool EnableEndButton { get; set; }
    public bool ShowVolumeMeter { get; set; }
    public bool ShowSpeedControl { get; set; }
    public bool ShowNoiseControl { get; set; }
    public bool ShowToneControl { get; set; }
    public bool EnableMicButton { get; set; }
    public bool EnableInsertOverButton { get; set; }
    public bool EnableInfoButton { get; set; }
    public bool EnableInstCommentButton { get; set; }
    public bool EnablePriorityButton { get; set; }
    public bool EnableFinifshedButton { get; set; }
    public bool EnablePendingButton { get; set; }
    public bool EnableCancelButton { get; set; }
    public bool EnableFootSwitchButton { get; set; }
    public bool EnableSettingButton { get; set; }
    public bool EnableUserCustomizeButton { get; set; }
    public bool EnableRecodeVerbalButton { get; set; }
    /// <summary>
    /// RecordMode drops its value like the other write-only setters; the designer places no record
    /// button on the bar whose look it could change.
    /// </summary>
    public bool RecordMode { set { } }
    /// <summary>
    /// Only stored; this setter does not switch the time label between length and remaining time.
    /// </summary>
    public bool DisplayLengthInsteadOfRemaning { get; set; }
    /// <summary>
    /// These pushed flags are plain stored booleans; FastFowardButtonDown and RewindButtonDown do
    /// nothing, so they do not set them.
    /// </summary>
    public bool FastFowardButtonPushed { get; set; }
    public bool RewindButtonPushed { get; set; }
    public bool RecodeVerbalButtonPushed { get; set; }
    /// <summary>
    /// Each method from here on returns at once without touching controls or raising events, so
    /// callers can invoke them unconditionally.
    /// </summary>
    public void BackToTheMainWindow() { }
    public void CancelDictationButton() { }
    public void CueButtonDown() { }
    public void CueButtonUp() { }
    public void DeleteIndexMarkButtonDown() { }
    public void DeleteIndexMarkButtonUp() { }
    public void DeleteInstructionCommentButtonDown() { }
    public void DeleteInstructionCommentButtonUp() { }
    public void DictationInstructionCommentModeButtonDown() { }
    public void DictationInstructionCommentModeButtonUp() { }
    public void FastFowardButtonDown() { }
    public void FastFowardButtonUp() { }
    public void Finished() { }
    public void FinishedAndGoNextFile() { }
    public void FinishedDictationButton() { }
    public void GoNextFile() { }
    public void InformationButtonDown() { }
    /// <summary>
    /// The optional flag defaults to false and, like every other argument in this block, is not
    /// read.
    /// </summary>
    public void InformationButtonUp(bool actiavtesComment = false) { }
    public void InsertIndexMarkButtonDown() { }
    public void InsertIndexMarkButtonUp() { }
    /// <summary>
    /// Returns false whatever was called before, because StartPlayButtonBlink keeps no blink state;
    /// a caller checking right after StartPlayButtonBlink still gets false.
    /// </summary>
    public bool IsPlayButtonBlinking() { return false; }
    public void JumpToEndButtonDown() { }
    public void JumpToEndButtonUp() { }
    public void JumpToTopButtonDown() { }
    public void JumpToTopButtonUp() { }
    public void NextIndexMarkButtonDown() { }
    public void NextIndexMarkButtonUp() { }
    public void NextVerbalCommentButtonDown() { }
    public void NextVerbalCommentButtonUp() { }
    public void NoiseDown() { }
    public void NoiseUp() { }
    public void Pending() { }
    public void PendingAndGoNextFile() { }
    public void PendingDictationButton() { }
    public void PlayStopButtonDown() { }
    /// <summary>
    /// The play argument is not read; playing and stopping go through PlayStopMouseUp, on which
    /// PlayButtonEventOperation toggles its AudioPlayer.
    /// </summary>
    public void PlayStopButtonUp(bool play) { }
    public void PreviousIndexMarkButtonDown() { }
    public void PreviousIndexMarkButtonUp() { }
    public void PreviousVerbalCommentButtonDown() { }
    public void PreviousVerbalCommentButtonUp() { }
    public void RecordButtonDown(bool toggle) { }
    public void RecordButtonUp(bool toggle) { }
    public void RecordVerbalCommentButtonDown() { }
    public void RecordVerbalCommentButtonUp() { }
    public void RevButtonUp() { }
    public void RevdButtonDown() { }
    public void RewindButtonDown() { }
    public void RewindButtonUp() { }
    /// <summary>
    /// Both channel levels are ignored; the designer places no volume meter on the bar to receive
    /// them.
    /// </summary>
    public void SetVolume(uint left, uint right) { }
    public void SpeedDown() { }
    public void SpeedUp() { }
    public void StartPlayButtonBlink() { }
    public void StopPlayButtonBlink() { }
    public void SwitchBetweenDictationButtonDown() { }
    public void SwitchBetweenDictationButtonUp() { }
    public void SwitchBetweenPriorytyButtonDown() { }
    public void SwitchBetweenPriorytyButtonUp() { }
    public void SwitchBetweenWriteModeButtonDown() { }
    public void SwitchBetweenWriteModeButtonUp() { }
    public void SwitchPlaybackViewModeDown() { }
    public void SwitchPlaybackViewModeUp() { }
    public void ToneDown() { }
    public void ToneUp() { }
    public void VolumeDown() { }
    public void VolumeUp() { }
  }
}
