/*
 * Implements ButtonInterface with members that keep no state and do no work. No event is ever
 * raised, and every setter drops its value. Boolean getters return false, and several other
 * getters throw NotImplementedException. Each method has an empty body, except
 * IsPlayButtonBlinking, which returns false. Code holding this object can call any command or set
 * any property without effect, but it must not read the getters that throw.
 */
using System;
using System.Windows.Forms;

using DSS.DeviceOperation;
using DSS.DssFormat;
using DSS.GUIControlLib;
using DSS.GUIControlLib.TimeDomain;
using ValueChangedEventHandler = DSS.GUIControlLib.EventBase.ValueChangedEventHandler;

namespace DorviRel.Utility
{
    /// <summary>
    /// Has no fields and no constructor, so every instance behaves the same and one can stand in
    /// for another.
    /// </summary>
    public class ResidentButtonCotrol : ButtonInterface
    {
        #region Events

        /// <summary>
        /// C# lets a field-like event be raised only inside its declaring class, and this class
        /// raises none, so handlers attached to these mouse-up events are not called.
        /// </summary>
        public event MouseEventHandler PlayStopMouseUp;

        public event MouseEventHandler RecodeMouseUp;

        public event MouseEventHandler MicMouseUp;

        public event MouseEventHandler InsertOverMouseUp;

        public event MouseEventHandler InfoMouseUp;

        public event MouseEventHandler InstCommentMouseUp;

        public event MouseEventHandler PriorityMouseUp;

        public event MouseEventHandler PreviousIndexMarkMouseUp;

        public event MouseEventHandler RewindMouseUp;

        public event MouseEventHandler NextIndexMarkMouseUp;

        public event MouseEventHandler FastForwardMouseUp;

        public event MouseEventHandler StartMouseUp;

        public event MouseEventHandler EndMouseUp;

        public event MouseEventHandler StatusMouseUp;

        public event MouseEventHandler ToolMouseUp;

        public event MouseEventHandler RecodeVerbalMouseUp;

        /// <summary>
        /// These three use plain EventHandler rather than MouseEventHandler, so a subscriber would
        /// get no button or position data; like the others they never fire.
        /// </summary>
        public event EventHandler FinifshedClick;

        public event EventHandler PendingClick;

        public event EventHandler CancelClick;

        /// <summary>
        /// Subscribing here is accepted but has no effect on anything the object does.
        /// </summary>
        public event MouseEventHandler TransciribeBarMouseUp;

        public event MouseEventHandler SettingMouseUp;

        public event MouseEventHandler UserCustomizeMouseUp;

        /// <summary>
        /// The video conference record and stop actions come as down and up pairs, and neither half
        /// is raised.
        /// </summary>
        public event MouseEventHandler VideoConferenceRecordeMouseUp;

        public event MouseEventHandler VideoConferenceRecordeMouseDown;

        public event MouseEventHandler VideoConferenceStopMouseUp;

        public event MouseEventHandler VideoConferenceStopMouseDown;

        /// <summary>
        /// Mouse-down counterparts of the transport buttons; code that waits for a down before
        /// reacting to an up sees neither.
        /// </summary>
        public event MouseEventHandler PlayStopMouseDown;

        public event MouseEventHandler RecodeMouseDown;

        public event MouseEventHandler PreviousIndexMarkMouseDown;

        public event MouseEventHandler RewindMouseDown;

        public event MouseEventHandler NextIndexMarkMouseDown;

        public event MouseEventHandler FastForwardMouseDown;

        public event MouseEventHandler RecodeVerbalMouseDown;

        /// <summary>
        /// Uses the ValueChangedEventHandler alias bound by the using directive to
        /// DSS.GUIControlLib.EventBase, not any other type of that name.
        /// </summary>
        public event ValueChangedEventHandler SpeedValueChanged;

        public event ValueChangedEventHandler ToneValueChanged;

        public event ValueChangedEventHandler NoiseValueChanged;

        public event ValueChangedEventHandler VolumeValueChanged;

        public event ValueChangedEventHandler PositionValueChanged;

        /// <summary>
        /// Drag start and end never fire, so logic that pairs them sees no drag at all.
        /// </summary>
        public event EventHandler IndicatorDragStart;

        public event EventHandler IndicatorDragEnd;

        public event ValueChangedEventHandler TimeScaleValueChanged;

        public event ValueChangedEventHandler OtherPositionValueChanged;

        /// <summary>
        /// The double-click events are declared for the interface only and stay silent.
        /// </summary>
        public event EventHandler RewindDoubleClick;

        public event EventHandler FastFowardDoubleClick;

        /// <summary>
        /// The separate down and up events for fast forward and rewind are never raised, just like
        /// the mouse events.
        /// </summary>
        public event EventHandler FastFowardButtonDownEvent;

        public event EventHandler FastFowardButtonUpEvent;

        public event EventHandler RewindButtonDownEvent;

        public event EventHandler RewindButtonUpEvent;

        /// <summary>
        /// A handler attached to SpaceKeyUp is never called.
        /// </summary>
        public event EventHandler SpaceKeyUp;

