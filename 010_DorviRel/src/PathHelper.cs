using System;
using System.IO;

namespace DorviRel
{
    /// <summary>
    /// The folders the program keeps its files in.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// The program's folder under the user's local application data, ending with a separator.
        /// </summary>
        public static string LocalAppFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OBVOZA", "DesktopApp") + Path.DirectorySeparatorChar;
            }
        }
    }
}
