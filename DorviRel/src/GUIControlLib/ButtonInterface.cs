/*
 * Declares what a player's control surface must offer: events for mouse releases and presses on
 * its buttons, slider value changes, indicator drags and the space key, properties that carry
 * playback state both ways, and methods, mostly in Down/Up pairs, that run the same button actions
 * without a mouse. Six properties are write-only (DisIndicatorMove, IndicatorPosition,
 * OtherPosition, ToneValue, VolumeValue, RecordMode), so a caller that needs one of those values
 * again must keep its own copy.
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
    /// The buttons, sliders and indicators of a player, as PlayButtonEventOperation drives them:
    /// it listens to the events and pushes the playback state into the properties.
    /// </summary>
    public interface ButtonInterface
    {
        /// <summary>
        /// Every button has a MouseUp event, but only PlayStop, Recode, the two index marks,
        /// Rewind, FastForward, RecodeVerbal and the two video conference buttons also have a
        /// MouseDown event below.
        /// </summary>
        event MouseEventHandler PlayStopMouseUp;

        event MouseEventHandler RecodeMouseUp;

        event MouseEventHandler MicMouseUp;

        event MouseEventHandler InsertOverMouseUp;

        event MouseEventHandler InfoMouseUp;

        event MouseEventHandler InstCommentMouseUp;

        event MouseEventHandler PriorityMouseUp;

        event MouseEventHandler PreviousIndexMarkMouseUp;

        event MouseEventHandler RewindMouseUp;

        event MouseEventHandler NextIndexMarkMouseUp;

        event MouseEventHandler FastForwardMouseUp;

        event MouseEventHandler StartMouseUp;

        event MouseEventHandler EndMouseUp;

        event MouseEventHandler StatusMouseUp;

        event MouseEventHandler ToolMouseUp;

        event MouseEventHandler RecodeVerbalMouseUp;

        /// <summary>
        /// Finished, Pending and Cancel are plain click events, so their handlers get no mouse
        /// button or position.
        /// </summary>
        event EventHandler FinifshedClick;

        event EventHandler PendingClick;

        event EventHandler CancelClick;

        event MouseEventHandler TransciribeBarMouseUp;

        event MouseEventHandler SettingMouseUp;

        event MouseEventHandler UserCustomizeMouseUp;

        event MouseEventHandler VideoConferenceRecordeMouseUp;

        event MouseEventHandler VideoConferenceRecordeMouseDown;

        event MouseEventHandler VideoConferenceStopMouseUp;

        event MouseEventHandler VideoConferenceStopMouseDown;

        event MouseEventHandler PlayStopMouseDown;

        event MouseEventHandler RecodeMouseDown;

        event MouseEventHandler PreviousIndexMarkMouseDown;

        event MouseEventHandler RewindMouseDown;

        event MouseEventHandler NextIndexMarkMouseDown;

        event MouseEventHandler FastForwardMouseDown;

        event MouseEventHandler RecodeVerbalMouseDown;

        /// <summary>
        /// The slider events use the ValueChangedEventHandler alias from EventBase rather than a
        /// Windows Forms delegate.
        /// </summary>
        event ValueChangedEventHandler SpeedValueChanged;

        event ValueChangedEventHandler ToneValueChanged;

        event ValueChangedEventHandler NoiseValueChanged;

        event ValueChangedEventHandler VolumeValueChanged;

        event ValueChangedEventHandler PositionValueChanged;

        /// <summary>
        /// The indicator drag is reported as a separate start and end, with no value in either
        /// event.
        /// </summary>
        event EventHandler IndicatorDragStart;

        event EventHandler IndicatorDragEnd;

        event ValueChangedEventHandler TimeScaleValueChanged;

        event ValueChangedEventHandler OtherPositionValueChanged;

        /// <summary>
        /// FastForward and Rewind report double clicks and their own button down and up, besides
        /// their mouse events.
        /// </summary>
        event EventHandler RewindDoubleClick;

        event EventHandler FastFowardDoubleClick;

        event EventHandler FastFowardButtonDownEvent;

        event EventHandler FastFowardButtonUpEvent;

        event EventHandler RewindButtonDownEvent;

        event EventHandler RewindButtonUpEvent;

        event EventHandler SpaceKeyUp;

        /// <summary>
        /// The next three properties can be set but not read.
        /// </summary>
        bool DisIndicatorMove { set; }

        uint PlayPosition { get; set; }

        uint IndicatorPosition { set; }

        uint OtherPosition { set; }

        /// <summary>
        /// Index marks are int values while PlayPosition and PlayLength are uint, so comparing or
        /// moving between them needs a cast.
        /// </summary>
        int[] IndexMarks { get; set; }

        DssVerbalComment[] VerbalComments { get; set; }

        uint PlayLength { get; set; }

        bool InsertMode { get; set; }

        bool InstCommentMode { get; set; }

        bool HighPriority { get; set; }

        bool VisibleStatusBar { get; set; }

        bool VisibleToolBar { get; set; }

        AudioRecSense MicSens { get; set; }

        bool IsSupportCloseTalk { get; set; }

        int SpeedValue { get; set; }

        /// <summary>
        /// Tone can only be set, while Speed and Noise can also be read.
        /// </summary>
        int ToneValue { set; }

        int NoiseValue { get; set; }

        uint VolumeValue { set; }

        enumScale TimeScale { get; set; }

        int Channel { get; set; }

        bool PlayButtonOn { get; set; }

        bool RecordButtonOn { get; set; }

        bool EnableRecordButton { get; set; }

        bool EnableFastForwardButton { get; set; }

        bool EnableRewindButton { get; set; }

        bool EnablePreviousIndexMarkButton { get; set; }

        bool EnableNextIndexMarkButton { get; set; }

        bool EnablePlayButton { get; set; }

        bool EnableStartButton { get; set; }

        bool EnableEndButton { get; set; }

        bool ShowVolumeMeter { get; set; }

        bool ShowSpeedControl { get; set; }

        bool ShowNoiseControl { get; set; }

        bool ShowToneControl { get; set; }

        bool EnableMicButton { get; set; }

        bool EnableInsertOverButton { get; set; }

        bool EnableInfoButton { get; set; }

        bool EnableInstCommentButton { get; set; }

        bool EnablePriorityButton { get; set; }

        bool EnableFinifshedButton { get; set; }

        bool EnablePendingButton { get; set; }

        bool EnableCancelButton { get; set; }

        bool EnableFootSwitchButton { get; set; }

        bool EnableSettingButton { get; set; }

        bool EnableUserCustomizeButton { get; set; }

        bool EnableRecodeVerbalButton { get; set; }

        bool RecordMode { set; }

        bool DisplayLengthInsteadOfRemaning { get; set; }

        /// <summary>
        /// The only property with a getter and no setter.
        /// </summary>
        Control MainControl { get; }

        /// <summary>
        /// These three can be read and set.
        /// </summary>
        bool FastFowardButtonPushed { get; set; }

        bool RewindButtonPushed { get; set; }

        bool RecodeVerbalButtonPushed { get; set; }

        /// <summary>
        /// Most of the methods from here on come in Down/Up pairs for one button.
        /// </summary>
        void BackToTheMainWindow();

        void CancelDictationButton();

        void CueButtonDown();

        void CueButtonUp();

        void DeleteIndexMarkButtonDown();

        void DeleteIndexMarkButtonUp();

        void DeleteInstructionCommentButtonDown();

        void DeleteInstructionCommentButtonUp();

        void DictationInstructionCommentModeButtonDown();

        void DictationInstructionCommentModeButtonUp();

        void FastFowardButtonDown();

        void FastFowardButtonUp();

        void Finished();

        void FinishedAndGoNextFile();

        void FinishedDictationButton();

        void GoNextFile();

        void InformationButtonDown();

        /// <summary>
        /// A caller that leaves out the argument passes false, the default declared here in the
        /// interface.
        /// </summary>
        void InformationButtonUp(bool actiavtesComment = false);

        void InsertIndexMarkButtonDown();

        void InsertIndexMarkButtonUp();

        bool IsPlayButtonBlinking();

        void JumpToEndButtonDown();

        void JumpToEndButtonUp();

        void JumpToTopButtonDown();

        void JumpToTopButtonUp();

        void NextIndexMarkButtonDown();

        void NextIndexMarkButtonUp();

        void NextVerbalCommentButtonDown();

        void NextVerbalCommentButtonUp();

        void NoiseDown();

        void NoiseUp();

        void Pending();

        void PendingAndGoNextFile();

        void PendingDictationButton();

        void PlayStopButtonDown();

        /// <summary>
        /// Only the Up half takes the play flag; PlayStopButtonDown takes no argument.
        /// </summary>
        void PlayStopButtonUp(bool play);

        void PreviousIndexMarkButtonDown();

        void PreviousIndexMarkButtonUp();

        void PreviousVerbalCommentButtonDown();

        void PreviousVerbalCommentButtonUp();

        /// <summary>
        /// Both halves of the record button take the toggle flag.
        /// </summary>
        void RecordButtonDown(bool toggle);

        void RecordButtonUp(bool toggle);

        void RecordVerbalCommentButtonDown();

        void RecordVerbalCommentButtonUp();

        void RevButtonUp();

        void RevdButtonDown();

        void RewindButtonDown();

        void RewindButtonUp();

        /// <summary>
        /// Takes a level for each channel, while VolumeValue takes one uint and VolumeUp and
        /// VolumeDown take none.
        /// </summary>
        void SetVolume(uint left, uint right);

        void SpeedDown();

        void SpeedUp();

        void StartPlayButtonBlink();

        void StopPlayButtonBlink();

        void SwitchBetweenDictationButtonDown();

        void SwitchBetweenDictationButtonUp();

        void SwitchBetweenPriorytyButtonDown();

        void SwitchBetweenPriorytyButtonUp();

        void SwitchBetweenWriteModeButtonDown();

        void SwitchBetweenWriteModeButtonUp();

        void SwitchPlaybackViewModeDown();

        void SwitchPlaybackViewModeUp();

        void ToneDown();

        void ToneUp();

        void VolumeDown();

        void VolumeUp();
    }
}
