using System;
using Microsoft.Win32;

namespace DSS.DSSLogger
{
    /// <summary>
    /// Reads single registry values; a missing key or value, or one of another type, gives the
    /// default.
    /// </summary>
    public static class RegistryAccessor
    {
        /// <summary>
        /// The string value, or null.
        /// </summary>
        public static string GetRegistryString(RegType regType, string key, string name)
        {
            return RegistryAccessor<string>.GetRegistryValue(regType, key, name, null);
        }

        /// <summary>
        /// The DWORD value, or defaultValue.
        /// </summary>
        public static int GetRegistryInteger(RegType regType, string key, string name, int defaultValue)
        {
            return RegistryAccessor<int>.GetRegistryValue(regType, key, name, defaultValue);
        }

        internal static RegistryKey GetRoot(RegType regType)
        {
            return regType == RegType.HKEY_LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
        }
    }

    /// <summary>
    /// Reads and writes one registry value of type T.
    /// </summary>
    public static class RegistryAccessor<T>
    {
        /// <summary>
        /// The value, or defaultValue when the key or value is missing or not a T.
        /// </summary>
        public static T GetRegistryValue(RegType regType, string key, string name, T defaultValue)
        {
            try
            {
                using (RegistryKey regKey = RegistryAccessor.GetRoot(regType).OpenSubKey(key))
                {
                    object value = regKey?.GetValue(name);
                    if (value is T)
                    {
                        return (T)value;
                    }
                }
            }
            catch (Exception)
            {
            }
            return defaultValue;
        }

        /// <summary>
        /// Writes the value, creating the key if needed; a failure is not reported.
        /// </summary>
        public static void SetRegistryValue(RegType regType, string key, string name, T value)
        {
            try
            {
                using (RegistryKey regKey = RegistryAccessor.GetRoot(regType).CreateSubKey(key))
                {
                    regKey.SetValue(name, value);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
