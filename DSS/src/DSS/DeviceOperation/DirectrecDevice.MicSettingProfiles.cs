/*
 * Reads the device's microphone profiles into a dictionary keyed by profile type, asking the RM
 * settings once for each type the supported mask fully covers.
 */
namespace DSS.DeviceOperation
{
    using System;
    using System.Collections.Generic;
    using OlyAudComLib;

    public partial class DirectrecDevice
    {
        /// <summary>
        /// Reads the microphone profile of every profile type the device supports.
        /// </summary>
        /// <param name="supportedTypes">サポートされるプロファイル種別 (ビットの組み合わせ)</param>
        /// <param name="settings">RMの設定</param>
        /// <returns>プロファイル種別ごとのプロファイル</returns>
        private Dictionary<MicSettingProfileType, MicSettingProfile> GetMicSettingProfileList(MicSettingProfileType supportedTypes, IOARmSettings2 settings)
        {
            Dictionary<MicSettingProfileType, MicSettingProfile> profiles = new Dictionary<MicSettingProfileType, MicSettingProfile>();
            foreach (MicSettingProfileType type in Enum.GetValues(typeof(MicSettingProfileType)))
            {
                // A type passes only when all of its bits are set in supportedTypes. ContainsKey
                // skips enum names sharing a value, which Add would otherwise reject by throwing.
                if (type != MicSettingProfileType.UnSupport && ((supportedTypes & type) == type) && !profiles.ContainsKey(type))
                {
                    profiles.Add(type, new MicSettingProfile(settings.get_Basic_MicSetting_Profile((uint)type)));
                }
            }
            // Empty when the mask covers no type.
            return profiles;
        }
    }
}
