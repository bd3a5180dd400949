using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using DSS.DssFormat;

namespace VRMCommon
{
    /// <summary>
    /// The speech recognition result of a dictation, and the transcript (playback data) made from
    /// it: the recognised words written into an RTF template at "[VR_START_POSITION]".
    /// </summary>
    public class JsonInfo
    {
        /// <summary>Where the recognised text goes in the template.</summary>
        private const string REPLACEMENT_STRING = "[VR_START_POSITION]";

        /// <summary>100-nanosecond units in a millisecond (word offsets against verbal comment positions).</summary>
        private const long TICKS_PER_MILLISECOND = 10000;

        public delegate void ProgressUpdateEventHandler(int percentage);

        /// <summary>Percent of the words written so far.</summary>
        public event ProgressUpdateEventHandler ProgressUpdate;

        /// <summary>The recognised words.</summary>
        public List<JsonWords> Words { get; set; } = new List<JsonWords>();

        /// <summary>
        /// Writes the transcript: the template with the recognised words at "[VR_START_POSITION]"
        /// (at the end when the template lacks it). Words spoken inside a verbal comment make a
        /// bold paragraph of their own. With no words, the recognition text is written instead.
        /// Characters the encoding cannot hold are written as RTF Unicode escapes.
        /// </summary>
        /// <param name="templateFile">RTF template</param>
        /// <param name="outputFile">transcript to write</param>
        /// <param name="encoding">encoding of the template and the transcript</param>
        /// <param name="verbalComments">verbal comments of the dictation (may be null)</param>
        /// <param name="text">recognition text of the dictation (may be empty)</param>
        /// <param name="errorMessage">why it failed</param>
        /// <returns>true: written</returns>
        public bool CreatePlaybackData(string templateFile, string outputFile, Encoding encoding, List<DssVerbalComment> verbalComments, string text, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                List<JsonWords> words = (Words ?? new List<JsonWords>()).Where(word => !string.IsNullOrEmpty(word?.Word)).ToList();
                if (words.Count == 0 && string.IsNullOrWhiteSpace(text))
                {
                    errorMessage = "The recognition result has no words.";
                    return false;
                }

                string template = File.ReadAllText(templateFile, encoding);
                if (!template.TrimStart().StartsWith(@"{\rtf"))
                {
                    errorMessage = "The template is not RTF: " + templateFile;
                    return false;
                }

                StringBuilder body = new StringBuilder();
                if (words.Count == 0)
                {
                    body.Append(Escape(text.Trim(), encoding));
                }
                else
                {
                    int lastPercentage = -1;
                    bool inComment = false;
                    for (int i = 0; i < words.Count; i++)
                    {
                        long position = words[i].Offset / TICKS_PER_MILLISECOND;
                        bool comment = verbalComments != null && verbalComments.Any(c => c.StartPosition <= position && position < c.EndPosition);
                        if (comment != inComment)
                        {
                            body.Append(comment ? @"\par {\b " : @"}\par ");
                            inComment = comment;
                        }
                        else if (i > 0)
                        {
                            body.Append(' ');
                        }
                        body.Append(Escape(words[i].Word, encoding));

                        int percentage = (i + 1) * 100 / words.Count;
                        if (percentage != lastPercentage)
                        {
                            lastPercentage = percentage;
                            ProgressUpdate?.Invoke(percentage);
                        }
                    }
                    if (inComment)
                    {
                        body.Append(@"}\par ");
                    }
                }

                string document;
                int index = template.IndexOf(REPLACEMENT_STRING, StringComparison.Ordinal);
                if (index >= 0)
                {
                    document = template.Substring(0, index) + body + template.Substring(index + REPLACEMENT_STRING.Length);
                }
                else
                {
                    int end = template.LastIndexOf('}');
                    document = template.Substring(0, end) + @"\par " + body + @"\par " + template.Substring(end);
                }
                File.WriteAllText(outputFile, document, encoding);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// RTF text of a plain text: the RTF special characters escaped, line breaks as \par,
        /// characters the encoding cannot hold as \uN?.
        /// </summary>
        private static string Escape(string value, Encoding encoding)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                    case '{':
                    case '}':
                        result.Append('\\').Append(c);
                        break;
                    case '\r':
                        break;
                    case '\n':
                        result.Append(@"\par ");
                        break;
                    default:
                        string s = c.ToString();
                        if (c < 0x80 || encoding.GetString(encoding.GetBytes(s)) == s)
                        {
                            result.Append(c);
                        }
                        else
                        {
                            result.Append(@"\u").Append((short)c).Append('?');
                        }
                        break;
                }
            }
            return result.ToString();
        }
    }
}
