using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using DSS.GUIResourceLib;

namespace TCWLib
{
  /// <summary>
  /// The text editor: edits the RTF transcript of a text-only cloud dictation. The user's close
  /// goes to OperateDictationFile (FormClosingEventHandler), which asks for the end status and
  /// then calls Finished, Pending or Cancel.
  /// </summary>
  public partial class TEWMainWnd : Form
  {
    private readonly string documentFilePath;

    /// <summary>The user asked to close the window (OperateDictationFile handles it).</summary>
    public event EventHandler FormClosingEventHandler;

    /// <summary>OperateDictationFile is handling a close; further closes by the user wait for it.</summary>
    public bool CloseFromOperateDictationFile { get; set; }

    /// <summary>OperateDictationFile ends the editing as finished or pending.</summary>
    public bool FinishOrPendingFromOperateDictationFile { get; set; }

    /// <summary>OperateDictationFile ends the editing as cancelled.</summary>
    public bool CancelFromOperateDictationFile { get; set; }

    /// <summary>Speech recognition into the editor, when it runs.</summary>
    public IDisposable VoiceRecognitionEventOperation { get; set; }

    /// <summary>
    /// Opens the transcript.
    /// </summary>
    /// <param name="documentFilePath">RTF transcript</param>
    public TEWMainWnd(string documentFilePath)
    {
      InitializeComponent();
      this.documentFilePath = documentFilePath;
      this.Text = Glossary.GetString("TEWTitle") + " - " + Path.GetFileNameWithoutExtension(documentFilePath);
      if (File.Exists(documentFilePath))
      {
        richTextBoxDocument.LoadFile(documentFilePath, RichTextBoxStreamType.RichText);
      }
    }

    /// <summary>Saves the transcript and closes the window.</summary>
    public void Finished()
    {
      SaveDocument();
      Close();
    }

    /// <summary>Saves the transcript and hides the window.</summary>
    public void Pending()
    {
      SaveDocument();
      Hide();
    }

    /// <summary>Closes the window without saving.</summary>
    public void Cancel()
    {
      Close();
    }

    private void SaveDocument()
    {
      richTextBoxDocument.SaveFile(documentFilePath, RichTextBoxStreamType.RichText);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (e.CloseReason == CloseReason.UserClosing && !FinishOrPendingFromOperateDictationFile && !CancelFromOperateDictationFile)
      {
        // The end status decides; the window stays until then.
        e.Cancel = true;
        if (!CloseFromOperateDictationFile)
        {
          FormClosingEventHandler?.Invoke(this, EventArgs.Empty);
        }
      }
      base.OnFormClosing(e);
    }
  }
}
