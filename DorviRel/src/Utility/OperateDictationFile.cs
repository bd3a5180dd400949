/*
 * Runs one cloud dictation session from download to cleanup. StartPlayProcessAsync takes a
 * process-wide lock and shows a TranscribeBar in downloading mode. It downloads and extracts the
 * package, builds an RTF transcript from the JSON or text it contains, then hands the dictation to
 * StartTranscription or EditDictation through FileDownloadComplete. The bar's completion events
 * swap the bar for a TCW or TEW editor window and set IsTCW or IsTEW. Closing the bar or window
 * goes through PlayBarOrTCW_Closing and the end dialogs, which save the status locally and to the
 * cloud, may upload, delete the files, and may start the next file by calling
 * StartPlayProcessAsync again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CloudApi.Model;
using CloudCommLib;
using CloudCommLib.Utility;
using DSS;
using DSS.CommonGUILib;
using DSS.DictationLib;
using DSS.DssFormat;
using DSS.DssFormat.Exceptions;
using DSS.DssFormat.IO;
using DSS.FileOperationLib;
using DSS.GUIControlLib;
using DSS.GUIResourceLib;
using DSS.UploadLib;
using DSS.UtilityLib;
using DorviRel.Utility.DPMDevice;
using VRMCommon;
using static TCWLib.TCWUserSettingManager;
using OptionManagement;
using File = System.IO.File;

namespace DorviRel.Utility
{
    /// <summary>
    /// Holds the state of one session at a time. The fields below are overwritten by each
    /// StartPlayProcessAsync call and read later by event handlers that fire when the bar, the
    /// editor windows or the end dialogs close, so the order in which those events arrive matters.
    /// </summary>
    public class OperateDictationFile : IDisposable
    {
        /// <summary>
        /// Created once in the constructor and handed to every new bar by CreatePlayBar. Its
        /// password fields are reset for each dictation, and its ButtonInterface is set back to
        /// _residentButtonCotrol when a session ends.
        /// </summary>
        private PlayButtonEventOperation _playButtonEventOperation;
        /// <summary>
        /// Replaced on each CreatePlayBar call. ClosePlayBar disposes the form but keeps the
        /// reference. Many handlers use this field without a null check, so they expect a bar to
        /// have been created earlier in the session.
        /// </summary>
        private TranscribeBar _playBar;
        /// <summary>
        /// Null when the package holds only text. Otherwise it is built from the extracted audio
        /// file, and PlayBarOrTCW_Closing replaces it with the bar's current dictation.
        /// GetTrascriptFilePath names the transcript after its FilePath whenever it is set.
        /// </summary>
        private DictationReference _dictation = null;
        /// <summary>
        /// Obtained from AppCoreModule and used for the local start, edit and end transcription
        /// calls on the dictation.
        /// </summary>
        private FileOperation _fileOperation;
        /// <summary>
        /// Set once by Dispose(bool) so that later Dispose calls do nothing.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// Path of the extracted .txt file for the current session, or null if none matched. It
        /// names the transcript and the saved document when _dictation has no file path.
        /// </summary>
        public string textPath { get; set; } = string.Empty;
        /// <summary>
        /// Result of the last download. Its ExtractFiles list is searched by name filters
        /// throughout the session, used to build the upload set, and emptied from disk by
        /// DeleteProcessedFiles.
        /// </summary>
        private DownloadItem _downloadFile = null;
        /// <summary>
        /// The resident button control. It is always put back as the button interface after a bar
        /// closes, so the hardware buttons keep a target between sessions.
        /// </summary>
        private ResidentButtonCotrol _residentButtonCotrol;

        // キャンセル処理で使用するためにトークンを格納
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Authorのタスクトレイ起動しているか、
        /// </summary>
        public bool IsTCW { get; set; }

        /// <summary>
        /// editorのタスクトレイ起動しているか、
        /// </summary>
        public bool IsTEW { get; set; }

        /// <summary>
        /// AuthorのForm情報
        /// </summary>
        public TCWLib.TCWMainWnd TCWWindow { get; set; }

        /// <summary>
        /// Set by DownloadCompletedTEWEditorEventHandler from the bar and cleared by DisposeTEW. It
        /// is only used while IsTEW is true.
        /// </summary>
        public TCWLib.TEWMainWnd TEWWindow { get; set; }

        /// <summary>
        /// Set at the start of each session. Extracted files are matched by containing its decimal
        /// string, and the cloud check-in, suspend, cancel and next-file calls use it.
        /// </summary>
        public decimal AudioFileID { get; set; }

        /// <summary>
        /// The hidden host form. When a cloud call reports that login is required, this form is
        /// asked to sign out and sign in again. Each use is null-checked.
        /// </summary>
        private DorviRel.HideForm _parentForm;
        /// <summary>
        /// True only while UploadUpdateFileAsync runs. Its finally block resets it even when the
        /// upload throws.
        /// </summary>
        public bool IsUploading { get; private set; }

        /// <summary>
        /// Raised through PlaybarEndProcess with true after a normal end and false after an error,
        /// and with false when the standalone bar closes. Every raise uses Invoke without a null
        /// check, so a subscriber must be attached before a session ends.
        /// </summary>
        public delegate void PlayProcessEndEventHandler(bool isPageUpadate);
        public event PlayProcessEndEventHandler PlayProcessEnd;
        /// <summary>
        /// Raised just before EndStatusDialog_Closed chains to the next audio file. Like
        /// PlayProcessEnd, it is invoked without a null check.
        /// </summary>
        public delegate void PlayProcessStartEventHandler();
        public event PlayProcessStartEventHandler PlayProcessStart;
        /// <summary>
        /// Binds the button operation to the resident control and subscribes to speaker
        /// notifications, which only refresh the TCW window while IsTCW is true.
        /// </summary>
        public OperateDictationFile(HideForm form)
        {
            _playButtonEventOperation = new PlayButtonEventOperation();
            _residentButtonCotrol = new ResidentButtonCotrol();
            _fileOperation = AppCoreModule.GetFileOperation();
            _playButtonEventOperation.ButtonInterface = _residentButtonCotrol;
            _parentForm = form;
            // This subscription lives as long as the button operation does. Dispose(bool) disposes
            // that operation but does not unsubscribe first.
            _playButtonEventOperation.SpeakerNotificationEventHandler += SpeakerNotificationEventHandler;
        }

        /// <summary>
        /// Static with a count of one, so it is shared by every instance and only one
        /// StartPlayProcessAsync body runs at a time in the process. Every exit path releases it:
        /// the early TCW/TEW return releases it by hand, and all later paths release it in the
        /// finally block.
        /// </summary>
        private static SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// ダウンロード開始メソッド
        /// Downloadバーを表示する
        /// </summary>
        public void StartDownload()
        {
            // Prepares a fresh bar that only shows download progress: it has no dictation, starts
            // at 0 percent, and is wired for closing and for the three completion events.
            // StartPlayProcessAsync relies on this method to leave _playBar set before it
            // subscribes to progress.
            if (_playButtonEventOperation != null)
            {
                // Closes any information window still open from the button operation before the
                // new bar appears.
                _playButtonEventOperation.InformationWindow_InfoClose();
            }
            CreatePlayBar(false, null, null, AudioFormat.none, DisplayMode.TranscriptionMode);
            _playBar.UpdateProgress(0);
            // A FormClosing handler is used, not FormClosed, so the end-of-session flow runs while
            // the bar is still readable. The TCW and TEW completion handlers remove this
            // subscription again before closing the bar themselves.
            _playBar.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlayBar_Closed);
            _playBar.DownloadCompletedTCWEditorEventHandler += DownloadCompletedTCWEditorEventHandler;
            _playBar.DownloadCompletedTEWEditorEventHandler += DownloadCompletedTEWEditorEventHandler;
            _playBar.DownloadCompletedTBEventHandler += DownloadCompletedTBEventHandler;
            _playBar.Dictation = null;
            _playBar.Show();
            _playBar.Activate();
            // Set after Show. FileDownloadComplete clears it once the transcript is ready.
            _playBar.IsDownloadingMode = true;
        }

        /// <summary>
        /// 再生を開始する
        /// ダウンロード処理を開始する
        /// </summary>
        /// <param name="audioID">音声ファイルID</param>
        /// <param name="type">利用モード</param>
        /// <param name="destFolder">保存先フォルダ</param>
        /// <returns>true : 再ログインが必要</returns>
        public async Task<bool> StartPlayProcessAsync(decimal audioID, CloudUserType type, string destFolder)
        {
            // Returns true only when a cloud error during the download says a new login is needed.
            // Every other handled path returns false. Unexpected errors after the download are
            // logged and rethrown. The caller uses the true result to trigger sign-out and
            // sign-in.
            Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(StartPlayProcessAsync), "StartPlayProcessAsync開始");
            // Waiting here queues a second request until the first one has shown its bar, which
            // keeps two downloads from sharing the instance fields.
            await _semaphoreSlim.WaitAsync();
            Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(StartPlayProcessAsync), "ロックを取得");
            // While a TCW or TEW editor window from an earlier file is still open, no new session
            // starts. This return is outside the try/finally, so the lock must be released here.
            if (IsTCW || IsTEW)
            {
                Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(StartPlayProcessAsync), "TCWの2重起動を防ぐため処理を終了させる");
                _semaphoreSlim.Release();
                Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(StartPlayProcessAsync), "ロックを解放");
                return false; 
            }
            // Set before anything else because the download, the file filters and the later status
            // calls all read the field rather than the argument.
            AudioFileID = audioID;
            // Created before the try so the finally block can unsubscribe its progress event on
            // every path.
            var download = new FileDownload(this.AudioFileID);
            string jsonFilePath = null;

            try
            {
                string docTemplateFile = null;

                CfgDapMode cfgMode = null;
                // The last login mode decides whether the download is made as an author and
                // whether a document is opened at the end.
                UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref cfgMode);
                bool isLatestAuthorMode = (cfgMode.LatestLoginMode == CloudUserType.Author);

                // 対象ファイルがダウンロード中の可能性があるため(サムネイルでダウンロード可能な状態で表示されているのを選択するとそのタイミングで起動を開始するためダウンロードが完了していない状態になっている)
                ClosePlayBar();
                // 1.ZIPファイルダウンロード
                StartDownload();
                // Download progress drives the bar's progress display through FileDownloadUpdate.
                // The finally block removes this subscription.
                download.ProgressUpdate += FileDownloadUpdate;
                // Playバーの閉じるボタンが効かないようスキンのフッターにあるExCloseButtonを非表示にする
                _playBar.IsInvalidClosePlaybar = true;
                
                // キャンセル処理を開始するトークンを生成

                _cancellationTokenSource = InitializeCancelToken();
                // Download failures are handled here so the bar can be torn down. Each branch
                // calls HandlePlayBarError, which raises PlayProcessEnd(false), deletes downloaded
                // files and disposes the bar.
                try
                {
                    // The token comes from InitializeCancelToken. CancelOperation cancels it when
                    // the bar closes during the download, which ends up in the
                    // OperationCanceledException branch.
                    _downloadFile = await download.Start(destFolder, isLatestAuthorMode, _cancellationTokenSource.Token);
                    // A null result means the download failed without throwing, so the same
                    // failure message as the generic case is shown.
                    if (_downloadFile == null)
                    {
                        Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(StartPlayProcessAsync)
                           , "ダウンロードに失敗しました");
                        MessageBox.Show(Glossary.GetString(3012), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.HandlePlayBarError();
                        return false;
                    }
                }
                catch (OperationCanceledException ex) // キャンセル
                {
                    // A user cancel is logged but shows no message box.
                    Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(StartPlayProcessAsync)
                        , "ユーザによりキャンセルされました", ex);
                    this.HandlePlayBarError();
                    return false;
                }
                catch (Exception ex)
                {
                    Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(StartPlayProcessAsync)
                        , "ダウンロードに失敗しました", ex);
                    Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(StartPlayProcessAsync)
                        , $"対象ファイルID={this.AudioFileID}");
                    int status = 0;
                    string reason = null;
                    // Sorts the exception into a cloud error or not. Cloud errors get their own
                    // message, and the login check becomes this method's return value.
                    var error = CloudApiErrorHelper.CheckCloudError(ex, out status, out reason);
                    if (error.IsCloudError())
                    {
                        MessageBox.Show(CloudApiErrorMessageHelper.GetCloudErrorString(false, error, status, reason), 
                            Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.HandlePlayBarError();
                        return error.IsLogin();
                    }
                    else
                    {
                        MessageBox.Show(Glossary.GetString(3012), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.HandlePlayBarError();
                        return false;
                    }
                }

                // True only when the package extracted exactly one file and a .txt file exists. In
                // that case there is no audio and no dictation to build.
                bool hasTextDataOnly = IsTextDataOnly();

                // 2.Dictionary作成
                string soundPath = null;
                if (!hasTextDataOnly)
                {
                    // The audio file is the extracted file whose name, ignoring case, equals the
                    // zip name without its last extension. For example, zip "ABC.DS2.zip" gives
                    // "ABC.DS2", so the extracted "abc.ds2" matches.
                    soundPath = _downloadFile.ExtractFiles.FirstOrDefault((file) =>
                    {
                        return Path.GetFileName(file).ToLower() == Path.GetFileNameWithoutExtension(_downloadFile.DownaloadZipFile).ToLower();
                    });
                    FileOperation.GetDictationFromPath(soundPath, out _dictation);

                    // A dictation that could not be built ends the session here with a message and
                    // full error cleanup.
                    if (_dictation == null)
                    {
                        Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(StartPlayProcessAsync)
                   , "Dictationの作成に失敗しました。");
                        MessageBox.Show(Glossary.GetString(3013), Glossary.GetString(3000),
                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.HandlePlayBarError();
                        return false;
                    }
                }
                else
                {
                    // Cleared so that GetTrascriptFilePath and FileDownloadComplete take their
                    // text-only paths.
                    _dictation = null;
                }

                // 3.文字起こし開始 or 文章校正開始
                bool hasJsonFile = false;

                // The JSON file is the first extracted path that contains the audio ID text and
                // ".json", ignoring case. Its presence decides whether a recognition transcript
                // can be built and is passed on to the bar.
                jsonFilePath = _downloadFile.ExtractFiles.FirstOrDefault((file) =>
                {
                    return file.Contains(AudioFileID.ToString()) && file.ToLower().Contains(".json");
                });
                docTemplateFile = _downloadFile.DocTemplateFile;
                hasJsonFile = !string.IsNullOrEmpty(jsonFilePath);

                if (!hasTextDataOnly)
                {
                    // Uses the same filter as GetTextData, so textPath and the text read below
                    // refer to the same file.
                    textPath = _downloadFile.ExtractFiles.FirstOrDefault((file) =>
                    {
                        return file.Contains(AudioFileID.ToString()) && file.ToLower().Contains(".txt");
                    });

                    string textData = GetTextData();
                    // An existing RTF transcript is kept, so a file opened again reuses earlier
                    // edits. A new one is only generated when JSON is available.
                    if (!File.Exists(GetTrascriptFilePath()) && hasJsonFile)
                    {
                        // Runs the JSON conversion on a worker thread so the window keeps
                        // responding. The conversion reports progress to the bar through
                        // FileDownloadUpdate.
                        var isCreated = await Task.Run(() => CreateTranscriptFileFromJson(jsonFilePath, docTemplateFile, _dictation.VerbalComment, textData));
                        if (!isCreated)
                        {
                            // If the JSON could not be turned into a transcript, the plain text is
                            // used instead. This overload also shows a warning because the package
                            // is not text-only.
                            CreateRTFFromTextInZip(textPath, hasTextDataOnly);
                        }
                    }
                }
                else
                {
                    // In a text-only package the single .txt file is used, whatever its name.
                    textPath = _downloadFile.ExtractFiles.FirstOrDefault((file) =>
                    {
                        return file.ToLower().Contains(".txt");
                    });

                    // The transcript is named after the text file here, because _dictation is
                    // null. An existing transcript is left as it is.
                    if (!File.Exists(GetTrascriptFilePath(textPath)))
                    {
                        string tempPath = docTemplateFile;
                        // Only a template whose extension is exactly ".rtf" is used. Any other
                        // template is replaced by a freshly written default template that holds
                        // only the placeholder.
                        if (!IsRTFTemplateFile(docTemplateFile))
                        {
                            tempPath = GetDefaultTemplateFilePath();
                        }

                        // If filling the template fails, a plain RTF without a template is written
                        // instead. No warning is shown because the package is text-only.
                        try
                        {
                            CreateRTFFromTextInZip(tempPath, textPath);
                        }
                        catch (Exception)
                        {
                            CreateRTFFromTextInZip(textPath, hasTextDataOnly);
                        }
                    }
                }

                // Sets the bar to 100 percent and waits 600 ms on worker threads, so the full bar
                // stays visible briefly without blocking the UI thread.
                await Task.Run(() =>
                {
                    FileDownloadUpdate(100);
                });

                await Task.Run(() =>
                {
                    Thread.Sleep(600);
                });

                // Unlike IsRTFTemplateFile, this check ignores case, so "T.RTF" counts as an RTF
                // template here.
                bool isExist1rstStepRTFTemplateFile = false;
                if (!string.IsNullOrEmpty(_downloadFile.DocTemplateFile))
                {
                    isExist1rstStepRTFTemplateFile = (Path.GetExtension(_downloadFile.DocTemplateFile).ToLower() == ".rtf");
                }

                // Hands the dictation to the local transcription or edit start and tells the bar
                // which transcript to load.
                FileDownloadComplete(type, GetTrascriptFilePath(textPath), hasJsonFile, hasTextDataOnly);

                // Only in author mode, and only when there is no RTF template or no JSON, a
                // document is prepared for the user. CopyDocumentFile returns the file to open,
                // and an empty result opens nothing.
                if (isLatestAuthorMode && cfgMode.LatestLoginMode == CloudUserType.Author)
                {
                    if (!isExist1rstStepRTFTemplateFile || !hasJsonFile)
                    {
                        var executablePath = CopyDocumentFile(_downloadFile.DocTemplateFile, soundPath, hasTextDataOnly, isExist1rstStepRTFTemplateFile);

                        if (!string.IsNullOrEmpty(executablePath))
                        {
                            // Opens the file through the shell, so it starts in the program the
                            // system associates with its extension.
                            System.Diagnostics.Process.Start(executablePath);
                        }
                    }
                }
                // A normal end returns false, because no new login is needed.
                return false;
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(StartPlayProcessAsync)
                    , "再生を開始できませんでした", ex);
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(StartPlayProcessAsync)
                    , $"対象ファイルID={this.AudioFileID}");
                // Unexpected failures after the download are logged with the file ID and passed to
                // the caller. The finally block still releases the lock.
                throw;
            }
            finally
            {
                // Runs on every path after the early guard. It releases the lock, removes the
                // progress handler and allows the bar's close button again.
                _semaphoreSlim.Release();
                Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(StartPlayProcessAsync), "ロックを解放");
                Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(StartPlayProcessAsync), "StartPlayProcessAsync終了");
                download.ProgressUpdate -= FileDownloadUpdate;

                // Playバーの閉じるボタンが効かないようスキンのフッターにあるExCloseButtonを非表示にしており
                // IsInvalidClosePlaybarを有効にしているので、その制御を元に戻す
                _playBar.IsInvalidClosePlaybar = false;
            }
        }

        /// <summary>
        /// Reads the transcription text as UTF-8 from the first extracted file that contains the
        /// audio ID and ".txt". Returns an empty string when no file matches, so the JSON
        /// conversion then gets no text.
        /// </summary>
        public string GetTextData()
        {
            // Zip全ファイルの内、文字起こしのテキストファイルを取得
            string textPath = _downloadFile.ExtractFiles.FirstOrDefault(relateFile =>
            {
                return relateFile.Contains(AudioFileID.ToString()) && relateFile.ToLower().Contains(".txt");
            });

            if (!string.IsNullOrEmpty(textPath))
            {
                var textData = File.ReadAllText(textPath, Encoding.UTF8);
                return textData;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Turns a plain text file into an RTF transcript in the configured font, saved under
        /// GetTrascriptFilePath. The warning is shown only for audio packages, where reaching this
        /// method means the JSON transcript could not be used.
        /// </summary>
        public void CreateRTFFromTextInZip(string textPath,bool IsTextOnly)
        {
            // Reads the text as UTF-8. A null or missing path throws here, and the callers let
            // that exception reach their own handlers.
            var textData = File.ReadAllText(textPath, Encoding.UTF8);
            RichTextBox richTextBox = new RichTextBox
            {
                Text = textData
            };
            richTextBox.SelectAll();
            richTextBox.SelectionFont = GetFont();
            richTextBox.SaveFile(GetTrascriptFilePath(textPath));
            if (!IsTextOnly)
            {
                System.Windows.Forms.MessageBox.Show(Glossary.GetString(3349), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Fills a template with the text. The template is loaded, the placeholder is added on its
        /// own line at the end if it is missing, and the placeholder is replaced by the text. For
        /// example, template text "Report\n[VR_START_POSITION]" with text "hello" becomes
        /// "Report\nhello".
        /// </summary>
        public void CreateRTFFromTextInZip(string templateFile, string textPath)
        {
            string REPLACEMENT_STRING = "[VR_START_POSITION]";

            var textData = File.ReadAllText(textPath, Encoding.UTF8);

            RichTextBox richTextBox = new RichTextBox();
            // LoadFile throws if the template is not valid RTF. The text-only branch of
            // StartPlayProcessAsync catches that and falls back to the plain overload.
            richTextBox.LoadFile(templateFile);
            if (!richTextBox.Text.Contains(REPLACEMENT_STRING))
            {
                richTextBox.AppendText(Environment.NewLine);
                richTextBox.AppendText(REPLACEMENT_STRING);
                richTextBox.AppendText(Environment.NewLine);
            }
            // Setting Text replaces the whole content with plain text, so the single font applied
            // below sets the look of the saved file.
            richTextBox.Text = richTextBox.Text.Replace(REPLACEMENT_STRING, textData);
            richTextBox.SelectAll();
            richTextBox.SelectionFont = GetFont();
            // Saved under a name taken from textPath, or from _dictation when that is set.
            richTextBox.SaveFile(GetTrascriptFilePath(textPath));
        }

        /// <summary>
        /// True only when the package extracted exactly one file and some extracted path contains
        /// ".txt". For example, [a.txt] gives true, while [a.txt, a.DS2] gives false.
        /// </summary>
        public bool IsTextDataOnly()
        {
            var textPath = _downloadFile.ExtractFiles.FirstOrDefault((file) =>
            {
                return file.ToLower().Contains(".txt");
            });
            if ((_downloadFile.ExtractFiles.Count() == 1) && !string.IsNullOrEmpty(textPath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses the document to open after an author download and returns an empty string when
        /// there is none. For audio packages with an existing template, the template is copied once
        /// into the document folder and named after the sound file. For example, sound "A.DS2" with
        /// template "T.docx" gives "A.docx". An existing copy is never overwritten.
        /// </summary>
        private string CopyDocumentFile(string templateFile, string soundFile, bool isTextOnly, bool isRTF)
        {
            string executableFilePath = String.Empty;

            CfgDapGeneral cfgGeneral;
            UtilDataManager.GetInstance().OptionManager.GetCfgDapGeneral(out cfgGeneral);

            string destFolder = PathHelper.DocumentFolder;
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            // For audio packages without a template, an existing "<sound name>.txt" in the
            // document folder is returned. If none exists, the result is empty.
            if (!isTextOnly)
            {
                if (File.Exists(templateFile))
                {
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(soundFile) + Path.GetExtension(templateFile);
                    executableFilePath = Path.Combine(destFolder, fileNameWithoutExtension);
                    if (!File.Exists(executableFilePath))
                    {
                        File.Copy(templateFile, executableFilePath);
                    }
                }
                else
                {
                    String destFileName = Path.GetFileNameWithoutExtension(soundFile) + ".txt";
                    executableFilePath = Path.Combine(destFolder, destFileName);
                    if (!File.Exists(executableFilePath))
                    {
                        executableFilePath = String.Empty;
                    }
                }
            }
            else
            {
                // For text-only packages an RTF template is not opened, because the transcript
                // already uses it. Any other template path is returned as it is.
                if (isRTF)
                {
                    executableFilePath = String.Empty;
                }
                else
                {
                    executableFilePath = templateFile;
                }
            }
            return executableFilePath;
        }

        // アップロードしないクローズはダウンロード停止処理もないので、TranscribeBarクローズで、各コントロールを殺す。
        public void ClosePlayBar()
        {
            if (_playBar != null)
            {
                _playBar?.Dispose();
            }
        }

        /// <summary>
        /// Starts local transcription of the dictation. The password state is reset first, then set
        /// from GetDecryptPassWord when the file is encrypted. A successful lookup also stops the
        /// button operation from asking again.
        /// </summary>
        private void StartTranscription(DictationReference dictationReference)
        {
            DictationReference dictation = dictationReference;

            this._dictation = dictation;

            this._playButtonEventOperation.DictationPassword = string.Empty;
            this._playButtonEventOperation.DoInitialozePassword = true;

            string passWord = string.Empty;
            if (dictation.IsEncrypted)
            {
                if (GetDecryptPassWord(dictation, out passWord))
                {
                    this._playButtonEventOperation.DictationPassword = passWord;
                    this._playButtonEventOperation.DoInitialozePassword = false;
                }
            }

            CommandSpecification commandSpec = null;
            string licenseDat = String.Empty;

            // passWord is passed by reference and may be updated by the file operation. A missing
            // standalone license or protected data ends the method here without touching the bar.
            ResultCode ret = this._fileOperation.StartTranscription(dictation, ref commandSpec, ref passWord, false, false);
            if ((ResultCode.ErrorStandAloneLicenseFileNotFound == ret) || (ResultCode.GUI_ERROR_PROTECTEDDATA == ret))
            {
                return;
            }

            // In the download flow StartDownload has already created _playBar, so this branch is
            // skipped there and the existing bar is reused. A new bar is only built when none has
            // been created.
            if (_playBar == null) // 録音中に同じ音声で文字起こしを行うことは不可としているためこの条件で良い
            {
                this._playButtonEventOperation.StartTranscription = true;
                this._dictation = dictation;

                CreatePlayBar(false, dictation, null, AudioFormat.none, DisplayMode.TranscriptionMode);

                _playBar.TranscriptionDurationCounter = this._fileOperation.TranscriptionDurationCounter;
                _playBar.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlayBar_Closed);
                _playBar.DownloadCompletedTCWEditorEventHandler += DownloadCompletedTCWEditorEventHandler;
                _playBar.DownloadCompletedTEWEditorEventHandler += DownloadCompletedTEWEditorEventHandler;
                _playBar.DownloadCompletedTBEventHandler += DownloadCompletedTBEventHandler;
                _playBar.Show();
                _playBar.Activate();
            }
            Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(StartTranscription), "メソッド終了");
        }

        /// <summary>
        /// Same steps as StartTranscription, for the Editor user type. It calls EditDictation
        /// instead, does not replace _dictation and does not set the StartTranscription flag.
        /// </summary>
        public void EditDictation(DictationReference dictationReference)
        {
            DictationReference dictation = dictationReference;

            this._playButtonEventOperation.DictationPassword = string.Empty;
            this._playButtonEventOperation.DoInitialozePassword = true;

            string passWord = string.Empty;
            if (dictation.IsEncrypted)
            {
                if (GetDecryptPassWord(dictation, out passWord))
                {
                    this._playButtonEventOperation.DictationPassword = passWord;
                    this._playButtonEventOperation.DoInitialozePassword = false;
                }
            }

            CommandSpecification commandSpec = null;
            string licenseDat = String.Empty;

            // A missing standalone license or protected data stops the method before any bar work.
            ResultCode ret = this._fileOperation.EditDictation(dictation, ref commandSpec, true);
            if((ResultCode.ErrorStandAloneLicenseFileNotFound == ret) || (ResultCode.GUI_ERROR_PROTECTEDDATA == ret))
            {
                return;
            }
            if (_playBar == null)
            {
                CreatePlayBar(false, dictation, null, AudioFormat.none, DisplayMode.TranscriptionMode);

                _playBar.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlayBar_Closed);
                _playBar.DownloadCompletedTCWEditorEventHandler += DownloadCompletedTCWEditorEventHandler;
                _playBar.DownloadCompletedTEWEditorEventHandler += DownloadCompletedTEWEditorEventHandler;
                _playBar.DownloadCompletedTBEventHandler += DownloadCompletedTBEventHandler;
                _playBar.Show();
                _playBar.Activate();
            }
            Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(EditDictation), "メソッド終了");
        }

        /// <summary>
        /// Opens the bar in standalone player mode. Closing is wired through FormClosed to
        /// StandAlonePlayBar_Close, so none of the status, upload or cleanup flow runs for this
        /// bar.
        /// </summary>
        public void StartStandalonePlay(DictationReference dictationReference)
        {
            // スキンの取得も含めてパスを渡す
            CreatePlayBar(false, dictationReference, null, AudioFormat.none, DisplayMode.StandAlonePlayerMode);
            _playBar.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.StandAlonePlayBar_Close);
            _playBar.DownloadCompletedTCWEditorEventHandler += DownloadCompletedTCWEditorEventHandler;
            _playBar.DownloadCompletedTEWEditorEventHandler += DownloadCompletedTEWEditorEventHandler;
            _playBar.DownloadCompletedTBEventHandler += DownloadCompletedTBEventHandler;
            _playBar.Show();
            _playBar.Activate();
        }

        /// <summary>
        /// The bar has opened a TCW window. The window's closing is redirected to this class, and
        /// PlayBar_Closed is detached before the bar is closed, so closing the bar does not end the
        /// session. The session ends when the window closes. IsTCW then blocks new sessions.
        /// </summary>
        private void DownloadCompletedTCWEditorEventHandler(object sender, EventArgs e)
        {
            //TCWのインスタンスを取得し、TCWリソース配下の実データは保持しない
            TCWWindow = _playBar.TCWWindow;
            TCWWindow.FormClosingEventHandler += FormClosingEventHandler;
            _playBar.FormClosing -= this.PlayBar_Closed;
            _playBar.Close();
            this.IsTCW = true;
        }

        /// <summary>
        /// Same hand-over as the TCW handler, for a TEW window, setting IsTEW.
        /// </summary>
        private void DownloadCompletedTEWEditorEventHandler(object sender, EventArgs e)
        {
            //TEWのインスタンスを取得し、TEWリソース配下の実データは保持しない
            TEWWindow = _playBar.TEWWindow;
            TEWWindow.FormClosingEventHandler += FormClosingEventHandler;
            _playBar.FormClosing -= this.PlayBar_Closed;
            _playBar.Close();
            this.IsTEW = true;
        }

        /// <summary>
        /// Only clears IsTCW. The bar and any window are left as they are.
        /// </summary>
        private void DownloadCompletedTBEventHandler(object sender, EventArgs e)
        {
            this.IsTCW = false;
        }

        /// <summary>
        /// Marks the open editor window as closed by this class before running the shared
        /// end-of-session steps on the current bar. The bar was closed during the hand-over, but
        /// its object is still referenced.
        /// </summary>
        private void FormClosingEventHandler(object sender, EventArgs e)
        {
            if(this.IsTCW) 
            {
                this.TCWWindow.CloseFromOperateDictationFile = true;
            }
            else if (this.IsTEW)
            {
                this.TEWWindow.CloseFromOperateDictationFile = true;
            }
            PlayBarOrTCW_Closing(this._playBar);
        }

        /// <summary>
        /// Speaker notifications only trigger a screen refresh while a TCW window is open.
        /// </summary>
        public void SpeakerNotificationEventHandler(object sender, EventArgs e)
        {
            if (this.IsTCW == true)
            {
                this.TCWWindow.RefreshScreen();
            }
        }


        /// <summary>
        /// Playerの位置情報をOptionManagerから取得し設定する
        /// </summary>
        /// <param name="bar">playbar</param>
        private void GetPlayBarPosition(ref TranscribeBar bar)
        {
            // 表示位置
            UsrWcTranscribeBar transcribeBar = UtilDataManager.GetInstance().UserTranscribeBar;

            // 1. 表示可能領域を決めて、
            bar.StartPosition = FormStartPosition.Manual;

            // Restores the saved bar position as an offset from the top-left of the visible screen
            // area.
            Rectangle rect = new Rectangle();
            ScreenInformation.GetVisibleShowRectangle(ref rect);

            // Example: a visible area starting at X = -1920 with a saved X of 120 gives a target X
            // of -1800.
            Point posTarget = new Point(rect.Left + (int)transcribeBar.uiPositionX, rect.Top + (int)transcribeBar.uiPositionY);
 
            Size size = new Size(bar.Width, bar.Height);

            // 位置確定
            Point outPoint = new Point();
            Size outSize = new Size();
            // The target is adjusted so the bar fits the visible area. Only the adjusted point is
            // applied, and the bar keeps its own size.
            ScreenInformation.AjustVisibleShowPosition(posTarget, size, ref outPoint, ref outSize);
            bar.Location = outPoint;

        }
        /// <summary>
        /// 閉じたプレイヤーの位置情報をOptionManagerに保持する
        /// </summary>
        /// <param name="bar">playbar</param>
        private void SetPlayBarPosition(ref TranscribeBar bar)
        {
            // 表示位置
            UsrWcTranscribeBar transcribeBar = UtilDataManager.GetInstance().UserTranscribeBar;
            // Saves the bar position in the form GetPlayBarPosition reads. Example: with rect.Left
            // = -1920 and the bar at X = -1800, the stored value is 1920 + (-1800) = 120, and
            // reading it back gives -1920 + 120 = -1800 again.
            Rectangle rect = new Rectangle();

            ScreenInformation.GetVisibleShowRectangle(ref rect);
            transcribeBar.uiPositionX = (uint)(Math.Abs(rect.Left)+bar.Location.X);
            transcribeBar.uiPositionY = (uint)(Math.Abs(rect.Top)+bar.Location.Y);
            // Height is stored as well, but width is not.
            transcribeBar.uiSizeHeight = (uint)bar.Height;

            UtilDataManager.GetInstance().UserTranscribeBar = transcribeBar;
        }

        /// <summary>
        /// When EndStatusDialog_Closed closes the bar, it sets IsFromCallingChangeStatusWindow
        /// first, and this check returns early so the end-of-session flow does not run a second
        /// time.
        /// </summary>
        private void PlayBar_Closed(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            TranscribeBar playBar = (TranscribeBar)sender;
            // ステータス変更画面から閉じた場合はplaybarのイベントは無効
            if (playBar.IsFromCallingChangeStatusWindow) { return; }
            PlayBarOrTCW_Closing(playBar);
        }

        /// <summary>
        /// Shared end-of-session entry for the bar and for the editor windows. It cancels any
        /// pending download, saves the bar position, checks whether the dictation was edited, then
        /// branches by module. The transcription module shows the modal status dialog. The author
        /// path sets the editor to pending, copies the transcript, and either asks the user or ends
        /// the session directly.
        /// </summary>
        private void PlayBarOrTCW_Closing(TranscribeBar playBar)
        {
            // キャンセル処理のため
            CancelOperation();

            // ブックマーク設定によるタスクバー起動の場合
            if (!IsTEW && string.IsNullOrEmpty(playBar.Dictation.FilePath))
            {
                playBar.Dispose();
                return;
            }

            SetPlayBarPosition(ref playBar);

            if (_playButtonEventOperation != null)
            {
                _playButtonEventOperation.StartTranscription = false;
            }

            // Compares the dictation saved at session start with the bar's current one, then keeps
            // the bar's version for the later end-of-transcription call. TEW mode skips both
            // steps.
            bool isEditDictation = false;
            if (!this.IsTEW)
            {
                isEditDictation = this.IsEditDictation(this._dictation, playBar.Dictation);
                this._dictation = playBar.Dictation;
            }

            UsrWcTranscribeBar transcribeBar = UtilDataManager.GetInstance().UserTranscribeBar;

            if (UtilDataManager.GetInstance().ModuleType == ModuleType.Trans)
            {
                TranscribeEndStatus dlg = new TranscribeEndStatus();
                // The "transcribe next file" checkbox is stored in the settings as 1 or 0 and
                // restored here.
                dlg.CheckStatus = (transcribeBar.uiChangeStatusDialogTranscribeNextFile == 1) ? true : false;
                dlg.TopMost = true;
                dlg.StartPosition = FormStartPosition.CenterScreen;
                dlg.FormClosed += EndStatusDialog_Closed;

                // When a hotkey closed the bar, the dialog gets the status and next-file choice
                // the bar already holds and opens minimized.
                if (playBar.IsHotkeyFunc == true)
                {
                    dlg.IsHotkey = playBar.IsHotkeyFunc;
                    dlg.Status = playBar.StatusType;
                    dlg.CheckStatus = playBar.ExecuteNextFile;
                    dlg.WindowState = FormWindowState.Minimized;
                }
                // タスクバー終了のFootswitch処理
                else if (this.IsTCW && this.TCWWindow.IsFinishedFromFootSwitch)
                {
                    // A TCW window finished from the foot switch is treated as Finished without
                    // moving on to the next file.
                    dlg.IsHotkey = true;
                    dlg.Status = TranscribeEndStatus.StatusType.Finished;
                    dlg.CheckStatus = false;
                    dlg.WindowState = FormWindowState.Minimized;
                }

                #region GetMp3Data
                // The MP3 playback details are passed to the dialog.
                dlg.Mp3FileFormat = playBar.Mp3FileFormat;

                dlg.Mp3FilePath = playBar.Mp3FilePath;

                dlg.Mp3PlaybackPosition = playBar.Mp3PlaybackPosition;

                dlg.Mp3IndexMark = playBar.Mp3IndexMark;
                #endregion

                // Blocks until the dialog closes. Its FormClosed handler, EndStatusDialog_Closed,
                // restores the buttons and disposes the bar itself, which is why this branch
                // returns before the lines at the end of the method.
                dlg.ShowDialog();
                return;
            }
            // Author
            else
            {
                if (this.IsTCW || this.IsTEW)
                {
                    //作業中に戻るときはTCWを非表示でタスクバーに表示するように変更
                    if(this.IsTCW)
                    {
                        // The flag tells the window that Pending was called from here, and Pending
                        // leaves the window hidden on the taskbar.
                        this.TCWWindow.FinishOrPendingFromOperateDictationFile = true;
                        this.TCWWindow.Pending();
                    }
                    else
                    {
                        this.TEWWindow.FinishOrPendingFromOperateDictationFile = true;
                        this.TEWWindow.Pending();
                    }

                    //ダウンロードしたテキストファイルのフォームを閉じる前にdocumentフォルダにコピー
                    try
                    {
                        // The transcript is copied, overwriting any older copy, into the document
                        // folder before the editor is disposed. A failed copy is only logged.
                        File.Copy(GetTrascriptFilePath(textPath), GetSaveDocumenttFilePath(), true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(PlayBarOrTCW_Closing)
                            , "Authorで終了時にDocumentフォルダへファイルをコピーできませんでした。", ex);
                    }
                }

                // タスクバー終了時のダイアログ
                if (isEditDictation)
                {
                    // Shown without blocking. Disposing the editor windows and ending the session
                    // wait for AuthorEndDialog_Closed.
                    AuthorEndDialog endDialog = new AuthorEndDialog();
                    endDialog.TopMost = true;
                    endDialog.FormClosed += AuthorEndDialog_Closed;
                    endDialog.Show();
                }
                else
                {
                    // TCWまたはTEWの終了処理を直接呼び出す
                    if (this.IsTCW)
                    {
                        this.IsTCW = false;
                        DisposeTCW();
                    }
                    else if (this.IsTEW)
                    {
                        this.IsTEW = false;
                        DisposeTEW();
                    }
                    this.PlaybarEndProcess(true);
                }
            }

            // Runs on the author path only. It points the buttons back at the resident control and
            // releases the bar.
            _playButtonEventOperation.ButtonInterface = _residentButtonCotrol;
            playBar.Dispose();
        }

        /// <summary>
        /// Completes the author path after the end dialog closes. It disposes whichever editor
        /// window is open, raises PlayProcessEnd(true) and deletes the downloaded files.
        /// </summary>
        private async void AuthorEndDialog_Closed(object sender, FormClosedEventArgs e)
        {
            Console.WriteLine($"{System.Threading.Thread.CurrentThread.ManagedThreadId}: AuthorEndDialog_Closed");

            if (this.IsTCW)
            {
                this.IsTCW = false;
                DisposeTCW();
            }
            else if (this.IsTEW)
            {
                this.IsTEW = false;
                DisposeTEW();
            }

            this.PlaybarEndProcess(true);
        }


        /// <summary>
        /// Completes the transcription module's end flow. The dialog choice becomes a
        /// DictationStatus and is passed to the open editor window. The bar is closed, the checkbox
        /// setting is saved, the status is recorded locally and in the cloud, and a pending file
        /// may be uploaded. Then the windows are disposed and the session ends, followed by either
        /// a new login or the next audio file.
        /// </summary>
        private async void EndStatusDialog_Closed(object sender, FormClosedEventArgs e)
        {
            TranscribeEndStatus endStatus = (TranscribeEndStatus)sender;
            string localPath = PathHelper.DictationFolder;

            // Stays -1 unless a TCW window is set to pending, in which case it carries the
            // window's current position into EndTranscription.
            int wordIndex = -1;
            endStatus.TopMost = false;
            DictationStatus status = DictationStatus.None;
            switch (endStatus.Status)
            {
                case TranscribeEndStatus.StatusType.Finished:
                    status = DictationStatus.Completed;
                    if (this.IsTCW) 
                    {
                        this.TCWWindow.FinishOrPendingFromOperateDictationFile = true;
                        this.TCWWindow.Finished();
                    }
                    else if (this.IsTEW)
                    {
                        this.TEWWindow.FinishOrPendingFromOperateDictationFile = true;
                        this.TEWWindow.Finished();
                    }
                    break;
                case TranscribeEndStatus.StatusType.Pending:
                    status = DictationStatus.Pending;
                    if (this.IsTCW)
                    {
                        this.TCWWindow.FinishOrPendingFromOperateDictationFile = true;
                        this.TCWWindow.Pending();
                        // For a pending TCW file, the current position and the window's
                        // information comment are kept on the dictation so they are saved with the
                        // pending state.
                        wordIndex = this.TCWWindow.CurrentPosition;
                        this._dictation.Notes = this.TCWWindow.InformationComment;
                    }
                    else if (this.IsTEW)
                    {
                        this.TEWWindow.FinishOrPendingFromOperateDictationFile = true;
                        this.TEWWindow.Pending();
                    }
                    break;
                case TranscribeEndStatus.StatusType.Cancel:
                    status = DictationStatus.Canceled;
                    if (this.IsTCW)
                    {
                        // On cancel the generated transcript is deleted. The TCW branch names it
                        // from the dictation, and the TEW branch names it from textPath.
                        endStatus.Dispose();
                        this.TCWWindow.CancelFromOperateDictationFile = true;
                        this.TCWWindow.Cancel();
                        if(File.Exists(GetTrascriptFilePath()))
                        {
                            File.Delete(GetTrascriptFilePath());
                        }
                    }
                    else if (this.IsTEW)
                    {
                        endStatus.Dispose();
                        this.TEWWindow.CancelFromOperateDictationFile = true;
                        this.TEWWindow.Cancel();
                        if (File.Exists(GetTrascriptFilePath(textPath)))
                        {
                            File.Delete(GetTrascriptFilePath(textPath));
                        }
                    }
                    break;
                case TranscribeEndStatus.StatusType.None:
                    // A dialog closed without a choice leaves the session open. The close flag is
                    // cleared so the window can be closed again later, and nothing else runs.
                    if (this.IsTCW)
                    {
                        this.TCWWindow.CloseFromOperateDictationFile = false;
                    }
                    else if (this.IsTEW)
                    {
                        this.TEWWindow.CloseFromOperateDictationFile = false;
                    }
                    return;
                default:
                    break;
            }

            // When no editor window took over, the bar is still showing. The flag makes
            // PlayBar_Closed ignore this close, so the end-of-session steps do not run twice.
            if (!this.IsTCW && !this.IsTEW)
            {
                this._playButtonEventOperation.ButtonInterface = this._residentButtonCotrol;
                _playBar.IsFromCallingChangeStatusWindow = true;
                _playBar.Close();
            }

            _playBar.Dispose();

            Console.WriteLine($"{System.Threading.Thread.CurrentThread.ManagedThreadId}: EndStatusDialog_Closed");

            UsrWcTranscribeBar transcribeBar = UtilDataManager.GetInstance().UserTranscribeBar;
            // Stores the next-file checkbox so the next status dialog starts with the same choice.
            transcribeBar.uiChangeStatusDialogTranscribeNextFile = endStatus.CheckStatus ? (uint)1 : (uint)0;
            UtilDataManager.GetInstance().UserTranscribeBar = transcribeBar;

            // 待機、完了、キャンセルの場合、編集履歴情報を保存する
            if (this.IsTEW == false)
            {
                CommandSpecification commandSpec = null;
                this._fileOperation.EndTranscription(this._dictation, status, (string)this._playButtonEventOperation.DictationPassword.Clone(), ref commandSpec, wordIndex);
            }

            bool isAlreadyUpload = false;
            bool isUploadFailed = false;

            UploadResult uploadResult = UploadResult.Successful;

            // Only pending files from non-TEW sessions are uploaded before the cloud status
            // change.
            if ((this.IsTEW == false) && (status == DictationStatus.Pending))
            {
                uploadResult = await UploadUpdateFileAsync(localPath);
                
                // When the server already holds a newer version, the status change is skipped and
                // the user is sent to sign in again below.
                if (uploadResult == UploadResult.ExistsNewVersionFile)
                {
                    isAlreadyUpload = true;
                }

                isUploadFailed = uploadResult.IsError();
            }

            bool isLoginRequired = false;
            bool isErrorOccur = false;
            try
            {
                // The cloud status call maps Completed to check-in, Pending to suspend and
                // Canceled to cancel. A failure is shown as a message, and a login error is
                // remembered for the sign-in step below.
                if (isAlreadyUpload == false)
                {
                    await this.ChangeStatusToCloud(this._dictation, status);
                }
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(EndStatusDialog_Closed)
                    , "ステータスの変更に失敗しました", ex);
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(EndStatusDialog_Closed)
                    , $"対象ファイルID={this.AudioFileID}");
                int status1 = 0;
                string reason1 = null;
                var error = CloudApiErrorHelper.CheckCloudError(ex, out status1, out reason1);
                isErrorOccur = true;
                isLoginRequired = error.IsLogin();
                if (error.IsCloudError())
                {
                    String message = CloudApiErrorMessageHelper.GetCloudErrorString(true, error, status1, reason1);
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        MessageBox.Show(message, Glossary.GetString(3000),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }

            // Both flags are cleared and both windows disposed whatever was chosen, so a new
            // StartPlayProcessAsync call is no longer blocked by the guard.
            this.IsTCW = false;
            this.IsTEW = false;
            DisposeTCW();
            DisposeTEW();

            this.PlaybarEndProcess(true);

            // A newer server version or a login error ends the flow with a sign-out and sign-in
            // request. Moving on to the next file is skipped in that case.
            if ((isAlreadyUpload || isLoginRequired) && this._parentForm != null)
            {
                // RequestSignOutAndSignInはsignOut成功した時のみ SignInDialogを出してくれるので
                // 両方エラー発生時に処理を分けてそれぞれで制御する(この後の続きの処理はとりあえず控える)
                this._parentForm.RequestSignOutAndSignIn();
                return;
            }

            else if ((isUploadFailed != true) && (isErrorOccur != true) && (endStatus.CheckStatus == true))
            {
                endStatus.Dispose();

                CloudCommunication cloud = CloudCommunication.GetInstance();

                // 次の音声ファイル取得
                AudioNextResponse nextFileResponse = null;
                try
                {
                    // Asks the cloud for the file that follows the current one. A failure shows
                    // the cloud message, requests a new login if needed, and stops.
                    nextFileResponse = await cloud.ApiCallWrapperAsync<AudioNextResponse>(async () => { return await cloud.TaskApi.GetNextAudioFileAsync(this.AudioFileID); });
                }
                catch (Exception ex)
                {
                    Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(EndStatusDialog_Closed)
                        , "次の音声ファイルの取得に失敗しました", ex);

                    int statusCode = 0;
                    string reason = null;
                    var error = CloudApiErrorHelper.CheckCloudError(ex, out statusCode, out reason);
                    if (error.IsCloudError())
                    {
                        String message = CloudApiErrorMessageHelper.GetCloudErrorString(false, error, statusCode, reason);
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            MessageBox.Show(message, Glossary.GetString(3000),
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        if (error.IsLogin() && this._parentForm != null)
                        {
                            this._parentForm.RequestSignOutAndSignIn();
                        }
                    }
                    return;
                }

                // A null NextFileId means there is no further file, and the flow ends.
                if (nextFileResponse.NextFileId != null)
                {
                    // チェックアウト
                    try
                    {
                        // The next file is checked out before it is played. A failure is handled
                        // the same way as the next-file request.
                        await cloud.ApiCallWrapperAsync<ChangeStatusResponse>(async () => { return await cloud.TaskApi.CheckoutAsync(nextFileResponse.NextFileId); });
                    }
                    catch (Exception ex)
                    {
                        Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(EndStatusDialog_Closed)
                            , "次の音声ファイルのチェックアウトに失敗しました", ex);
                        Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(EndStatusDialog_Closed)
                            , $"対象ファイルID={nextFileResponse.NextFileId}");

                        int statusCode = 0;
                        string reason = null;
                        var error = CloudApiErrorHelper.CheckCloudError(ex, out statusCode, out reason);
                        if (error.IsCloudError())
                        {
                            String message = CloudApiErrorMessageHelper.GetCloudErrorString(false, error, statusCode, reason);
                            if (!string.IsNullOrWhiteSpace(message))
                            {
                                MessageBox.Show(message, Glossary.GetString(3000),
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            if (error.IsLogin() && this._parentForm != null)
                            {
                                this._parentForm.RequestSignOutAndSignIn();
                            }
                        }
                        return;
                    }

                    // 再生開始
                    this.PlayProcessStart.Invoke();
                    // The earlier StartPlayProcessAsync call returned once its bar was shown, so
                    // the lock is free and the flags were cleared above. A true result means the
                    // new download needs a new login.
                    if (await this.StartPlayProcessAsync(nextFileResponse.NextFileId.GetValueOrDefault(), CloudUserType.Author, localPath) && this._parentForm != null)
                    {
                        this._parentForm.RequestSignOutAndSignIn();
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the voice recognition operation and then the TCW window, clearing both
        /// references. The bar's own reference is also cleared, so _playBar must not be null when
        /// this runs.
        /// </summary>
        private void DisposeTCW()
        {
            if (TCWWindow != null)
            {
                if (TCWWindow.VoiceRecognitionEventOperation != null)
                {
                    TCWWindow.VoiceRecognitionEventOperation.Dispose();
                    TCWWindow.VoiceRecognitionEventOperation = null;
                }
                TCWWindow.Dispose();
                TCWWindow = null;
            }
            if (_playBar.TCWWindow != null)
            {
                _playBar.TCWWindow.Dispose();
                _playBar.TCWWindow = null;
            }
        }

        /// <summary>
        /// Same teardown as DisposeTCW for the TEW window and the bar's reference to it.
        /// </summary>
        private void DisposeTEW()
        {
            if (TEWWindow != null)
            {
                if (TEWWindow.VoiceRecognitionEventOperation != null)
                {
                    TEWWindow.VoiceRecognitionEventOperation.Dispose();
                    TEWWindow.VoiceRecognitionEventOperation = null;
                }
                TEWWindow.Dispose();
                TEWWindow = null;
            }
            if (_playBar.TEWWindow != null)
            {
                _playBar.TEWWindow.Dispose();
                _playBar.TEWWindow = null;
            }
        }

        /// <summary>
        /// Saves the standalone bar's raw screen location without the visible-area offset, only
        /// when transcribe bar settings exist. It then raises PlayProcessEnd(false) without
        /// deleting any files.
        /// </summary>
        private void StandAlonePlayBar_Close(object sender, FormClosedEventArgs e)
        {
            TranscribeBar playBar = (TranscribeBar)sender;
            UsrWcTranscribeBar transcribeBar = UtilDataManager.GetInstance().UserTranscribeBar;
            if (transcribeBar != null)
            {
                transcribeBar.uiPositionX = (uint)playBar.Location.X;
                transcribeBar.uiPositionY = (uint)playBar.Location.Y;
                transcribeBar.uiSizeHeight = (uint)playBar.Height;
            }
            this.PlayProcessEnd.Invoke(false);
        }

        /// <summary>
        /// クラウド上の音声ファイルのステータスを変更する
        /// </summary>
        /// <param name="dictation">対象のディクテーション</param>
        /// <param name="status">変更後のステータス</param>
        private async Task ChangeStatusToCloud(DictationReference dictation, DictationStatus status)
        {
            // Only Completed, Pending and Canceled cause a cloud call. Any other status does
            // nothing. The call uses AudioFileID, not the dictation argument.
            CloudCommunication cloud = CloudCommunication.GetInstance();
            if (status == DictationStatus.Completed)
            {
                await cloud.ApiCallWrapperAsync<ChangeStatusResponse>(() => { return cloud.TaskApi.CheckinAsync(AudioFileID); });
            }
            else if (status == DictationStatus.Pending)
            {
                await cloud.ApiCallWrapperAsync<ChangeStatusResponse>(() => { return cloud.TaskApi.SuspendAsync(AudioFileID); });
            }
            else if (status == DictationStatus.Canceled)
            {
                await cloud.ApiCallWrapperAsync<ChangeStatusResponse>(() => { return cloud.TaskApi.CancelAsync(AudioFileID); });
            }
        }

        /// <summary>
        /// 
        /// ファイルアップロードのタスク
        /// 
        /// </summary>
        /// <param name="destFolderPath"></param>
        /// <returns>リザルトコードを返却</returns>
        /// <exception cref="Exception"></exception>
        private async Task<UploadResult> UploadUpdateFileAsync(string destFolderPath)
        {
            // Logs and rethrows every failure. The finally block always resets IsUploading and
            // logs the end.
            try
            {
                Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(UploadUpdateFileAsync), $"アップロード開始:対象ファイル={Path.GetFileName(_downloadFile.DownaloadZipFile)}");
                this.IsUploading = true;
                string zipFilePath = Path.GetFileName(_downloadFile.DownaloadZipFile);
                // A staging folder named "Upload" is created under the target folder and passed to
                // the upload.
                string uploadTempFolder = Path.Combine(destFolderPath, "Upload");
                if (!Directory.Exists(uploadTempFolder))
                {
                    Directory.CreateDirectory(uploadTempFolder);
                }

                // Picks the files to send. Example: for zip "ABC.DS2.zip" with audio ID 123, this
                // selects the file named "ABC.DS2", any .xml path containing "abc.ds2", and any
                // .json or .txt path containing "123". Matching ignores case except for the ID.
                var relatedFiles = _downloadFile.ExtractFiles.Where(file =>
                    { 
                        // zipファイルと同名のファイル
                        if (Path.GetFileName(file).ToLower() == Path.GetFileNameWithoutExtension(_downloadFile.DownaloadZipFile).ToLower())
                        {
                            return true;
                        }
                        // zipファイルに関連するXML
                        if (file.ToLower().Contains(Path.GetFileNameWithoutExtension(_downloadFile.DownaloadZipFile).ToLower()) && file.ToLower().Contains(".xml"))
                        {
                            return true; 
                        }
                       
                        if (file.Contains(AudioFileID.ToString()) && file.ToLower().Contains(".json"))
                        {
                            return true;
                        }

                        if (file.Contains(AudioFileID.ToString()) && file.ToLower().Contains(".txt"))
                        {
                            return true;
                        }

                        return false;
                    }).ToList();

                FileUpload upload = new FileUpload();
                UploadResult result = await upload.StartAsync(_dictation, uploadTempFolder, zipFilePath, relatedFiles);
                // エラーダイアログ表示
                if (result.IsError())
                {
                    // An upload error shows the cloud error text followed by a second glossary
                    // message, but only when the error text is not empty.
                    String message = CloudApiErrorMessageHelper.GetCloudErrorString(true, result, upload.StatusCode, upload.ErrorCode);
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        MessageBox.Show(message, Glossary.GetString(3000),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);

                        MessageBox.Show(Glossary.GetString(3071), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                // Returned whether it succeeded or not, so the caller can tell an error from a
                // newer server version.
                return result;
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(UploadUpdateFileAsync), $"ファイルのアップロードができませんでした", ex);
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(UploadUpdateFileAsync), $"対象ファイル={Path.GetFileName(_downloadFile.DownaloadZipFile)}");
                throw;
            }
            finally 
            {
                this.IsUploading = false;
                Logger.Output(Logger.LogType.Info, nameof(OperateDictationFile), nameof(UploadUpdateFileAsync), $"アップロード終了:対象ファイル={Path.GetFileName(_downloadFile.DownaloadZipFile)}");
            }
        }

        /// <summary>
        /// ダウンロードまたは展開したファイルを削除する処理
        /// </summary>
        private void DeleteProcessedFiles()
        {
            // Nothing to delete before the first download, or after a download that returned null.
            if (_downloadFile == null)
            {
                return;
            }

            // Zipファイル
            DeleteFile(_downloadFile.DownaloadZipFile);

            // Zipに含まれるファイル
            foreach (string extractedFile in _downloadFile.ExtractFiles)
            {
                DeleteFile(extractedFile);
            }

            // Uploadフォルダ内のZipファイル
            string UploadFolderPath = Path.Combine(Path.GetDirectoryName(_downloadFile.DownaloadZipFile), "Upload");
            string uploadFolderFileName = Path.GetFileName(_downloadFile.DownaloadZipFile);
            string uploadFolderFilePath = Path.Combine(UploadFolderPath, uploadFolderFileName);
            DeleteFile(uploadFolderFilePath);
        }

        private void DeleteFile(string path)
        {
            // Missing files are skipped. A failed delete is logged as a warning and not rethrown,
            // so the rest of the cleanup still runs.
            try
            {
                if (File.Exists(path))
                {
                    FileOperator.DeleteFile(path);
                }
            }
            catch (Exception)
            {
                Logger.Output(Logger.LogType.Warn, nameof(OperateDictationFile), "DelteFIle", "File deletion failed.");
            }
        }

        private void CreatePlayBar(bool blnEnabledRecording, DictationReference objDictation, string fileName, AudioFormat audioFormat, DisplayMode mode)
        {
            // Each call builds a new bar and places it at the saved position.
            _playBar = new TranscribeBar(UtilDataManager.GetInstance().ModuleType, mode);
            GetPlayBarPosition(ref _playBar);

            if (_playButtonEventOperation != null)
            {
                // Each new bar adds its own hotkey refresh handler to the shared button operation.
                _playButtonEventOperation.HotkeyRefresh += _playBar.ShortcutRefreshEvent;
            }

            _playBar.PlayButtonEventOperation = _playButtonEventOperation;
            _playBar.EnabledRecording = blnEnabledRecording;

            // Recording file name and format are only set when given. All callers in this class
            // pass null and none.
            if (fileName != null)
            {
                _playBar.RecordingFileName = fileName;
            }

            if (audioFormat != AudioFormat.none)
            {
                _playBar.RecordingAudioFormat = audioFormat;
            }

            _playBar.Dictation = objDictation;
        }

        /// <summary>
        /// 暗号化されたディクテーションの復号パスワードを取得する
        /// </summary>
        /// <param name="dictation">対象のディクテーション</param>
        /// <param name="passWord">取得したパスワード</param>
        /// <returns>true：適切なパスワードが取得できた場合　false：適切なパスワードが取得できなかった場合</returns>
        private bool GetDecryptPassWord(DictationReference dictation, out string passWord)
        {
            // Tries three password sources in order and checks each with DecryptTest. The first is
            // the dictation's stored password, then the saved password for its author, then the
            // user. Any password that works and did not come from the dictation is written back to
            // the management file.
            passWord = "";
            string dictationPW = dictation.EncryptionPassword;
            if (!string.IsNullOrEmpty(dictationPW))
            {
                DssHeaderResult ret = DssCryptMulti.DecryptTest(dictation.FilePath, dictationPW, false);
                if (DssHeaderResult.Success == ret)
                {
                    passWord = dictationPW;
                    return true;
                }
            }

            string userPW = GetUserPassword(dictation);
            if (!string.IsNullOrEmpty(userPW))
            {
                DssHeaderResult ret = DssCryptMulti.DecryptTest(dictation.FilePath, userPW, false);
                if (DssHeaderResult.Success == ret)
                {
                    passWord = userPW;
                    dictation.EncryptionPassword = passWord;
                    UpdateManageFile(dictation);
                    return true;
                }
            }

            using (DecryptDialog decryptDialog = new DecryptDialog())
            {
                decryptDialog.FileName = dictation.FileName;

                // The dialog reopens with an empty field after each wrong password. Only canceling
                // the dialog returns false.
                while (true)
                {
                    if (DialogResult.OK == decryptDialog.ShowDialog())
                    {
                        DssHeaderResult ret = DssCryptMulti.DecryptTest(dictation.FilePath, decryptDialog.inputPassword, false);
                        if (DssHeaderResult.Success == ret)
                        {
                            passWord = decryptDialog.inputPassword;
                            dictation.EncryptionPassword = passWord;
                            UpdateManageFile(dictation);
                            // A password the user typed is also saved for the author, so later
                            // files from the same author are opened without asking.
                            UpdateUserPassword(dictation);
                            return true;
                        }
                        else
                        {
                            decryptDialog.TextCrear();
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the saved password for the dictation's author ID.
        /// </summary>
        private string GetUserPassword(DictationReference dictation)
        {
            string authorId =  dictation.AuthorID;

            return UserPasswordManager.GetInstance().GetPassword(authorId);
        }

        private void UpdateUserPassword(DictationReference dictation)
        {
            string authorId = dictation.AuthorID;
            string userPW = dictation.EncryptionPassword;

            UserPasswordManager.GetInstance().UpdatePassword(authorId, userPW);
        }

        /// <summary>
        /// 指定されたファイルが編集されているか比較する
        /// </summary>
        /// <param name="before">編集前のファイル</param>
        /// <param name="now">編集後のファイル</param>
        /// <returns>編集されている場合はtrue、編集されていない場合はfalse</returns>
        private bool IsEditDictation(DictationReference before, DictationReference now)
        {
            // A locked original never counts as edited. Otherwise priority, notes or the number of
            // index marks must differ. Example: 2 marks before and 3 after gives true, while
            // moving one mark keeps the count and gives false.
            if (before.IsLocked == true)
            {
                return false;
            }
            if (before.PriorityStatus != now.PriorityStatus)
            {
                return true;
            }
            if (before.Notes != now.Notes)
            {
                return true;
            }
            int before_, now_;
            before_ = GetIndexMark(before);
            now_ = GetIndexMark(now);
            if (before_ != now_)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null index mark list counts as 0 marks.
        /// </summary>
        private int GetIndexMark(DictationReference dict)
        {
            int ret = 0;
            if (dict.IndexMark != null)
            {
                ret = dict.IndexMark.Count;
            }

            return ret;
        }

        /// <summary>
        /// Called from download progress, from the JSON conversion and from a worker thread after
        /// the transcript is built. All of these calls move the same bar's progress display.
        /// </summary>
        public void FileDownloadUpdate(int parcent)
        {
            _playBar.UpdateProgress(parcent);
        }

        // 文字起こし開始
        public void FileDownloadComplete(CloudUserType type,string trascriptFilePath, bool hasJson,bool IsTextOnly)
        {
            if (!IsTextOnly)
            {
                if (type == CloudUserType.Editor)
                {
                    EditDictation(this._dictation);
                }
                else
                {
                    StartTranscription(this._dictation);
                }
                _playBar.IsDownloadingMode = false;
                _playBar.DownloadCompleted(_dictation, trascriptFilePath, hasJson);
            }
            else
            {
                _playBar.IsDownloadingMode = false;
                _playBar.DownloadCompleted(trascriptFilePath);
            }
        }

        /// <summary>
        /// The extension must be exactly ".rtf", so "T.RTF" returns false and the default template
        /// is used instead.
        /// </summary>
        private bool IsRTFTemplateFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            String extension = Path.GetExtension(filePath);

            return (extension == ".rtf");
        }

        /// <summary>
        /// Builds the RTF transcript from recognition JSON. The word entries are sorted by offset
        /// and placed into the template with the verbal comments and text. Returns false, logged as
        /// a warning, on any failure, so the caller can fall back to the plain text.
        /// </summary>
        private bool CreateTranscriptFileFromJson(string jsonFileName, string templateFile, List<DssVerbalComment> listVerbalComments, string textData)
        {
            try
            {
                string jsonData;
                using (StreamReader sr = new StreamReader(jsonFileName, System.Text.Encoding.UTF8))
                {
                    jsonData = sr.ReadToEnd();
                }

                // The file holds the word objects without an enclosing array. Example: the
                // contents {…},{…} become {"Words":[{…},{…}]} before deserializing into JsonInfo.
                jsonData = "{\"Words\":[" + jsonData + "]}";
                var json = System.Text.Json.JsonSerializer.Deserialize<JsonInfo>(jsonData);
                // The conversion reports progress to the bar while it runs. The handler is removed
                // only after CreatePlaybackData returns. If an exception is thrown, it is not
                // removed.
                json.ProgressUpdate += FileDownloadUpdate;
                List<JsonWords> list = json.Words.OrderBy(elm => elm.Offset).ToList();//順番確実にする
                json.Words = list;
                if (!IsRTFTemplateFile(templateFile))
                {
                    templateFile = GetDefaultTemplateFilePath();
                }
                string errorMessage;
                // The output name comes from the dictation path, which is always set on this path
                // because it is only taken for audio packages.
                var result = json.CreatePlaybackData(templateFile, GetTrascriptFilePath(), System.Text.Encoding.ASCII, listVerbalComments, textData,out errorMessage);
                json.ProgressUpdate -= FileDownloadUpdate;
                if (!result)
                {
                    Logger.Output(Logger.LogType.Warn, nameof(OperateDictationFile), nameof(CreateTranscriptFileFromJson)
                        , "CreatePlaybackData failed : " + errorMessage);
                    return false;
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Warn, nameof(OperateDictationFile), nameof(CreateTranscriptFileFromJson)
                        , string.Empty, ex);
                return false;
            }
        }

        /// <summary>
        /// Transcripts go into a Recognition folder under the user's documents folder, created if
        /// missing. The name comes from the dictation's file path when it is set, and the argument
        /// is ignored then. For example, "…\A.DS2" gives "A.rtf".
        /// </summary>
        private string GetTrascriptFilePath(string textFilePath = null)
        {
            string localFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"DORVETRO Desktop App\Recognition");
            if (!Directory.Exists(localFolder))
            {
                Directory.CreateDirectory(localFolder);
            }

            if((_dictation != null) && (_dictation.FilePath != null))
            {
                return localFolder + "\\" + Path.GetFileNameWithoutExtension(_dictation.FilePath) + ".rtf";
            }
            else
            {
                return localFolder + "\\" + Path.GetFileNameWithoutExtension(textFilePath) + ".rtf";
            }
        }

        /// <summary>
        /// Same naming rule as GetTrascriptFilePath in the Document folder. The fallback is the
        /// textPath field, not an argument.
        /// </summary>
        private string GetSaveDocumenttFilePath()
        {
            string localFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"DORVETRO Desktop App\Document");
            if (!Directory.Exists(localFolder))
            {
                Directory.CreateDirectory(localFolder);
            }

            if ((_dictation != null) && (_dictation.FilePath != null))
            {
                return localFolder + "\\" + Path.GetFileNameWithoutExtension(_dictation.FilePath) + ".rtf";
            }
            else
            {
                return localFolder + "\\" + Path.GetFileNameWithoutExtension(textPath) + ".rtf";
            }
        }

        /// <summary>
        /// デフォルトテンプレートの作成
        /// 
        /// デフォルトテンプレートRTFを作り直す。
        /// </summary>
        /// <returns>デフォルトテンプレートRTFのパス</returns>
        private string GetDefaultTemplateFilePath()
        {
            // The default template is deleted and written again on every call, so it always holds
            // just the placeholder in the current font setting.
            string directoryPath = PathHelper.LocalAppFolder + "Recognition";
            string rtfFilePath = directoryPath + "\\DefaultTemplate.rtf";
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            if (File.Exists(rtfFilePath))
            {
                File.Delete(rtfFilePath);
            }
            RichTextBox richTextBox = new RichTextBox
            {
                Text = "[VR_START_POSITION]"
            };
            richTextBox.SelectAll();
            richTextBox.SelectionFont = GetFont();
            richTextBox.SaveFile(rtfFilePath);

            return rtfFilePath;
        }

        /// <summary>
        /// Returns Arial at 11 points unless the text-correction settings exist and have their font
        /// enabled. An unreadable size falls back to 11, and a font name that is not installed
        /// falls back to Arial. Example: size "14" with a font that is not installed gives Arial
        /// 14.
        /// </summary>
        private Font GetFont()
        {
            // デフォルトのフォントサイズ
            float fontSize = 11;
            // デフォルトフォント
            string fontType = "Arial";

            OptionManagement.IOptionManager optionManager = UtilDataManager.GetInstance().AppropriateOptionManager;

            if (optionManager == null)
            {
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(GetFont)
                    , "OptionManagerが取得できない");
                return new Font(fontType, fontSize);
            }

            OptionManagement.CfgWfVRTextCorrection cfgWfVRTextCorrection = null;
            optionManager.GetCfgWfVRTextCorrection(ref cfgWfVRTextCorrection);

            if (cfgWfVRTextCorrection == null)
            {
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(GetFont)
                    , "cfgWfVRTextCorrectionが取得できない");
                return new Font(fontType, fontSize);
            }

            if (cfgWfVRTextCorrection.uiFontEnable != 1)
            {
                return new Font(fontType, fontSize);
            }

            if (!float.TryParse(cfgWfVRTextCorrection.uiFontSize, out fontSize))
            {
                Logger.Output(Logger.LogType.Error, nameof(OperateDictationFile), nameof(GetFont)
                        , "fontSizeがfloatに変換できない " + cfgWfVRTextCorrection.uiFontSize);
                fontSize = 11;
            }
            if (IsInstalledFontName(cfgWfVRTextCorrection.uiFontType))
            {
                return new Font(cfgWfVRTextCorrection.uiFontType, fontSize);
            }
            else
            {
                return new Font(fontType, fontSize);
            }
        }

        /// <summary>
        /// Compares the name with the installed font family names, exactly and with case, so a name
        /// in different case is treated as not installed.
        /// </summary>
        private bool IsInstalledFontName(string fontType)
        {
            System.Drawing.Text.InstalledFontCollection installedFontCollection = new System.Drawing.Text.InstalledFontCollection();
            // フォント ファミリの配列を取得します。
            FontFamily[] fontFamilies = installedFontCollection.Families;
            // 同名のフォントがないか確認
            List<String> fontList = new List<String>();
            foreach (FontFamily ff in fontFamilies)
            {
                fontList.Add(ff.Name);
            }
            return fontList.Contains(fontType);
        }

        #region キャンセル処理

        /// <summary>
        /// Does nothing when no download has created a token yet.
        /// </summary>
        private void CancelOperation()
        {
            _cancellationTokenSource?.Cancel();
        }
        /// <summary>
        /// Disposes any earlier token source before creating the new one, so only the current
        /// download can be canceled.
        /// </summary>
        private CancellationTokenSource InitializeCancelToken()
        {
            DisposeCancelToken();
            _cancellationTokenSource = new CancellationTokenSource();

            return _cancellationTokenSource;
        }
        private void DisposeCancelToken()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }

        #endregion

        #region 終了処理 関連メソッド
        /// <summary>
        /// プレイバー終了時処理
        /// </summary>
        /// 
        private void PlaybarEndProcess(bool isPageUpdate = true)
        {
            // 各ページの全データを更新する
            this.PlayProcessEnd.Invoke(isPageUpdate);
            // ディレクトリに保存されたファイルを削除する
            this.DeleteProcessedFiles();
        }
        /// <summary>
        /// エラー発生時の終了処理
        /// </summary>
        private void HandlePlayBarError()
        {
            // Ends the session without a page refresh and deletes the downloaded files before the
            // bar is disposed.
            this.PlaybarEndProcess(false);
            this.ClosePlayBar();
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Runs only once. Releases the button operation, the bar and the token source. Any open
        /// TCW or TEW window is not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // 管理対象状態を破棄します (マネージド オブジェクト)
                    _playButtonEventOperation?.Dispose();

                    _playButtonEventOperation = null;

                    _playBar?.Dispose();

                    _playBar = null;

                    DisposeCancelToken();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Standard dispose entry. The cleanup itself is in Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
