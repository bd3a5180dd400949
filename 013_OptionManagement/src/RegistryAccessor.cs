using System;
using Microsoft.Win32;

namespace OptionManagement
{
    /// <summary>
    /// Reads one registry value as T, falling back to a default when the key or value is missing
    /// or does not convert.
    /// </summary>
    public static class RegistryAccessor<T>
    {
        /// <summary>The value, or defaultValue.</summary>
        public static T GetRegistryValue(RegType regType, string strSubKey, string strValueName, T defaultValue)
        {
            try
            {
                RegistryKey baseKey = regType == RegType.HKEY_LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
                using (RegistryKey regKey = baseKey.OpenSubKey(strSubKey))
                {
                    if (regKey == null)
                    {
                        return defaultValue;
                    }
                    object value = regKey.GetValue(strValueName);
                    if (value == null)
                    {
                        return defaultValue;
                    }
                    return (T)Convert.ChangeType(value, typeof(T));
                }
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
