/*
 * Holds a device's configuration as plain cloneable data objects, one per settings group, most
 * pairing each value with a LockSetting field, and supplies internal static tables that translate
 * raw device codes into these enums. Each table pair runs in two steps: a To<Enum> method turns a
 * raw byte or ushort into an app enum and falls back to UnSupport for unknown codes, and a
 * ToOa<Enum> method turns that enum into an OlyAudComLib enum, most of them throwing on anything
 * unmapped. Every Clone starts from MemberwiseClone, and the classes with array fields, apart from
 * BasicAuthorInfo, then copy those arrays so the copy can be edited on its own.
 */
using System;

namespace DSS.DeviceOperation
{
    /// <summary>
    /// OptionItemの項目データクラス
    /// </summary>
    public class OptionItemData : ICloneable
	{
		/// <summary>
		/// Copies the object and then each of its six arrays. Unlike the other Clone methods here
		/// there is no null check, so every array must be non-null, as the field initializers make
		/// them. If one has been set to null, Clone throws a NullReferenceException.
		/// </summary>
		public object Clone()
		{
			OptionItemData cData = (OptionItemData)this.MemberwiseClone();

            // Without these copies MemberwiseClone would leave both objects pointing at the same
            // arrays, and editing labelList on the clone would change the original too.
            cData.labelList          = (string[])labelList.Clone();
            cData.inputList          = (OnOffSetting[])this.inputList.Clone();
            cData.inputButtonDefaultList   = (InputButtonDefault[])this.inputButtonDefaultList.Clone();
            cData.barcordStartDigitsList   = (byte[])this.barcordStartDigitsList.Clone();
            cData.barcordStopDigitsList    = (byte[])this.barcordStopDigitsList.Clone();
            cData.defaultList              = (string[])this.defaultList.Clone();

			return cData;
		}
		/// <summary>
		/// ラベル名
		/// </summary>
		public string[]				labelList					= new string[10];
		/// <summary>
		/// 入力形式
		/// </summary>
		public OnOffSetting[] inputList     = new OnOffSetting[10];
		/// <summary>
		/// InputList="01","02","09"のの場合に使用項目
		/// </summary>
		public InputButtonDefault[]	inputButtonDefaultList		= new InputButtonDefault[10];
		/// <summary>
		/// バーコード入力時のキー入力開始位置
		/// </summary>
		public byte[]				barcordStartDigitsList		= new byte[10];
		/// <summary>
		/// バーコード入力時のキー入力終了位置
		/// </summary>
		public byte[]				barcordStopDigitsList		= new byte[10];
		/// <summary>
		/// ダイアログボックスのデフォルト文字列。
		/// </summary>
		public string[]				defaultList					= new string[10];
	};//OptionItemData

    /// <summary>
    /// 基本情報クラス
    /// </summary>
    public class BasicAuthorInfo : ICloneable
	{
		/// <summary>
		/// Only MemberwiseClone is used, so the clone and the original share the same
		/// folderNameList array: writing an element through one is seen through the other, while
		/// assigning a whole new array to one is not.
		/// </summary>
		public object Clone()
		{
			BasicAuthorInfo cData = (BasicAuthorInfo)this.MemberwiseClone();
			return cData;
		}
		// AuthorId
             public string AuthorID    = "";
             /// <summary>
             /// folderNameList has no initializer and stays null until something assigns it.
             /// </summary>
             public string[]             folderNameList;
    }

    /// <summary>
    /// フォルダ情報クラス
    /// </summary>
    public class BasicFolderInfo : ICloneable
    {
        /// <summary>
        /// Copies the folder-name array only when present; a null folderNameList stays null in the
        /// clone, since MemberwiseClone already copied the null reference.
        /// </summary>
        public object Clone()
        {
            BasicFolderInfo cFolderInfo = (BasicFolderInfo)this.MemberwiseClone();
            if (folderNameList != null)
            {
                cFolderInfo.folderNameList = (string[])this.folderNameList.Clone();
            }
            return cFolderInfo;
        }
        public string[]     folderNameList;
    }

    /// <summary>
    /// 基本全般設定クラス
    /// </summary>
    public class BasicGeneralSetting : ICloneable
    {
        /// <summary>
        /// No field here is an array, so MemberwiseClone alone is used.
        /// </summary>
        public object Clone()
        {
            BasicGeneralSetting cGenaralSetting = (BasicGeneralSetting)this.MemberwiseClone();
            return cGenaralSetting;
        }

        // 現在時刻
        public DateTime             clock;
        // 優先度レベル：0-50、1 Step
        public byte                 priorityLevel;
        // USBモード
        public SetModeKind          usbModeSetting;
        /// <summary>
        /// Settings in this class come in pairs, a value field and a LockSetting field for the same
        /// item, as usbModeSetting and usbModeLockSetting here.
        /// </summary>
        public LockSetting          usbModeLockSetting;
        // アクティブメディア
        public MediaSetting         activeMediaSetting;
        public LockSetting          activeMediaLockSetting;
        // ビープ音
        public BeepSoundSetting         beepSoundSetting;
        public LockSetting          beepLockSetting;
        // ビープ音
        public OnOffSetting beepEnableSetting
        {
            // Collapses beepSoundSetting into On or Off, with every volume level counting as On.
            // Example: with beepSoundSetting = Volume2 this getter returns OnOffSetting.On. Any
            // other value, UnSupport included, reads as OnOffSetting.UnSupport.
            get
            {
                switch ( beepSoundSetting )
                {
                    case   BeepSoundSetting.Off:
                        {
                            return OnOffSetting.Off;
                        }
                    case   BeepSoundSetting.On         :
                    case   BeepSoundSetting.Volume1    :
                    case   BeepSoundSetting.Volume2    :
                    case   BeepSoundSetting.Volume3    :
                        {
                            return OnOffSetting.On;
                        }
                    default:
                        {
                            return OnOffSetting.UnSupport;
                        }
                }

            }
            // Writes straight into beepSoundSetting, so this property has no storage of its own.
            // Setting On always stores BeepSoundSetting.On, so a stored level is replaced: Volume3
            // read as On and written back as On becomes On. Any value besides On or Off stores
            // BeepSoundSetting.UnSupport.
            set
            {
                switch ( value )
                {
                    case OnOffSetting.Off:
                        {
                            beepSoundSetting = BeepSoundSetting.Off;
                            break;
                        }
                    case OnOffSetting.On:
                        {
                            beepSoundSetting = BeepSoundSetting.On;
                            break;
                        }
                    default:
                        {
                            beepSoundSetting = BeepSoundSetting.UnSupport;
                            break;
                        }

                }
            }

        }

