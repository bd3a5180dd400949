using System.IO;

namespace DSS.UtilityLib
{
    /// <summary>
    /// Makes file names for dictations.
    /// </summary>
    public class FilenameGenerater
    {
        /// <summary>
        /// The path with "_n" before its extension, e.g. DD.dss and 1 give DD_1.dss.
        /// </summary>
        /// <param name="filePath">base file path</param>
        /// <param name="number">sequence number</param>
        public static string CreateSequentialFormatName(string filePath, int number)
        {
            string name = Path.GetFileNameWithoutExtension(filePath) + "_" + number + Path.GetExtension(filePath);
            return Path.Combine(Path.GetDirectoryName(filePath), name);
        }
    }
}
