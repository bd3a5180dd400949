// Stands in for the Word automation (WordController.WordCommand) that makes a new document from a
// template. Word is not here: the new document is the template's content under the new name.
using System;
using System.IO;

namespace WordController
{
    /// <summary>
    /// Word commands.
    /// </summary>
    public static class WordCommand
    {
        /// <summary>
        /// Makes a new document at <paramref name="destPath"/> from the template at
        /// <paramref name="templatePath"/>. False when the template is missing or the copy fails.
        /// </summary>
        public static bool CreateNewXmlDocWordFile(string templatePath, string destPath)
        {
            if (!File.Exists(templatePath))
            {
                return false;
            }
            try
            {
                File.Copy(templatePath, destPath, true);
                File.SetAttributes(destPath, FileAttributes.Normal);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
