using System;

namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// Describes the operating system for the diagnosis header.
    /// </summary>
    internal static class OSChecker
    {
        /// <summary>
        /// OS name and version, with 32-bit or 64-bit.
        /// </summary>
        public static string GetOperatingSystemInfo()
        {
            return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64-bit)" : " (32-bit)");
        }
    }
}
