using System;
using System.IO;
using DSS.DssFormat;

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

        /// <summary>
        /// The first free sequential name for a path: the path itself when no file has it, else
        /// the first "_n" name (n from 1) that no file has.
        /// </summary>
        /// <param name="newPath">the free path</param>
        /// <param name="filePath">base file path</param>
        public static ResultCode GetSequentialName(out string newPath, string filePath)
        {
            newPath = filePath;
            for (int number = 1; File.Exists(newPath); number++)
            {
                if (number == int.MaxValue)
                {
                    newPath = null;
                    return ResultCode.FAILED;
                }
                newPath = CreateSequentialFormatName(filePath, number);
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// A new dictation's file name (without extension): the author ID, the recording start
        /// time and, for a priority dictation, "_P". A temporary name also carries milliseconds.
        /// </summary>
        /// <param name="authorID">author ID (none when null)</param>
        /// <param name="priority">priority of the dictation</param>
        /// <param name="recStart">recording start time</param>
        /// <param name="recEnd">recording end time</param>
        /// <param name="temporary">whether the name is for a temporary file</param>
        public string GetFileName(string authorID, DssPriorityStatus priority, DateTime recStart, DateTime recEnd, bool temporary)
        {
            string name = (authorID ?? string.Empty) + recStart.ToString(temporary ? "yyyyMMddHHmmssfff" : "yyyyMMddHHmmss");
            if (priority != default(DssPriorityStatus))
            {
                name += "_P";
            }
            return name;
        }
    }
}