        // スリープモード
        public SleepMode     sleepModeSetting;
        public LockSetting  sleepModeLockSetting;
        // DSSReviewスキップ
        public ReviewSkipSetting    reviewSkipSetting;
        public LockSetting          ReviewSkipLockSetting;
                // Author
        public string               authorID        = "";

        #region 変換テーブル

        /// <summary>
        /// Only 0x01 and 0x02 are known media codes; any other byte, 0x00 included, gives UnSupport
        /// rather than an error. ToOaMediaType accepts only the two known values, so an UnSupport
        /// from here has to be filtered out before that call.
        /// </summary>
        internal static MediaSetting ToMediaSetting(byte value)
        {
            switch (value)
            {
                case 0x01: return MediaSetting.Internal;
                case 0x02: return MediaSetting.Removal;
                default: return MediaSetting.UnSupport;
            }
        }
        /// <summary>
        /// Maps the two supported media to OlyAudComLib values and throws a plain Exception
        /// carrying the value's name for anything else, so UnSupport from ToMediaSetting throws
        /// here.
        /// </summary>
        internal static OlyAudComLib.oaMediaType ToOaMediaType(MediaSetting value)
        {
            switch (value)
            {
                case MediaSetting.Internal  : return OlyAudComLib.oaMediaType.oaMTInternal;
                case MediaSetting.Removal   : return OlyAudComLib.oaMediaType.oaMTRemovable;
                default                     : throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }

        /// <summary>
        /// The raw sleep code is one bit per mode, 0x01 through 0x40. The switch compares exact
        /// values, so a byte with more than one bit set, such as 0x03, or the unused 0x80 gives
        /// UnSupport. Example: 0x08 gives Min20.
        /// </summary>
        internal static SleepMode ToSleepMode(byte value)
        {
            switch (value)
            {
                case 0x01: return SleepMode.Off;
                case 0x02: return SleepMode.Min5;
                case 0x04: return SleepMode.Min10;
                case 0x08: return SleepMode.Min20;
                case 0x10: return SleepMode.Min30;
                case 0x20: return SleepMode.Hour1;
                case 0x40: return SleepMode.Hour2;
                default: return SleepMode.UnSupport;
            }
        }
        /// <summary>
        /// Unlike most ToOa methods this one does not throw: UnSupport or any unlisted value
        /// returns default(oaPowerSaveModes), the enum's zero value.
        /// </summary>
        internal static OlyAudComLib.oaPowerSaveModes ToOaPowerSaveModes(SleepMode value)
        {
            switch (value)
            {
                case SleepMode.Off  : return OlyAudComLib.oaPowerSaveModes.oaPSMOff;
                case SleepMode.Min5 : return OlyAudComLib.oaPowerSaveModes.oaPSMMinindidual5;
                case SleepMode.Min10: return OlyAudComLib.oaPowerSaveModes.oaPSMMinindidual10;
                case SleepMode.Min20: return OlyAudComLib.oaPowerSaveModes.oaPSMMinindidual20;
                case SleepMode.Min30: return OlyAudComLib.oaPowerSaveModes.oaPSMMinindidual30;
                case SleepMode.Hour1: return OlyAudComLib.oaPowerSaveModes.oaPSMHourindidual1;
                case SleepMode.Hour2: return OlyAudComLib.oaPowerSaveModes.oaPSMHourindidual2;
                default             : return default(OlyAudComLib.oaPowerSaveModes);
            }
        }

        #endregion
    }//BasicGeneralSetting

    /// <summary>
    /// 基本再生設定クラス
    /// </summary>
    public class BasicPlaybackSetting : ICloneable
    {
        /// <summary>
        /// No field here is an array, so MemberwiseClone alone is used.
        /// </summary>
        public object Clone()
        {
            BasicPlaybackSetting cPlaybackSetting = (BasicPlaybackSetting)this.MemberwiseClone();
            return cPlaybackSetting;
        }
        // ボリューム:0-15、1Step
        public byte                 volume;
        // キュー・レビューサウンド
        public OnOffSetting         cueReviewSoundSetting   = OnOffSetting.On;
        public LockSetting          cueReviewSoundLockSetting;
        // キュー・レビュースピード：0-8、1Step（0x00 設定:速い　0x08 設定:遅い）
        public byte                 cueReviewSpeedSetting;
    }//BasicPlaybackSetting

    /// <summary>
    /// 基本録音設定クラス
    /// </summary>
    public class BasicRecordingSetting : ICloneable
    {
        /// <summary>
        /// No array field, so MemberwiseClone alone is used; each of the four recording settings
        /// below has its lock field right after it.
        /// </summary>
        public object Clone()
        {
            BasicRecordingSetting cRecordingSetting = (BasicRecordingSetting)this.MemberwiseClone();
            return cRecordingSetting;
        }