        #endregion Events

        #region Properties

        /// <summary>
        /// Has no getter, so reading it does not compile; a written value is discarded.
        /// </summary>
        public bool DisIndicatorMove
        {
            set { }
        }

        /// <summary>
        /// Writing is accepted, but reading throws NotImplementedException, so a set followed by a
        /// get does not round-trip.
        /// </summary>
        public uint PlayPosition
        {
            get { throw new NotImplementedException(); }
            set { }
        }

        /// <summary>
        /// Write-only and ignored, so the indicator position can be pushed at any rate without
        /// effect.
        /// </summary>
        public uint IndicatorPosition
        {
            set { }
        }

        public uint OtherPosition
        {
            set { }
        }

        /// <summary>
        /// The array given to the setter is not kept, so later changes to it by the caller have no
        /// effect here; reading throws.
        /// </summary>
        public int[] IndexMarks
        {
            get => throw new NotImplementedException();
            set { }
        }

        /// <summary>
        /// Behaves like IndexMarks: the verbal comment array is dropped and reading throws.
        /// </summary>
        public DssVerbalComment[] VerbalComments
        {
            get => throw new NotImplementedException();
            set { }
        }

        /// <summary>
        /// Reading the length throws, so callers that compute remaining time from it must not read
        /// it.
        /// </summary>
        public uint PlayLength
        {
            get => throw new NotImplementedException();
            set { }
        }

        /// <summary>
        /// These mode flags read false whatever was written; setting InsertMode to true and reading
        /// it back gives false.
        /// </summary>
        public bool InsertMode { get => false; set { } }

        public bool InstCommentMode { get => false; set { } }

        public bool HighPriority { get => false; set { } }

        public bool VisibleStatusBar { get => false; set { } }

        public bool VisibleToolBar { get => false; set { } }

        /// <summary>
        /// Reading the microphone sensitivity throws NotImplementedException.
        /// </summary>
        public AudioRecSense MicSens
        {
            get => throw new NotImplementedException();
            set { }
        }

        public bool IsSupportCloseTalk { get => false; set { } }

        /// <summary>
        /// Reading throws. SpeedUp and SpeedDown are empty too, so speed cannot change through this
        /// object.
        /// </summary>
        public int SpeedValue
        {
            get => throw new NotImplementedException();
            set { }
        }

        /// <summary>
        /// Write-only; ToneUp and ToneDown are empty too, so tone has no readable state.
        /// </summary>
        public int ToneValue
        {
            set { }
        }

        /// <summary>
        /// The noise setting is dropped on write and throws on read.
        /// </summary>
        public int NoiseValue
        {
            get => throw new NotImplementedException();
            set { }
        }

        /// <summary>
        /// Write-only and unsigned; SetVolume, VolumeUp and VolumeDown also leave it unchanged.
        /// </summary>
        public uint VolumeValue
        {
            set { }
        }

        /// <summary>
        /// The time scale throws on read, as does Channel below.
        /// </summary>
        public enumScale TimeScale
        {
            get => throw new NotImplementedException();
            set { }
        }

        public int Channel
        {
            get => throw new NotImplementedException();
            set { }
        }

        /// <summary>
        /// Play and record states read false, so the buttons always appear off.
        /// </summary>
        public bool PlayButtonOn { get => false; set { } }

        public bool RecordButtonOn { get => false; set { } }

        /// <summary>
        /// Each Enable flag reads false, so code that checks availability before acting treats
        /// every button as disabled.
        /// </summary>
        public bool EnableRecordButton { get => false; set { } }

        public bool EnableFastForwardButton { get => false; set { } }

        public bool EnableRewindButton { get => false; set { } }

        public bool EnablePreviousIndexMarkButton { get => false; set { } }

        public bool EnableNextIndexMarkButton { get => false; set { } }

        public bool EnablePlayButton { get => false; set { } }

        public bool EnableStartButton { get => false; set { } }

        public bool EnableEndButton { get => false; set { } }

        /// <summary>
        /// The Show flags read false, so no volume, speed, noise or tone control is reported as
        /// shown.
        /// </summary>
        public bool ShowVolumeMeter { get => false; set { } }

        public bool ShowSpeedControl { get => false; set { } }

        public bool ShowNoiseControl { get => false; set { } }

        public bool ShowToneControl { get => false; set { } }

        public bool EnableMicButton { get => false; set { } }

        public bool EnableInsertOverButton { get => false; set { } }

        public bool EnableInfoButton { get => false; set { } }

        public bool EnableInstCommentButton { get => false; set { } }

        public bool EnablePriorityButton { get => false; set { } }

        public bool EnableFinifshedButton { get => false; set { } }

        public bool EnablePendingButton { get => false; set { } }

        public bool EnableCancelButton { get => false; set { } }

        public bool EnableFootSwitchButton { get => false; set { } }

        public bool EnableSettingButton { get => false; set { } }

        public bool EnableUserCustomizeButton { get => false; set { } }

