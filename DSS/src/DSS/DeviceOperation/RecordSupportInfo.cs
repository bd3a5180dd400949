/*
 * Holds a recorder's recording mode, microphone sensitivity and VCVA values, plus static
 * converters from the device library's flag enums. ToRecordingMode turns each set format flag into
 * the matching RecordingMode bit. ToMicrophoneSensitivity packs the sensitivity flags into a byte
 * mask. Clone returns a shallow copy.
 */
namespace DSS.DeviceOperation
{
    using System;

    public class RecordSupportInfo : ICloneable
    {
        public uint recMode;                    // Recording Mode
        public byte recSensitivityMode;         // micSensMode
        public byte recFunction;                // VCVA Function

        internal static RecordingMode ToRecordingMode(OlyAudComLib.oaRecordingFormats value)
        {
            RecordingMode result = 0;

            // Every defined format value is tested against value; a member with value zero never
            // matches, and set flags without a case below are ignored. Example: oaDSSSP |
            // oaMP3_128kbps_mono gives DSS_SP | MP3_128kbps.
            foreach (OlyAudComLib.oaRecordingFormats item in Enum.GetValues(typeof(OlyAudComLib.oaRecordingFormats)))
            {
                // 指定ビットが on の場合、区分のビットを RecordingMode へ on にしていく
                if ((item & value) > 0)
                {
                    switch (item)
                    {
                        case OlyAudComLib.oaRecordingFormats.oaDSSSP:
                            result |= RecordingMode.DSS_SP;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaDSSLP:
                            result |= RecordingMode.DSS_LP;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaDSSQP:
                            result |= RecordingMode.DSS_QP;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaPCM_44_16bit_mono:
                            result |= RecordingMode.PCM_44_16bit_mono;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaPCM_44_16bit_stereo:
                            result |= RecordingMode.PCM_44_16bit_stereo;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaMP3_128kbps_mono:
                            result |= RecordingMode.MP3_128kbps;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaMP3_192kbps_mono:
                            result |= RecordingMode.MP3_192kbps;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaMP3_256kbps_mono:
                            result |= RecordingMode.MP3_256kbps;
                            break;
                        case OlyAudComLib.oaRecordingFormats.oaMP3_320kbps_mono:
                            result |= RecordingMode.MP3_320kbps;
                            break;
                        default:
                            break;
                    }
                }
            }

            return result;
        }

        internal static byte ToMicrophoneSensitivity(OlyAudComLib.oaMicrophoneSensitivity microphoneSensitivity)
        {
            byte result = 0;

            // Each supported sensitivity sets its own bit: High with Low gives 0x01 | 0x08 = 0x09.
            if ((microphoneSensitivity & OlyAudComLib.oaMicrophoneSensitivity.oaHigh) != 0)
            {
                result |= 0x01;
            }
            if ((microphoneSensitivity & OlyAudComLib.oaMicrophoneSensitivity.oaMid) != 0)
            {
                result |= 0x02;
            }
            if ((microphoneSensitivity & OlyAudComLib.oaMicrophoneSensitivity.oaHandy) != 0)
            {
                result |= 0x04;
            }
            if ((microphoneSensitivity & OlyAudComLib.oaMicrophoneSensitivity.oaLow) != 0)
            {
                result |= 0x08;
            }

            // Zero is never returned: an empty mask becomes 250 instead.
            if (result != 0)
            {
                return result;
            }
            else
            {
                // いずれのマイク感度もサポートしていない場合の値
                return 250;
            }
        }

        // このオブジェクトのクローンを作成する
        public object Clone()
        {
            // All fields are value types, so the shallow copy is fully independent of the
            // original.
            return this.MemberwiseClone();
        }
    }
}