        // 録音フォーマット
        public RecMode    recordingFormatSetting;
        public LockSetting      recordingFormatLockSetting;
        // マイク感度
        public RecSensitivity     microphoneSensitivitySetting;
        public LockSetting      microphoneSensitivityLockSetting;
        // VCVAモード
        public OnOffSetting         vcvaModeSetting;
        public LockSetting      vcvaModeLockSetting;
        // マイクロフォンモード
        public MicrophoneMode    microphoneModeSetting;
        public LockSetting      microphoneModeLockSetting;

        #region 変換テーブル

        /// <summary>
        /// Each format is one bit of the ushort. The MP3 64 kbps mono code 0x0200 sits above the
        /// other MP3 codes in bit order although it is listed first among them. Zero and combined
        /// bits such as 0x0003 give UnSupport. Example: 0x0040 gives Mp3_192kbpsStereo.
        /// </summary>
        internal static RecMode ToRecMode(ushort value)
        {
            switch (value)
            {
                case 0x0001: return RecMode.DssLP;
                case 0x0002: return RecMode.DssSP;
                case 0x0004: return RecMode.DssQP;
                case 0x0008: return RecMode.Pcm44kHz16bitMono;
                case 0x0010: return RecMode.Pcm44kHz16bitStereo;
                case 0x0200: return RecMode.Mp3_64kbpsMono;
                case 0x0020: return RecMode.Mp3_128kbpsStereo;
                case 0x0040: return RecMode.Mp3_192kbpsStereo;
                case 0x0080: return RecMode.Mp3_256kbpsStereo;
                case 0x0100: return RecMode.Mp3_320kbpsStereo;
                default: return RecMode.UnSupport;
            }
        }
        /// <summary>
        /// Maps each of the ten RecMode values to its OlyAudComLib recording format and throws for
        /// UnSupport or anything else, so results of ToRecMode must be checked for UnSupport before
        /// being passed in.
        /// </summary>
        internal static OlyAudComLib.oaRecordingFormats ToOaRecordingFormats(RecMode value)
        {
            switch (value)
            {
                case RecMode.DssLP             : return OlyAudComLib.oaRecordingFormats.oaRFDSSLP;
                case RecMode.DssSP             : return OlyAudComLib.oaRecordingFormats.oaRFDSSSP;
                case RecMode.DssQP             : return OlyAudComLib.oaRecordingFormats.oaRFDSSQP;
                case RecMode.Pcm44kHz16bitMono : return OlyAudComLib.oaRecordingFormats.oaRFPCM44kHz16bitMono;
                case RecMode.Pcm44kHz16bitStereo: return OlyAudComLib.oaRecordingFormats.oaRFPCM44kHz16bitStereo;
                case RecMode.Mp3_64kbpsMono     : return OlyAudComLib.oaRecordingFormats.oaRFMP364kbpsMono;
                case RecMode.Mp3_128kbpsStereo  : return OlyAudComLib.oaRecordingFormats.oaRFMP3128kbpsStereo;
                case RecMode.Mp3_192kbpsStereo  : return OlyAudComLib.oaRecordingFormats.oaRFMP3192kbpsStereo;
                case RecMode.Mp3_256kbpsStereo  : return OlyAudComLib.oaRecordingFormats.oaRFMP3256kbpsStereo;
                case RecMode.Mp3_320kbpsStereo  : return OlyAudComLib.oaRecordingFormats.oaRFMP3320kbpsStereo;
                default: throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }
        /// <summary>
        /// Two raw codes, 0x01 and 0x40, both give Dictation, so converting back through
        /// ToOaMicrophoneSensitivity cannot tell which one the device sent. Codes such as 0x04 or
        /// 0x20 give UnSupport.
        /// </summary>
        internal static RecSensitivity ToRecSensitivity(byte value)
        {
            switch (value)
            {
                case 0x01: return RecSensitivity.Dictation;
                case 0x02: return RecSensitivity.Conference;
                case 0x08: return RecSensitivity.Lecture;
                case 0x10: return RecSensitivity.CloseTalk;
                case 0x40: return RecSensitivity.Dictation;
                default: return RecSensitivity.UnSupport;
            }
        }
        /// <summary>
        /// CloseTalk is passed to the library as oaMSLineIn; Dictation, Conference and Lecture map
        /// to their same-named values, and any other value throws.
        /// </summary>
        internal static OlyAudComLib.oaMicrophoneSensitivity ToOaMicrophoneSensitivity(RecSensitivity value)
        {
            switch (value)
            {
                case RecSensitivity.Dictation   : return OlyAudComLib.oaMicrophoneSensitivity.oaMSDictation;
                case RecSensitivity.Conference  : return OlyAudComLib.oaMicrophoneSensitivity.oaMSConference;
                case RecSensitivity.Lecture     : return OlyAudComLib.oaMicrophoneSensitivity.oaMSLecture;
                case RecSensitivity.CloseTalk   : return OlyAudComLib.oaMicrophoneSensitivity.oaMSLineIn;
                default                         : throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }

        #endregion
    }//BasicRecordingSetting

    /// <summary>
    /// 基本ディスプレイ設定クラス
    /// </summary>
    public class BasicDisplaySetting : ICloneable
    {
        /// <summary>
        /// No array field, so MemberwiseClone alone is used.
        /// </summary>
        public object Clone()
        {
            BasicDisplaySetting cBscDispSetting = (BasicDisplaySetting)this.MemberwiseClone();
            return cBscDispSetting;
        }

        // バックライト
        public OnOffSetting         backlightSetting;
        public LockSetting          backlightLockSetting;
        // LEDモード
        public OnOffSetting         ledModeSetting;
        public LockSetting          ledModeLockSetting;
        // LCDコントラスト
        public byte                 contrastSetting;
        public LockSetting          contrastLockSetting;
        // 時刻表示
        public DateFormat           dateFormatSetting;
        public LockSetting          dateFormatLockSetting;
        public TimeFormat           timeFormatSetting;
        public LockSetting          timeFormatLockSetting;
        // 言語
        public LanguageSetting      language;
        public LockSetting          languageLockSetting;
        // ライティング時間
        public LightingTimeSetting      lightingTimeSetting;
        public LockSetting              lightingTimeLockSetting;
        // ディミングタイム
        public DimLightTimeSetting      dimLightTimeSetting;
        public LockSetting              dimLightTimeLockSetting;
        // ブライトネス 0-7（0x00から0x07まで）
        public byte                     brightnessSetting;
        public LockSetting              brightnessLockSetting;

        #region 変換テーブル

        /// <summary>
        /// English becomes oaLangUSEnglish and Brazilian becomes oaLangPortugueseE. Unlike the
        /// other ToOa methods, an unmapped value, UnSupport included, does not throw but falls back
        /// to oaLangUSEnglish, so an unknown language comes out as US English.
        /// </summary>
        internal static OlyAudComLib.oaLanguages ToOaLanguages(LanguageSetting value)
        {
            switch (value)
            {
                case LanguageSetting.Japanese:      return OlyAudComLib.oaLanguages.oaLangJapanese;
                case LanguageSetting.English:       return OlyAudComLib.oaLanguages.oaLangUSEnglish;
                case LanguageSetting.French:        return OlyAudComLib.oaLanguages.oaLangFrench;
                case LanguageSetting.German:        return OlyAudComLib.oaLanguages.oaLangGerman;
                case LanguageSetting.Italian:       return OlyAudComLib.oaLanguages.oaLangItalian;
                case LanguageSetting.Spanish:       return OlyAudComLib.oaLanguages.oaLangSpanish;
                case LanguageSetting.Russian:       return OlyAudComLib.oaLanguages.oaLangRussian;
                case LanguageSetting.Chinese:       return OlyAudComLib.oaLanguages.oaLangChinese;
                case LanguageSetting.Polish:        return OlyAudComLib.oaLanguages.oaLangPolish;
                case LanguageSetting.Czech:         return OlyAudComLib.oaLanguages.oaLangCzech;
                case LanguageSetting.Swedish:       return OlyAudComLib.oaLanguages.oaLangSwedish;
                case LanguageSetting.Danish:        return OlyAudComLib.oaLanguages.oaLangDanish;
                case LanguageSetting.Dutch:         return OlyAudComLib.oaLanguages.oaLangDutch;
                case LanguageSetting.Brazilian:     return OlyAudComLib.oaLanguages.oaLangPortugueseE;
                default                         :   return OlyAudComLib.oaLanguages.oaLangUSEnglish;
            }
        }

        /// <summary>
        /// One bit per language from 0x0001 to 0x2000, plus 0x4000 as a second code for Chinese.
        /// Because both codes give Chinese, going back through ToOaLanguages loses which one the
        /// device used. Zero and multi-bit values such as 0x0003 give UnSupport.
        /// </summary>
        internal static LanguageSetting ToLanguageSetting(ushort value)
        {
            switch (value)
            {
                case 0x0001: return LanguageSetting.Japanese;
                case 0x0002: return LanguageSetting.English;
                case 0x0004: return LanguageSetting.French;
                case 0x0008: return LanguageSetting.German;
                case 0x0010: return LanguageSetting.Italian;
                case 0x0020: return LanguageSetting.Spanish;
                case 0x0040: return LanguageSetting.Russian;
                case 0x0080: return LanguageSetting.Chinese;
                case 0x4000: return LanguageSetting.Chinese;    // SCRIBE3では 0x4000 が中国語の値になっている。0x0080は互換性維持のため残している
                case 0x0100: return LanguageSetting.Polish;
                case 0x0200: return LanguageSetting.Czech;
                case 0x0400: return LanguageSetting.Swedish;
                case 0x0800: return LanguageSetting.Danish;
                case 0x1000: return LanguageSetting.Dutch;
                case 0x2000: return LanguageSetting.Brazilian;
                default: return LanguageSetting.UnSupport;
            }
        }

        #endregion
    }//BasicDisplaySetting

    /// <summary>
    /// 詳細全般設定クラス
    /// </summary>
    public class AdvancedGeneralSetting : ICloneable
    {
        /// <summary>
        /// No array field, so MemberwiseClone gives the copy; splashMessageStr is a string and so
        /// can be shared without being changed through the other object.
        /// </summary>
        public object Clone()
        {
            AdvancedGeneralSetting cAdvGeanaralSetting = (AdvancedGeneralSetting)this.MemberwiseClone();
            return cAdvGeanaralSetting;
        }

        // Button Sound
        public ushort               beepEventTypeSetting;
        /// <summary>
        /// Lock for the button-sound value above, which is kept as a raw ushort with no conversion
        /// table in this class.
        /// </summary>
        public LockSetting          beepEventTypeLockSetting;
        // Slide SW Guid
        public OnOffSetting         slideSwitchGuideSetting;
        public LockSetting          slideSwitchGuideLockSetting;

        // EnableRemovableMedia
        public EnableSetting        enableRemovableMedia;
        public LockSetting          enableRemovableMediaLockSetting;

        //操作制限
        public LockSetting          permissionLockSetting;
        // File Delete
        public EditFlag        fileDeletePermissionSetting;
        // Menu Set
        public EditFlag        menuSetPermissionSetting;
        // REW Set
        public EditFlag        rewSetPermissionSetting;

        // 起動メッセージ
        public SplashMessage        splashMessageSetting;
        public LockSetting          splashMessageLockSetting;
        /// <summary>
        /// Nothing in this class ties splashMessageSize to the length of splashMessageStr; code
        /// that sets one has to keep the other in step.
        /// </summary>
        public ushort               splashMessageSize;
        public string               splashMessageStr                        = "";

    }//AdvancedGeneralSetting

    /// <summary>
    /// 詳細ディスプレイ設定クラス
    /// </summary>
    public class AdvancedDisplaySetting : ICloneable
    {
        /// <summary>
        /// No array field, so MemberwiseClone alone is used.
        /// </summary>
        public object Clone()
        {
            AdvancedDisplaySetting cAdvDispSetting = (AdvancedDisplaySetting)this.MemberwiseClone();
            return cAdvDispSetting;
        }

        /// <summary>
        /// Every area, LED colour and file-information field starts as UnSupport, so a new object
        /// reports nothing supported until the fields are assigned.
        /// </summary>
        public  DisplayAreaSetting  upperAreaSetting                = DisplayAreaSetting.UnSupport;
        public  LockSetting         upperAreaLockSetting            = LockSetting.UnSupport;

        public  DisplayAreaSetting  middleAreaSetting               = DisplayAreaSetting.UnSupport;
        public  LockSetting         middleAreaLockSetting           = LockSetting.UnSupport;

        public  DisplayAreaSetting  lowerAreaSetting                = DisplayAreaSetting.UnSupport;
        public  LockSetting         lowerAreaLockSetting            = LockSetting.UnSupport;

        /// <summary>
        /// The three LED colours, for overwrite recording, insert recording and play, share the
        /// single LedColorLockSetting below.
        /// </summary>
        public  LedColor            LedColorOverwriteRec            = LedColor.UnSupport;
        public  LedColor            LedColorInsertRec               = LedColor.UnSupport;
        public  LedColor            LedColorPlay                    = LedColor.UnSupport;
        public  LockSetting         LedColorLockSetting             = LockSetting.UnSupport;


        public FileInformationSetting  fileInformationSetting      = FileInformationSetting.UnSupport;
        public  LockSetting         fileInformationLockSetting      = LockSetting.UnSupport;


        #region 変換テーブル

        /// <summary>
        /// 0x00 means Off and each colour is one bit from 0x01 to 0x10; a byte such as 0x03 or 0x20
        /// gives UnSupport. Example: 0x04 gives Blue.
        /// </summary>
        internal static LedColor ToLedColor(byte value)
        {
            switch (value)
            {
                case 0x00: return LedColor.Off;
                case 0x01: return LedColor.Red;
                case 0x02: return LedColor.Green;
                case 0x04: return LedColor.Blue;
                case 0x08: return LedColor.Orange;
                case 0x10: return LedColor.Yellow;
                default: return LedColor.UnSupport;
            }
        }
        /// <summary>
        /// All six colours, Off included, map across; UnSupport throws, so LED fields still at
        /// their UnSupport initial value must not be passed here.
        /// </summary>
        internal static OlyAudComLib.oaLEDColor ToOaLEDColor(LedColor value)
        {
            switch (value)
            {
                case LedColor.Off       : return OlyAudComLib.oaLEDColor.oaLEDCOff;
                case LedColor.Red       : return OlyAudComLib.oaLEDColor.oaLEDCRed;
                case LedColor.Green     : return OlyAudComLib.oaLEDColor.oaLEDCGreen;
                case LedColor.Blue      : return OlyAudComLib.oaLEDColor.oaLEDCBlue;
                case LedColor.Orange    : return OlyAudComLib.oaLEDColor.oaLEDCOrange;
                case LedColor.Yellow    : return OlyAudComLib.oaLEDColor.oaLEDCYellow;
                default: throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }


        #endregion
    }//AdvancedDisplaySetting

    /// <summary>
    /// セキュリティ設定クラス
    /// </summary>
    public class SecuritySetting : ICloneable
    {
        /// <summary>
        /// No array field, so MemberwiseClone alone is used.
        /// </summary>
        public object Clone()
        {
            SecuritySetting cScuritySetting = (SecuritySetting)this.MemberwiseClone();
            return cScuritySetting;
        }

        // 認証許可時間
        public LockSetting          pinCodeLockSettng;
        // 認証
        public LockSetting          authenticationLockSetting;
        // PIN認証サポート
        public OnOffSetting         supportPINAuthentication;
        // 認証するタイミング
        public Timing     pinAuthenticationTiming;
        // 認証試行回数
        public byte                 pinAuthenticationCount;

        //UIN認証解除(UINを入力する事で、PIN認証を解除する機能の有効・無効の設定)
        public OnOffSetting enableUINUnlock;

        //データ漏洩禁止機能
        public LockSetting dataLossPreventionLockSetting;
        /// <summary>
        /// Paired with dataLossPreventionLockSetting just above, which is its lock.
        /// </summary>
        public OnOffSetting enableReadOnlyMode;

        #region 変換テーブル

        /// <summary>
        /// Only 0x01 (PowerOn) and 0x02 (PowerOnAndSleepOut) are known; other bytes, the
        /// combination 0x03 included, give UnSupport.
        /// </summary>
        internal static Timing ToTiming(byte value)
        {
            switch (value)
            {
                case 0x01: return Timing.PowerOn;
                case 0x02: return Timing.PowerOnAndSleepOut;
                default: return Timing.UnSupport;
            }
        }
        /// <summary>
        /// PowerOnAndSleepOut becomes oaPINAuthModePowerOnOrSleepOut; UnSupport throws.
        /// </summary>
        internal static OlyAudComLib.oaPINAuthModes ToOaPINAuthModes(Timing value)
        {
            switch (value)
            {
                case Timing.PowerOn            : return OlyAudComLib.oaPINAuthModes.oaPINAuthModePowerOn;
                case Timing.PowerOnAndSleepOut: return OlyAudComLib.oaPINAuthModes.oaPINAuthModePowerOnOrSleepOut;
                default: throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }

        #endregion
    }//SecuritySetting

    /// <summary>
    /// ディクテーション設定クラス
    /// </summary>
    public class DictationSetting : ICloneable
    {
        public object Clone()
        {
            DictationSetting cDictSetting = (DictationSetting)this.MemberwiseClone();
            return cDictSetting;
        }
    
        // DSS Mode
        public DSSMode            dssModeSetting;
        public LockSetting          dssModeLockSetting;
        // Recording Mode
        public RecFunction   recordingModeSetting;
        public LockSetting          recordingModeLockSetting;  
        // Download File Type
        public DownloadSetting    downloadFileSetting;
        public LockSetting          downloadFileLockSetting;

        #region 変換テーブル

        /// <summary>
        /// 0x01 gives ClassicDss and 0x02 DssPro; anything else gives UnSupport, which ToOaDSSModes
        /// rejects with an exception.
        /// </summary>
        internal static DSSMode ToDSSMode(byte value)
        {
            switch (value)
            {
                case 0x01: return DSSMode.ClassicDss;
                case 0x02: return DSSMode.DssPro;
                default: return DSSMode.UnSupport;
            }
        }
        internal static OlyAudComLib.oaDSSModes ToOaDSSModes(DSSMode value)
        {
            switch (value)
            {
                case DSSMode.ClassicDss  : return OlyAudComLib.oaDSSModes.oaDSSClassic;
                case DSSMode.DssPro      : return OlyAudComLib.oaDSSModes.oaDSSPRO;
                default                  : throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }
        
        /// <summary>
        /// Overwrite, Append and Insert are 0x01, 0x02 and 0x04; a combined byte such as 0x06 gives
        /// UnSupport rather than two modes.
        /// </summary>
        internal static RecFunction ToRecFunction(byte value)
        {
            switch (value)
            {
                case 0x01: return RecFunction.OverWrite;
                case 0x02: return RecFunction.Append;
                case 0x04: return RecFunction.Insert;
                default: return RecFunction.UnSupport;
            }
        }
        /// <summary>
        /// Each of the three recording operations has a library value; UnSupport throws.
        /// </summary>
        internal static OlyAudComLib.oaRecordingOperations ToOaRecordingOperations(RecFunction value)
        {
            switch (value)
            {
                case RecFunction.OverWrite  : return OlyAudComLib.oaRecordingOperations.oaROOverwrite;
                case RecFunction.Append     : return OlyAudComLib.oaRecordingOperations.oaROAppend;
                case RecFunction.Insert     : return OlyAudComLib.oaRecordingOperations.oaROInsert;
                default                     : throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }
        
        /// <summary>
        /// 0x01 gives AllFiles and 0x02 EOLFiles; other bytes give UnSupport.
        /// </summary>
        internal static DownloadSetting ToDownloadSetting(byte value)
        {
            switch (value)
            {
                case 0x01: return DownloadSetting.AllFiles;
                case 0x02: return DownloadSetting.EOLFiles;
                default: return DownloadSetting.UnSupport;
            }
        }
        /// <summary>
        /// EOLFiles maps to oaDownloadFTEOLFilesOnly; UnSupport throws.
        /// </summary>
        internal static OlyAudComLib.oaDownloadFileTypes ToOaDownloadFileTypes(DownloadSetting value)
        {
            switch (value)
            {
                case DownloadSetting.AllFiles   : return OlyAudComLib.oaDownloadFileTypes.oaDownloadFTAllFiles;
                case DownloadSetting.EOLFiles   : return OlyAudComLib.oaDownloadFileTypes.oaDownloadFTEOLFilesOnly;
                default                         : throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }
        #endregion
    }//DictationSetting

    /// <summary>
    /// 作業種別クラス
    /// </summary>
    public class WorkTypeList : ICloneable
    {
        /// <summary>
        /// Copies the name, barcode and option-item arrays when present. For optionItemDataList
        /// only the array is new: its OptionItemData elements are objects and their own Clone is
        /// not called, so the clone and the original share each entry, and changing an entry's
        /// labelList through one shows through the other.
        /// </summary>
        public object Clone()
        {
            WorkTypeList cWorkTypeList = (WorkTypeList)this.MemberwiseClone();

            if (this.workTypeNameList != null)
            {
                cWorkTypeList.workTypeNameList  = (string[])this.workTypeNameList.Clone();
            }
            if (this.barcodeOptionList != null)
            {
                cWorkTypeList.barcodeOptionList = (BarcodeOption[])this.barcodeOptionList.Clone();
            }
            if (this.optionItemDataList != null)
            {
                cWorkTypeList.optionItemDataList = (OptionItemData[])this.optionItemDataList.Clone();
            }

            return cWorkTypeList;
        }
        // プロンプトサポート
        public OnOffSetting         promptSetting;
        public LockSetting          promptLockSetting;

        /// <summary>
        /// maxWorkTypeList and workTypeListEntry are plain counts; nothing in this class checks
        /// them against the length of workTypeNameList.
        /// </summary>
        public ushort               maxWorkTypeList;
        public ushort               workTypeListEntry;
        public LockSetting          workTypeLockSetting;
        public string[]             workTypeNameList;
        /// <summary>
        /// Starts at 0xFFFF, the noActiveWorkTypeListNumber value meaning no active work type; C#
        /// lets an instance initializer use a const declared later in the class.
        /// </summary>
        public ushort               activeWorkTypeList  = noActiveWorkTypeListNumber;
        public const ushort noActiveWorkTypeListNumber = 0xFFFF;
        public BarcodeOption[]      barcodeOptionList;
        public OptionItemData[]     optionItemDataList;
    }//WorkTypeList

    /// <summary>
    /// 作成者プロファイルクラス
    /// </summary>
    public class AuthorProfileList : ICloneable
    {
        /// <summary>
        /// Copies authorIDList and priorityLevelList when present; they hold strings and bytes, so
        /// after the copy neither object's edits reach the other.
        /// </summary>
        public object Clone()
        {
            AuthorProfileList cAuthorProfileList = (AuthorProfileList)this.MemberwiseClone();
            if (this.authorIDList != null)
            {
                cAuthorProfileList.authorIDList = (string[])this.authorIDList.Clone();
            }
            if (this.priorityLevelList != null)
            {
                cAuthorProfileList.priorityLevelList = (byte[])this.priorityLevelList.Clone();
            }

            return cAuthorProfileList;
        }

        // 中継録でのポンプトサポート
        public OnOffSetting     promptSetting;
        // 作成者プロファイルの登録されているAuthor以外を削除するフラグ
        public OnOffSetting enableFilterSetting;
        public LockSetting          promptLockSetting;
        public ushort               numOfMaxAuthorProfileList;
        public ushort               numOfAuthorProfileList;
        public LockSetting          authorProfileLockSetting;
        /// <summary>
        /// Same 0xFFFF convention as WorkTypeList: activeAuthorProfileList starts at
        /// noActiveAuthorProfileListNumber, meaning no active profile.
        /// </summary>
        public ushort               activeAuthorProfileList     = noActiveAuthorProfileListNumber;
        public const ushort noActiveAuthorProfileListNumber = 0xFFFF;
        public string[]             authorIDList;
        public byte[]               priorityLevelList;
    }//AuthorProfileList

    /// <summary>
    /// フォルダプロパティクラス
    /// </summary>
    public class FolderPropertyList : ICloneable
    {
        /// <summary>
        /// Each parallel per-folder array is copied only when it is non-null. encryptionFormatList
        /// is copied in the same way as the other arrays.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone already carries numOfEntry across; the steps below replace each
            // shared array reference with a copy.
            FolderPropertyList cFolderPropertyList = (FolderPropertyList)this.MemberwiseClone();
            if (this.folderNameList != null)
            {
                cFolderPropertyList.folderNameList = (string[])this.folderNameList.Clone();
            }
            if (this.folderPropertyList != null)
            {
                cFolderPropertyList.folderPropertyList = (EnableSetting[])this.folderPropertyList.Clone();
            }
            if (this.folderPropertyLockSettingList != null)
            {
                cFolderPropertyList.folderPropertyLockSettingList = (LockSetting[])this.folderPropertyLockSettingList.Clone();
            }
            if (this.assignedWorkTypeList != null)
            {
                cFolderPropertyList.assignedWorkTypeList = (int[])this.assignedWorkTypeList.Clone();
            }
            if (this.deleteLockFlgList != null)
            {
                cFolderPropertyList.deleteLockFlgList = (LockSetting[])this.deleteLockFlgList.Clone();
            }
            if (this.encryptionflgList != null)
            {
                cFolderPropertyList.encryptionflgList = (OnOffSetting[])this.encryptionflgList.Clone();
            }
            if (this.encryptionFormatList != null)
            {
                cFolderPropertyList.encryptionFormatList = (EncryptionFormat[])this.encryptionFormatList.Clone();
            }
            if (this.encryptionPasswardList != null)
            {
                cFolderPropertyList.encryptionPasswardList = (string[])this.encryptionPasswardList.Clone();
            }
            if (this.voiceRecognitionPropertyList != null)
            {
                cFolderPropertyList.voiceRecognitionPropertyList = (VoiceRecognitionSetting[])this.voiceRecognitionPropertyList.Clone();
            }

            return cFolderPropertyList;
        }
        // Folder Qty
        public ushort               numOfEntry;
        /// <summary>
        /// numOfEntry is a separate count; nothing in this class checks it against the lengths of
        /// these arrays.
        /// </summary>
        public EnableSetting[]    folderPropertyList;
        public LockSetting[]          folderPropertyLockSettingList;
        // Folder Name
        public string[]             folderNameList;
        // 最小値：-1（Workなし） 最大値：OptionList数
        public int[]                assignedWorkTypeList;
        /// <summary>
        /// Being -1, noAssignedWorktype needs the signed int element type of assignedWorkTypeList.
        /// </summary>
        public const int noAssignedWorktype = -1;
        // ファイルロック
        public LockSetting[]         deleteLockFlgList;
        public OnOffSetting[]         encryptionflgList;
        public EncryptionFormat[]   encryptionFormatList;
        public string[]             encryptionPasswardList;
        // フォルダごとの音声認識のプロパティ
        public VoiceRecognitionSetting[] voiceRecognitionPropertyList;
    }//FolderPropertyList

    /// <summary>
    /// ファンクションボタン機能クラス
    /// </summary>
    public class FunctionButtonSetting : ICloneable
    {
        /// <summary>
        /// Copies the button ID array and each of the five per-mode function arrays when present,
        /// so remapping a function in one mode on the clone leaves the original untouched. The copy
        /// order differs from the field order but has no effect.
        /// </summary>
        public object Clone()
        {
            FunctionButtonSetting cFunctionButtonSetting = (FunctionButtonSetting)this.MemberwiseClone();
            if (this.buttonIDList != null)
            {
                cFunctionButtonSetting.buttonIDList = (ButtonID[])this.buttonIDList.Clone();
            }
            if (this.functionAtNewModeList != null)
            {
                cFunctionButtonSetting.functionAtNewModeList = (FunctionID[])this.functionAtNewModeList.Clone();
            }
            if (this.functionAtPlayModeList != null)
            {
                cFunctionButtonSetting.functionAtPlayModeList = (FunctionID[])this.functionAtPlayModeList.Clone();
            }
            if (this.functionAtRecModeList != null)
            {
                cFunctionButtonSetting.functionAtRecModeList = (FunctionID[])this.functionAtRecModeList.Clone();
            }
            if (this.functionAtStopModeList != null)
            {
                cFunctionButtonSetting.functionAtStopModeList = (FunctionID[])this.functionAtStopModeList.Clone();
            }
            if (this.functionAtListModeList != null)
            {
                cFunctionButtonSetting.functionAtListModeList = (FunctionID[])this.functionAtListModeList.Clone();
            }
            return cFunctionButtonSetting;
        }

        // スライドボタン
        public SliderType      slideButtonTypeSetting;
        public LockSetting          slideButtonTypeLockSetting;
        // REC/ERASEボタン
        public RecButtonMode recButtonModeSetting;
        public LockSetting          recButtonModeLockSetting;
        // ユーザー定義ボタン
        public byte                 numOfFunctionButton;
        public LockSetting          functionButtonListLockSetting;
        /// <summary>
        /// numOfFunctionButton is a separate count; this class does not check the lengths of
        /// buttonIDList or the five function arrays against it.
        /// </summary>
        public ButtonID[]           buttonIDList;
        public FunctionID[]         functionAtNewModeList;
        public FunctionID[]         functionAtStopModeList;
        public FunctionID[]         functionAtListModeList;
        public FunctionID[]         functionAtRecModeList;
        public FunctionID[]         functionAtPlayModeList;

        #region 変換テーブル

        /// <summary>
        /// Slider types are single bits 0x01, 0x02 and 0x04; other bytes, 0x03 included, give
        /// UnSupport.
        /// </summary>
        internal static SliderType ToSliderType(byte value)
        {
            switch (value)
            {
                case 0x01: return SliderType.TypeA;
                case 0x02: return SliderType.TypeB;
                case 0x04: return SliderType.TypeC;
                default: return SliderType.UnSupport;
            }
        }

        /// <summary>
        /// Throws for UnSupport, like the other strict ToOa methods.
        /// </summary>
        internal static OlyAudComLib.oaSliderTypes ToOaSliderTypes(SliderType value)
        {
            switch (value)
            {
                case SliderType.TypeA   : return OlyAudComLib.oaSliderTypes.oaSliderTypeA;
                case SliderType.TypeB   : return OlyAudComLib.oaSliderTypes.oaSliderTypeB;
                case SliderType.TypeC   : return OlyAudComLib.oaSliderTypes.oaSliderTypeC;
                default: throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }

        /// <summary>
        /// Function codes run in sequence, not as bit flags: 0x00 to 0x13 except 0x0D, then 0x31 to
        /// 0x36. 0x0D, 0x14 to 0x30 and anything above 0x36 give UnSupport. Example: 0x0B gives
        /// VerbalButton and 0x31 gives Send.
        /// </summary>
        internal static FunctionID ToFunctionID(byte value)
        {
            switch (value)
            {
                case 0x00: return FunctionID.Disable;
                case 0x01: return FunctionID.FolderButton;
                case 0x02: return FunctionID.IndexButton;
                case 0x03: return FunctionID.DisplayButton;
                case 0x04: return FunctionID.PriorityMode;
                case 0x05: return FunctionID.RecordingMode;
                case 0x06: return FunctionID.MicSenceMode;
                case 0x07: return FunctionID.VCVAMode;
                case 0x08: return FunctionID.InsertRecMode;
                case 0x09: return FunctionID.FileLock;
                case 0x0A: return FunctionID.SpeedButton;
                case 0x0B: return FunctionID.VerbalButton;
                case 0x0C: return FunctionID.PendingButton;
                case 0x0E: return FunctionID.NewButton;
                case 0x0F: return FunctionID.Information;
                case 0x10: return FunctionID.Menu;
                case 0x11: return FunctionID.FileCopy;
                case 0x12: return FunctionID.FolderCopy;
                case 0x13: return FunctionID.AllCopy;
                // (byte)0x32 is the same constant as 0x32; the cast does not change the match.
                case (byte)0x32: return FunctionID.Wifi; 
                case 0x33: return FunctionID.VoiceRecognition;
                case 0x34: return FunctionID.List;
                case 0x35: return FunctionID.Filter;
                case 0x36: return FunctionID.MicMode;
                case 0x31: return FunctionID.Send;
                default: return FunctionID.UnSupport;
            }
        }
        /// <summary>
        /// Every FunctionID that ToFunctionID can produce, apart from UnSupport, has a library
        /// value here. Converting a raw code with ToFunctionID and then calling this method
        /// therefore throws only for codes ToFunctionID did not recognise.
        /// </summary>
        internal static OlyAudComLib.oaDvrFunctionID ToOaDvrFunctionID(FunctionID value)
        {
            switch (value)
            {
                case FunctionID.Disable         : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdDisable;
                case FunctionID.FolderButton    : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdFolderButton;
                case FunctionID.IndexButton     : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdIndexButton;
                case FunctionID.DisplayButton   : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdDisplayButton;
                case FunctionID.PriorityMode    : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdPriorityMode;
                case FunctionID.RecordingMode   : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdRecordingMode;
                case FunctionID.MicSenceMode    : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdMicSenceMode;
                case FunctionID.VCVAMode        : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdVCVAMode;
                case FunctionID.InsertRecMode   : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdInsertRecMode;
                case FunctionID.FileLock        : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdFileLock;
                case FunctionID.SpeedButton     : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdSpeedButton;
                case FunctionID.VerbalButton    : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdVerbalButton;
                case FunctionID.PendingButton   : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdPendingButton;
                case FunctionID.NewButton       : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdNewButton;
                case FunctionID.Information     : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdInformation;
                case FunctionID.Menu            : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdMenu;
                case FunctionID.FileCopy        : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdFileCopy;
                case FunctionID.FolderCopy      : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdFolderCopy;
                case FunctionID.AllCopy         : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdAllCopy;
                case FunctionID.Wifi            : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdWiFi;
                case FunctionID.VoiceRecognition: return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdVoiceRecognition;
                case FunctionID.List            : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdList;
                case FunctionID.Filter          : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdFilter;
                case FunctionID.MicMode         : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdMicMode;
                case FunctionID.Send            : return OlyAudComLib.oaDvrFunctionID.oaDvrFnIdSend;
                default: throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }

        #endregion
    }//FunctionButtonSetting
}