        public bool EnableRecodeVerbalButton { get => false; set { } }

        /// <summary>
        /// Write-only, like the positions above; the value is discarded.
        /// </summary>
        public bool RecordMode
        {
            set { }
        }

        public bool DisplayLengthInsteadOfRemaning { get => false; set { } }

        /// <summary>
        /// Get-only, and the getter throws, so this object has no Control that can be placed on a
        /// form.
        /// </summary>
        public Control MainControl
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Pushed states read false, so no button is ever reported as held down.
        /// </summary>
        public bool FastFowardButtonPushed { get => false; set { } }

        public bool RewindButtonPushed { get => false; set { } }

        public bool RecodeVerbalButtonPushed { get => false; set { } }
        #endregion

        #region Methods

        /// <summary>
        /// This and the other command methods return at once without changing anything or raising
        /// any event.
        /// </summary>
        public void BackToTheMainWindow()
        {
        }

        public void CancelDictationButton()
        {
        }

        public void CueButtonDown()
        {
        }

        public void CueButtonUp()
        {
        }

        public void DeleteIndexMarkButtonDown()
        {
        }

        public void DeleteIndexMarkButtonUp()
        {
        }

        public void DeleteInstructionCommentButtonDown()
        {
        }

        public void DeleteInstructionCommentButtonUp()
        {
        }

        public void DictationInstructionCommentModeButtonDown()
        {
        }

        public void DictationInstructionCommentModeButtonUp()
        {
        }

        public void FastFowardButtonDown()
        {
        }

        public void FastFowardButtonUp()
        {
        }

        public void Finished()
        {
        }

        public void FinishedAndGoNextFile()
        {
        }

        public void FinishedDictationButton()
        {
        }

        public void GoNextFile()
        {
        }

        public void InformationButtonDown()
        {
        }

        /// <summary>
        /// The optional flag is accepted but not used.
        /// </summary>
        public void InformationButtonUp(bool actiavtesComment = false)
        {
        }

        public void InsertIndexMarkButtonDown()
        {
        }

        public void InsertIndexMarkButtonUp()
        {
        }

        /// <summary>
        /// The only method that returns a value; it stays false because StartPlayButtonBlink does
        /// nothing.
        /// </summary>
        public bool IsPlayButtonBlinking()
        {
            return false;
        }

        public void JumpToEndButtonDown()
        {
        }

        public void JumpToEndButtonUp()
        {
        }

        public void JumpToTopButtonDown()
        {
        }

        public void JumpToTopButtonUp()
        {
        }

        public void NextIndexMarkButtonDown()
        {
        }

        public void NextIndexMarkButtonUp()
        {
        }

        public void NextVerbalCommentButtonDown()
        {
        }

        public void NextVerbalCommentButtonUp()
        {
        }

        public void NoiseDown()
        {
        }

        public void NoiseUp()
        {
        }

        public void Pending()
        {
        }

        public void PendingAndGoNextFile()
        {
        }

        public void PendingDictationButton()
        {
        }

        public void PlayStopButtonDown()
        {
        }

        /// <summary>
        /// The play argument is ignored.
        /// </summary>
        public void PlayStopButtonUp(bool play)
        {
        }

        public void PreviousIndexMarkButtonDown()
        {
        }

        public void PreviousIndexMarkButtonUp()
        {
        }

        public void PreviousVerbalCommentButtonDown()
        {
        }

        public void PreviousVerbalCommentButtonUp()
        {
        }

        /// <summary>
        /// The toggle argument of both record methods is ignored.
        /// </summary>
        public void RecordButtonDown(bool toggle)
        {
        }

        public void RecordButtonUp(bool toggle)
        {
        }

        public void RecordVerbalCommentButtonDown()
        {
        }

        public void RecordVerbalCommentButtonUp()
        {
        }

        public void RevButtonUp()
        {
        }

        public void RevdButtonDown()
        {
        }

        public void RewindButtonDown()
        {
        }

        public void RewindButtonUp()
        {
        }

        /// <summary>
        /// Both channel levels are discarded.
        /// </summary>
        public void SetVolume(uint left, uint right)
        {
        }

        public void SpeedDown()
        {
        }

        public void SpeedUp()
        {
        }

        public void StartPlayButtonBlink()
        {
        }

        public void StopPlayButtonBlink()
        {
        }

        public void SwitchBetweenDictationButtonDown()
        {
        }

        public void SwitchBetweenDictationButtonUp()
        {
        }

        public void SwitchBetweenPriorytyButtonDown()
        {
        }

        public void SwitchBetweenPriorytyButtonUp()
        {
        }

        public void SwitchBetweenWriteModeButtonDown()
        {
        }

        public void SwitchBetweenWriteModeButtonUp()
        {
        }

        public void SwitchPlaybackViewModeDown()
        {
        }

        public void SwitchPlaybackViewModeUp()
        {
        }

        public void ToneDown()
        {
        }

        public void ToneUp()
        {
        }

        public void VolumeDown()
        {
        }

        public void VolumeUp()
        {
        }

        #endregion
    }
}
