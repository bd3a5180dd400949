using System;
using Microsoft.Win32;

namespace OptionManagement
{
    /// <summary>
    /// Reads and writes one registry value as T. A read falls back to a default when the key or
    /// value is missing or does not convert.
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

        /// <summary>Writes the value (an int as a DWORD), creating the key; false when it cannot.</summary>
        public static bool SetRegistryValue(RegType regType, string strSubKey, string strValueName, T value)
        {
            try
            {
                RegistryKey baseKey = regType == RegType.HKEY_LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
                using (RegistryKey regKey = baseKey.CreateSubKey(strSubKey))
                {
                    regKey.SetValue(strValueName, value);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
