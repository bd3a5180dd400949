using System;
using System.IO;

using DSS.GUIResourceLib;

namespace TCWLib
{
  /// <summary>
  /// The transcription editor: the text editor with the dictation's information comment, and the
  /// word the caret stands at (kept as the position to go on from when the transcription waits).
  /// </summary>
  public partial class TCWMainWnd : TEWMainWnd
  {
    /// <summary>The foot switch ended the transcription as finished.</summary>
    public bool IsFinishedFromFootSwitch { get; set; }

    /// <summary>The dictation's information comment.</summary>
    public string InformationComment
    {
      get { return textBoxComment.Text; }
      set { textBoxComment.Text = value; }
    }

    /// <summary>Index of the word at the caret.</summary>
    public int CurrentPosition
    {
      get
      {
        string before = richTextBoxDocument.Text.Substring(0, Math.Min(richTextBoxDocument.SelectionStart, richTextBoxDocument.TextLength));
        int words = before.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
        // Inside a word the caret stands at the last word begun; after a space, at the next one.
        return (before.Length == 0 || char.IsWhiteSpace(before[before.Length - 1])) ? words : words - 1;
      }
    }

    /// <summary>
    /// Opens the transcript.
    /// </summary>
    /// <param name="documentFilePath">RTF transcript</param>
    public TCWMainWnd(string documentFilePath)
      : base(documentFilePath)
    {
      InitializeComponent();
      this.Text = Glossary.GetString(1134) + " - " + Path.GetFileNameWithoutExtension(documentFilePath);
      this.labelComment.Text = Glossary.GetString("TCWComment");
    }

    /// <summary>Redraws the window.</summary>
    public void RefreshScreen()
    {
      Refresh();
    }
  }
}
