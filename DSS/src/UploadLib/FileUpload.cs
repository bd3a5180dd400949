/*
 * Uploads a list of files or DPM items through a new UploadManager per call, feeds the manager's
 * progress events into a progress dialog, and opens the job-data edit dialog when the manager
 * raises its edit event. Start clears the cancel flag and awaits one ExecuteUpload variant, chosen
 * by IsEditJobData or by the item type. FinalizeUpload then runs the end callback, which also
 * stops the dialog, and on Success only hands ParentForm to the finished callback. The dialog
 * field is guarded by ProgressLockObject, and dialog work is marshalled through ParentForm.Invoke,
 * so ParentForm must be set before Start.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using DSS.CommonGUILib;
using DSS.FileOperationLib;
using DSS.FileOperationLib.CommandProc;
using DSS.GUIResourceLib;
using DSS.DeviceOperation;
using DSS.DictationLib;
using DssAppCore.Upload;

namespace DSS.UploadLib
{
    public class FileUpload
    {
        /// <summary>
        /// Signature for handlers added through ActivateEventNotify.
        /// </summary>
        public delegate void UploadingEventHandler(
            object sender, UploadingEventArgs e);

        #region プロパティ
        /// <summary>
        /// Copied from the dialog's own flag whenever it closes. While true, ProgressEvent drops
        /// every report; Start resets it to false.
        /// </summary>
        public bool ProgressCancel { get; private set; }

        /// <summary>
        /// True while a dialog exists. It reads the field under the lock, so it never sees a
        /// half-assigned field.
        /// </summary>
        public bool IsExistProgress
        {
            get
            {
                lock (ProgressLockObject)
                {
                    if (progressDialog == null)
                    {
                        return false;
                    }

                    return true;
                }
            }
        }

        /// <summary>
        /// Target of every Invoke in this class and the argument given to the finished callback. It
        /// is dereferenced without a null check.
        /// </summary>
        public Form ParentForm { get; set; }
        /// <summary>
        /// Forwarded to the manager as IsDeleteOriginal by the list-based upload paths; the mail
        /// path ignores it and always deletes.
        /// </summary>
        public bool IsDelete { get; set; } = false;
        public IBackupFolderHelper BackupHelper { get; set; } = null;
        public Device Device { get; set; } = null;
        /// <summary>
        /// Overwritten from the manager after each upload that gets past target selection, so it
        /// holds the value from the last such run.
        /// </summary>
        public bool IsWarnNonUploadFiles { get; private set; } = false;
        /// <summary>
        /// For string lists, picks ExecuteUploadWithEditJobData over ExecuteUpload. For DPM items
        /// it is passed to the manager instead.
        /// </summary>
        public bool IsEditJobData { get; set; } = false;
        /// <summary>
        /// This and the two lists below go unchanged into each edit dialog opened by
        /// EditJobRequest.
        /// </summary>
        public OptionManagement.CfgWfAuthorID WfAuthorID { get; set; } = null;
        public List<OptionManagement.CfgWfWorktypeID> WfWorktypeIDs { get; set; } = null;
        public List<string> AuthorIDList { get; set; } = null;

        #endregion

        #region イベント
        /// <summary>
        /// Subscribed to through ActivateEventNotify.
        /// </summary>
        private event UploadingEventHandler UploadingNotifyEvent;
        #endregion

        #region フィールド
        /// <summary>
        /// Serialises access to progressDialog between the progress handlers, the edit handler and
        /// ProgressStop.
        /// </summary>
        private object ProgressLockObject = new object();
        private ProgressDialog progressDialog;
        private Action addDeviceCallback;
        /// <summary>
        /// Filled by AddStartUploadCallback and run by ExecuteStartDownloadCallback.
        /// </summary>
        private Action startDownloadCallback;
        /// <summary>
        /// Filled by AddEndUploadCallback; FinalizeUpload runs it first, through
        /// ExecuteEndDownloadCallback.
        /// </summary>
        private Action EndUploadCallback;
        /// <summary>
        /// Filled by AddInformUploadFinishedCallback; it receives ParentForm after a successful
        /// upload.
        /// </summary>
        private Action<Form> InformUploadFinishedCallback;
        
        #endregion

        #region コンストラクタ
        public FileUpload()
        {
        }
        #endregion

        #region メソッド
        /// <summary>
        /// The first progress report creates the dialog and every later one only updates it. Once
        /// ProgressStop clears the field, the next report opens a new dialog; after a cancel no
        /// dialog opens until the next Start.
        /// </summary>
        private void ProgressEvent(object sender, UploadProgressEventArgs e)
        {
            if (ProgressCancel)
            {
                return;
            }
            if (!IsExistProgress)
            {
                ProgressStart(e);
            }
            else
            {
                ProgressUpdate(e);
            }
        }

        /// <summary>
        /// Creates the dialog under the lock and hooks FormClosing, so a user cancel reaches
        /// ProgressCancel. It then does all control setup inside Invoke while still holding the
        /// lock.
        /// </summary>
        private void ProgressStart(UploadProgressEventArgs e)
        {
            string title;

            lock (ProgressLockObject)
            {
                this.progressDialog = new ProgressDialog();
                this.progressDialog.FormClosing += this.ProgressDialogClosing;
                // Read before the Invoke. A null result leaves the dialog's default caption.
                title = Glossary.GetStringTrimAccesskey(3004);

                ParentForm.Invoke(new Action(() =>
                {

                    if (title != null)
                    {
                        this.progressDialog.Text = title;
                    }

                    var strAnimation = "Animation_FileCopy";
                    if (strAnimation != null)
                    {
                        this.progressDialog.Animation = Accessor.GetImage(strAnimation);
                    }

                    // 3054 is used for the CopyToUploadCache phase and 3053 for every other phase;
                    // ProgressUpdate makes the same choice.
                    string message = Glossary.GetStringTrimAccesskey(3053);

                    if (e.Phase == UploadPhase.CopyToUploadCache)
                    {
                        message = Glossary.GetStringTrimAccesskey(3054);
                    }

                    // The file name goes to the From label and the message to the To label, as in
                    // ProgressUpdate.
                    this.SetProgress(e.FileName, message, e.RemainSize);
                    // Set here because SetProgress does not touch the progress bar.
                    this.progressDialog.ProgressBarProperty = e.Progress;
                    // The dialog is owned by ParentForm, centred, topmost and shown modeless, so
                    // the upload carries on. Refresh paints it at once.
                    this.progressDialog.Owner = ParentForm;
                   
                    this.progressDialog.StartPosition = FormStartPosition.CenterScreen;
                    this.progressDialog.TopMost = true;
                    this.progressDialog.Show();
                    this.progressDialog.Refresh();

                }));
            }
        }

        /// <summary>
        /// Takes the lock on the UI thread and rechecks the field. A cancel or ProgressStop can
        /// clear it between ProgressEvent's check and this point.
        /// </summary>
        private void ProgressUpdate(UploadProgressEventArgs e)
        {

            ParentForm.Invoke(new Action(() =>
            {
                lock (ProgressLockObject)
                {
                    if (this.progressDialog == null)
                    {
                        return;
                    }
                    string message = Glossary.GetStringTrimAccesskey(3053);

                    if (e.Phase == UploadPhase.CopyToUploadCache)
                    {
                        message = Glossary.GetStringTrimAccesskey(3054);
                    }
                    this.progressDialog.ToLabelProperty = message;
                    this.progressDialog.FromLabelproperty = e.FileName;
                    // Unlike SetProgress, which blanks this label, this shows the remaining size
                    // as a plain number.
                    this.progressDialog.RemainingLabelProperty =
                        e.RemainSize.ToString();
                    this.progressDialog.ProgressBarProperty = e.Progress;
                }

            }));
        }

        /// <summary>
        /// async void, so the caller cannot await the upload or catch its exceptions. The outcome
        /// is handled only in FinalizeUpload.
        /// </summary>
        public async void Start(List<string> uploadFile)
        {
            // Without this reset, a cancel from an earlier run would stop this run's dialog from
            // ever opening.
            ProgressCancel = false;
            System.Console.WriteLine(string.Format("{0}: Upload Start", System.Threading.Thread.CurrentThread.ManagedThreadId));
            await this.UploadFiles(uploadFile);
        }

        /// <summary>
        /// DPM items always take the edit-job path. IsEditJobData is handed to the manager instead
        /// of choosing a path.
        /// </summary>
        public async void Start(List<DPMUploadAudioItem> uploadFiles)
        {
            ProgressCancel = false;
            System.Console.WriteLine(string.Format("{0}: Upload Start", System.Threading.Thread.CurrentThread.ManagedThreadId));
            await this.UploadFiles(uploadFiles);
        }

        private async Task UploadFiles(List<string> uploadFile)
        {
			// The Error default is overwritten in both branches.
			UploadResult result = UploadResult.Error;

			if (IsEditJobData)
			{
				result = await this.ExecuteUploadWithEditJobData(uploadFile, IsDelete);
			}
			else
			{
				result = await this.ExecuteUpload(uploadFile, IsDelete);
			}

            this.FinalizeUpload(result);
        }

        private async Task UploadFiles(List<DPMUploadAudioItem> uploadFile)
        {
            UploadResult result = UploadResult.Error;
            result = await this.ExecuteUploadWithEditJobDataDPM(uploadFile, IsDelete);
            this.FinalizeUpload(result);
        }

        /// <summary>
        /// Awaits nothing, so it runs synchronously on the caller's thread. A new manager per call
        /// keeps event subscriptions from piling up across runs.
        /// </summary>
        private async Task<UploadResult> ExecuteUpload(List<string> uploadFile, bool isDelete)
        {
            UploadResult result = UploadResult.Success;

            UploadManager manager = new UploadManager()
            {
                BackupHelper = BackupHelper,
                Device = Device,
            };

            result = manager.SetUploadTargetFiles(uploadFile);
            // Returns before the progress handler is hooked, so no dialog opens. FinalizeUpload
            // then skips the finished callback.
            if (UploadResult.NoTargetFiles == result)
            {
                return result;
            }

            manager.IsDeleteOriginal = isDelete;
            manager.UploadProgressEvent += this.ProgressEvent;
            
            // Progress events from the manager arrive during this call.
            result = manager.ExecuteUpload();
            this.IsWarnNonUploadFiles = manager.IsWarnNonUploadFiles;

            return result;
        }

        /// <summary>
        /// Synchronous single-file upload. It always deletes the original, hooks neither progress
        /// nor editing, and does not call FinalizeUpload or any callback.
        /// </summary>
        public UploadResult ExecuteUploadForMail(string uploadFile)
        {
            UploadResult result = UploadResult.Success;

            UploadManager manager = new UploadManager()
            {
                BackupHelper = BackupHelper,
                Device = Device,
            };

            List<string> uploadFileList = new List<string>
            {
                uploadFile
            };

            result = manager.SetUploadTargetFiles(uploadFileList);
            if (UploadResult.NoTargetFiles == result)
            {
                return result;
            }

            manager.IsDeleteOriginal = true;

            result = manager.ExecuteUploadMail();
            this.IsWarnNonUploadFiles = manager.IsWarnNonUploadFiles;

            return result;
        }

        private async Task<UploadResult> ExecuteUploadWithEditJobData(List<string> uploadFile,
            bool isDelete)
        {
            UploadResult result = UploadResult.Success;

            UploadManager manager = new UploadManager()
            {
                BackupHelper = BackupHelper,
                Device = Device,
            };

            result = manager.SetUploadTargetFiles(uploadFile);

            if (UploadResult.NoTargetFiles == result)
            {
                return result;
            }

            manager.IsDeleteOriginal = isDelete;
            manager.UploadProgressEvent += this.ProgressEvent;
            // Lets the manager raise EditJobEvent and have EditJobRequest edit each work item
            // before upload.
            manager.EditJobEvent += this.EditJobRequest;

            result = manager.ExecuteUploadWithEditJobData();
            this.IsWarnNonUploadFiles = manager.IsWarnNonUploadFiles;

            return result;
        }

        
		private async Task<UploadResult> ExecuteUploadWithEditJobDataDPM(List<DPMUploadAudioItem> items, bool isDelete)
		{
			UploadResult result = UploadResult.Success;
			UploadManager manager = new UploadManager()
			{
				BackupHelper = BackupHelper,
                Device = Device,
            };


			// Uses the DPM-specific target selection; otherwise this mirrors
			// ExecuteUploadWithEditJobData.
			result = manager.SetUploadTargetFilesDPM(items);

			if (UploadResult.NoTargetFiles == result)
			{
				return result;
			}
            manager.IsDeleteOriginal = isDelete;
            manager.IsEditJobData = IsEditJobData;
            manager.UploadProgressEvent += this.ProgressEvent;
			manager.EditJobEvent += this.EditJobRequest;

			result = manager.ExecuteUploadWithEditJobDataDPM();
            this.IsWarnNonUploadFiles = manager.IsWarnNonUploadFiles;

            return result;
		}

		/// <summary>
		/// Runs on every close of the dialog, including the one ProgressStop starts. It mirrors the
		/// dialog's cancel flag into ProgressCancel.
		/// </summary>
		private void ProgressDialogClosing(object sender,
            FormClosingEventArgs e)
        {
            ProgressDialog dialog = sender as ProgressDialog;
            if (dialog == null)
            {
                return;
            }

            ProgressCancel = dialog.ProgressCancel;
            // Only a user cancel disposes and clears the dialog here. A close from ProgressStop
            // has its flag cleared first, so it skips this block.
            if (dialog.ProgressCancel)
            {
                // Queued with BeginInvoke so that Dispose runs after this closing handler returns,
                // not inside it.
                ParentForm.BeginInvoke(new Action(dialog.Dispose));
                // With the field cleared, later progress reports are ignored because
                // ProgressCancel is set. Edit requests return with Result still Cancel.
                progressDialog = null;
            }
        }
        /// <summary>
        /// Runs on the UI thread under the lock. It acts only if a dialog exists and its window was
        /// created.
        /// </summary>
        public void ProgressStop()
        {
            ParentForm.Invoke(new Action(() =>
            {
                lock (ProgressLockObject)
                {
                    if (progressDialog != null && progressDialog.Created)
                    {
                        // Clearing the flag before Close makes ProgressDialogClosing record no
                        // cancel and queue no second Dispose.
                        progressDialog.ProgressCancel = false;
                        // Blocks the UI thread for 500 ms before the dialog closes.
                        System.Threading.Thread.Sleep(500);
                        progressDialog.Close();
                        this.progressDialog.Dispose();
                        this.progressDialog = null;
                    }
                }
            }));
        }
        /// <summary>
        /// Only called from ProgressStart's Invoke. It puts the file name in the From label and the
        /// message in the To label, and blanks the remaining label.
        /// </summary>
        private void SetProgress(string from, string to, long remaining)
        {
            if (this.progressDialog == null)
            {
                return;
            }

            this.progressDialog.FromLabelproperty = from;
            this.progressDialog.ToLabelProperty = to;
            this.progressDialog.RemainingLabelProperty = "";
        }

        /// <summary>
        /// Order matters here. The end callback, which also stops the dialog, runs first; then a
        /// 500 ms pause; then the finished callback, on Success only.
        /// </summary>
        private void FinalizeUpload(UploadResult result)
        {
            this.ExecuteEndDownloadCallback();
            EndNotifyIconAnimation();
            System.Threading.Thread.Sleep(500);
            if (result == UploadResult.NoTargetFiles)
            {
                return;
            }
            // Every result other than Success, errors and cancels included, gets only the end
            // callback.
            if(result == UploadResult.Success)
            {
               this.ExecuteInformUploadFinishedCallback();
            }
        }

        /// <summary>
        /// Subscribes the handler's Invoke method, so adding the same handler twice subscribes it
        /// twice.
        /// </summary>
        public void ActivateEventNotify(UploadingEventHandler uploadingEventHandler)
        {
            UploadingNotifyEvent += uploadingEventHandler.Invoke;
        }

        /// <summary>
        /// Each Add method combines into a multicast delegate, so every added action runs in the
        /// order it was added.
        /// </summary>
        public void AddDeviceCallback(Action action)
        {
            this.addDeviceCallback += action;
        }

        public void AddStartUploadCallback(Action action)
        {
            this.startDownloadCallback += action;
        }
        public void AddEndUploadCallback(Action action)
        {
            this.EndUploadCallback += action;
        }

        public void AddInformUploadFinishedCallback(Action<Form> action)
        {
            this.InformUploadFinishedCallback += action;
        }

        public void EndNotifyIconAnimation()
        {
        }


        private void ExecuteStartDownloadCallback()
        {
            if (this.startDownloadCallback == null)
            {
                return;
            }

            this.startDownloadCallback();
        }

        /// <summary>
        /// ProgressStop is reached only through this method. If no end callback is registered, the
        /// progress dialog is left open.
        /// </summary>
        private void ExecuteEndDownloadCallback()
        {
            if (this.EndUploadCallback == null)
            {
                return;
            }

            this.ProgressStop();
            this.EndUploadCallback();
        }

        private void ExecuteInformUploadFinishedCallback()
        {
            if (this.InformUploadFinishedCallback == null)
            {
                return;
            }

            this.InformUploadFinishedCallback(this.ParentForm);
        }

        /// <summary>
        /// Runs on the UI thread under the dialog lock while the manager waits. It shows the edit
        /// dialog over the progress dialog, and on OK copies the edits into e.WorkItem.
        /// </summary>
        private void EditJobRequest(object sender, EditJobEventArgs e)
        {


            this.ParentForm.Invoke(new Action(() =>
            {
                lock (this.ProgressLockObject)
                {
                    // Without a progress dialog there is no owner to show on, so the request
                    // returns with Result still Cancel.
                    if (this.progressDialog == null)
                    {
                        return;
                    }

                    try
                    {
                        ShowEditJob editDlg = new ShowEditJob();

                        editDlg.Dictation = new DictationReference(e.WorkItem);

                        editDlg.Password = e.Password;
                        editDlg.StyleType = e.StyleType;
                        editDlg.DeviceDrive = e.DeviceDrive;
                        editDlg.WfAuthorID = this.WfAuthorID;
                        editDlg.WfWorktypeIDs = this.WfWorktypeIDs;
                        editDlg.AuthorIDList = this.AuthorIDList;

                        // ShowForm invokes ShowDialog on the progress dialog with it as owner. It
                        // returns Cancel if that dialog has no handle.
                        DialogResult result = this.ShowForm(editDlg.ShowDialog);

                        if (result == DialogResult.OK)
                        {
                            // Held while the work item changes, so code that locks the same
                            // PCFolderRootSync object does not see a half-edited work item.
                            lock (FileOperation.Instance.Processor.PCFolderRootSync)
                            {
                                e.WorkItem.EditedFileName = editDlg.FileName;
                                e.WorkItem.PriorityStatus = editDlg.Priority;
                                e.WorkItem.PriorityLevel = editDlg.PriorityLevel;
                                e.WorkItem.IsLocked = editDlg.Locked;
                                e.WorkItem.AuthorID = editDlg.AuthorID;
                                // True when the stored WorkTypeID differs from the dialog's value.
                                // In that case the new work type is taken below.
                                bool isChangeAuthorID = (e.WorkItem.WorkTypeID.CompareTo(editDlg.WorkTypeID)) != 0;
                                if (isChangeAuthorID)
                                {
                                    e.WorkItem.WorkTypeID = editDlg.WorkTypeID;
                                }
                                // Option items are only reprocessed when they changed. Both arrays
                                // are padded to 16 slots so they can be compared slot by slot.
                                if (FileOperationUtilities.IsOptionItemChanged(e.WorkItem.OptionItemData, editDlg.OptionItemData))
								{
                                    try
                                    {
                                        DSS.DssFormat.DssOptionItem[] optionItemDataOld = new DSS.DssFormat.DssOptionItem[16];
                                        DSS.DssFormat.DssOptionItem[] optionItemDataNew = new DSS.DssFormat.DssOptionItem[16];
                                        if (e.WorkItem.OptionItemData != null)
                                        {
                                            e.WorkItem.OptionItemData.CopyTo(optionItemDataOld, 0);
                                        }
                                        if (editDlg.OptionItemData != null)
                                        {
                                            editDlg.OptionItemData.CopyTo(optionItemDataNew, 0);
                                        }
                                        // If the work type is unchanged, only slots whose Id
                                        // differs are updated with (false, true); for example,
                                        // slot 3 going from "A" to "B" triggers one call. If the
                                        // work type changed, every one of the 16 slots gets (true,
                                        // true), whatever its Id.
                                        for (int i = 0; i < optionItemDataOld.Length; i++)
                                        {
                                            if (!string.IsNullOrEmpty(optionItemDataOld[i].Id) || !string.IsNullOrEmpty(optionItemDataNew[i].Id))
                                            {
                                                if (optionItemDataOld[i].Id != optionItemDataNew[i].Id && !isChangeAuthorID)
                                                {
                                                    FileOperation.Instance.Processor.UpdateLastInputOptionItem(editDlg.WorkTypeID, optionItemDataNew[i].Name, optionItemDataNew[i].Id, false, true);
                                                }
                                            }
                                            if (isChangeAuthorID)
                                            {
                                                FileOperation.Instance.Processor.UpdateLastInputOptionItem(editDlg.WorkTypeID, optionItemDataNew[i].Name, optionItemDataNew[i].Id, true, true);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    // Assigned even if the update loop above threw, because that
                                    // exception is caught and ignored.
                                    e.WorkItem.OptionItemData = editDlg.OptionItemData;
                                }
                                e.WorkItem.Notes = editDlg.Notes;
                            }
                        }

                        // Reached whether or not the user pressed OK. Only the missing-dialog path
                        // and exceptions leave Cancel.
                        e.Result = ResultCode.Success;
                    }
                    catch (Exception)
                    {
                    }
                }
            }));
        }

        /// <summary>
        /// Returns Cancel when the method is null, when the progress dialog is missing or has no
        /// handle, or when the call throws. Otherwise it returns the dialog's own result.
        /// </summary>
        private DialogResult ShowForm( ShowDialogMethod method )
        {
            if ( method == null )
            {
                return DialogResult.Cancel;
            }

            DialogResult result = DialogResult.Cancel;

            try
            {
                if( ( this.progressDialog != null ) && this.progressDialog.IsHandleCreated )
                {
                    result = (DialogResult)progressDialog.Invoke( new ShowDialogMethod( method ), progressDialog );
                }
            }
            catch( Exception )
            {
            }
            return result;
        }
        #endregion
    }
}
