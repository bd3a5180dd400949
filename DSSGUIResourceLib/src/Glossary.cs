using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DSS.GlossaryLib;

namespace DSS.GUIResourceLib
{
    /// <summary>
    /// Looks up the UI texts of one language. The texts are read by Initialize from the data file
    /// Glossary\&lt;app&gt;_&lt;lang&gt;.txt beside the program, for example Glossary\app_ENU.txt.
    /// Each line of that file is "key=text" in UTF-8, where the key is a number from
    /// StringResourceIds or a name. An id that the file does not hold gives the empty string.
    /// </summary>
    public static class Glossary
    {
        /// <summary>
        /// Folder beside the program that holds the data files.
        /// </summary>
        private const string DataFolderName = "Glossary";

        /// <summary>
        /// The texts of the language last read, by key. Replaced whole, so a reader on another
        /// thread sees either the old or the new language.
        /// </summary>
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Set by Program before Initialize. Settings of an older version are not looked at by
        /// this glossary, so the value is only kept.
        /// </summary>
        public static bool CheckOldSetting { get; set; }

        /// <summary>
        /// Reads the texts of a language for an application.
        /// </summary>
        /// <param name="app">application name, the first part of the data file name</param>
        /// <param name="lang">language ID such as ENU, FRA, DEU or ESP</param>
        /// <returns>Success, or FileNotFound when that language has no data file (the texts read
        /// before stay in use)</returns>
        public static GlossaryResult Initialize(string app, string lang)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DataFolderName, app + "_" + lang + ".txt");
            if (!File.Exists(path))
            {
                return GlossaryResult.FileNotFound;
            }

            Dictionary<string, string> table = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    table[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }

            texts = table;
            return GlossaryResult.Success;
        }

        /// <summary>
        /// Gets the text of an id from StringResourceIds.
        /// </summary>
        /// <param name="id">string id</param>
        /// <returns>the text, or the empty string when there is none</returns>
        public static string GetString(int id)
        {
            return GetString(id.ToString());
        }

        /// <summary>
        /// Gets the text of a named key.
        /// </summary>
        /// <param name="name">key name</param>
        /// <returns>the text, or the empty string when there is none</returns>
        public static string GetString(string name)
        {
            string text;
            return texts.TryGetValue(name, out text) ? text : string.Empty;
        }

        /// <summary>
        /// Gets the text of an id without its access-key mark, so "E&amp;xit" gives "Exit".
        /// </summary>
        /// <param name="id">string id</param>
        /// <returns>the text without '&amp;', or the empty string when there is none</returns>
        public static string GetStringTrimAccesskey(int id)
        {
            return GetString(id).Replace("&", string.Empty);
        }
    }
}
