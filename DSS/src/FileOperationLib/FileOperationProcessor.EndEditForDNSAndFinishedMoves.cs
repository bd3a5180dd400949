using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DSS.DictationLib;
using DSS.FolderLib;
using DSS.CommonGUILib;
using DSS.FileOperationLib.Log;
using DSS.UtilityLib;
#if !WordProofingDSSIF
#endif
using DSS.DictationXMLLib;
using DSS.GUIResourceLib;
using DSS.DssFormat;

namespace DSS.FileOperationLib
{
    internal partial class FileOperationProcessor
    {
        internal ResultCode EndEditDictation_ForDNS(ref DictationReference targetDictationRef, DictationReference originalDictationRef, DictationStatus status,
            FolderReference saveFolderRef, string saveFileName, bool newDictation, bool isTextCorrected, bool autoSend, DateTime tarnscriptionFinishTime)
        {
            if (targetDictationRef == null || targetDictationRef.FolderPath == null || targetDictationRef.FilePath == null)
            {
                ResultCode ec = ResultCode.ArgumentNull;
                Log.Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", ec.ToString());
                return ec;
            }

            if (status != DictationStatus.Transcribing && status != DictationStatus.Finished && status != DictationStatus.Registered)
            {
                ResultCode ec = ResultCode.ArgumentOutOfRange;
                Log.Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", ec.ToString());
                return ec;
            }

            if (saveFolderRef == null)
            {
                if (string.Compare(targetDictationRef.FolderPath, GetFolderPathFromType(FolderType.RecordingTray), true) == 0)
                {
                    CreateFolderReference(out saveFolderRef, ConvertFolderTypes(FolderType.RecordingTray));
                }
            }
            else if (saveFolderRef.TargetPath != null)
            {
                CreateFolderReference(out saveFolderRef, saveFolderRef.TargetPath.PathIs);
            }

            if (saveFolderRef == null)
            {
                ResultCode ec = ResultCode.ArgumentNull;
                Log.Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", ec.ToString());
                return ec;
            }

            if (IsVirtualFolder(saveFolderRef.FolderType))
            {
                Log.Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", "Virtual Folder");
                return ResultCode.ArgumentOutOfRange;
            }

            if (targetDictationRef.IDString == null || !File.Exists(targetDictationRef.FilePath))
            {
                ResultCode ec = ResultCode.FileNotFound;
                Log.Logging.Error(CLASSNAME, "EndEditDictation", ec.ToString());
                return ec;
            }

            Folder srcFolder = null;
            Folder destFolder = null;

            WorkItemProperties newItem = null;
            DictationXML manageData = null;
            ResultCode result = ResultCode.Success;
            if ((status != DictationStatus.Transcribing && status != DictationStatus.Finished) || string.IsNullOrEmpty(saveFileName))
            {
                saveFileName = targetDictationRef.FileName;
            }

          // "PCFolderRootSync" is an object for exclusion from a plural thread.
          // Processing in "EndEditDictation" is executed from a different thread
          // Some processings contradict sometimes, in order to avoid it.
          lock (PCFolderRootSync)
          {
            destFolder = GetFolder(saveFolderRef.IDString);
            if (destFolder == null)
            {
              Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", "Get dest folder:" + Logging.Str("saveFolderRef.TargetPath"));
              return ResultCode.IllegalFolderPath;
            }

            string saveFolderPath = destFolder.TargetPath;

            if (!Folder.IsOnline(saveFolderPath))
            {
              saveFolderPath = GetOfflinePath(destFolder);
            }
            if (saveFolderPath == null)
            {
              Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", ResultCode.InvalidID.ToString());
              return ResultCode.InvalidID;
            }

            string destPath = Path2.Combine(saveFolderPath, saveFileName);

            string srcFolderpath = targetDictationRef.FolderPath;
            bool bChanged = (0 != srcFolderpath.ToUpper().CompareTo(saveFolderPath.ToUpper()));

            srcFolder = GetFolderFromPath(srcFolderpath);
            if (bChanged && srcFolder == null)
            {
              Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", "Get source folder:" + Logging.Str("srcFolderpath"));
              return ResultCode.IllegalFolderPath;
            }

            WorkItemProperties targetItem = new WorkItemProperties(WorkItemKind.Dictation);
            targetItem.FileName = saveFileName;

            if (newDictation)
            {
              FileOperation.Instance.Processor.OperationLog.ItemCreatedWithVRE(targetItem, srcFolder);
            }
            else
            {
              FileOperation.Instance.Processor.OperationLog.ItemEditedWithVRE(targetItem);
            }

            if (bChanged)
            {
              srcFolder.SuspendWatch();
            }

            destFolder.SuspendWatch();

            FileInfo managementInfoResvInfo = null;

            if (bChanged)
            {
              result = FileOperationUtilities.CreateManageResevFile(
                FileOperationUtilities.GetManagementResvFileName(destPath),
                out managementInfoResvInfo);
              if (result != ResultCode.Success)
              {
                Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", "CreateManageResevFile");
              }
            }

            if (result == ResultCode.Success)
            {
              if (bChanged)
              {
                WorkItemProperties tempWorkItem = null;

                if (!srcFolder.WorkItems.TryGetValue(targetDictationRef.IDString, out tempWorkItem) || tempWorkItem == null)
                {
                  Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", "Get item:" + Logging.Str("targetDictationRef.IDString"));
                  if (managementInfoResvInfo != null)
                  {
                    managementInfoResvInfo.Delete();
                  }
                  destFolder.ResumeWatch();
                  srcFolder.ResumeWatch();
                  return ResultCode.IllegalFolderPath;
                }

                newItem = new WorkItemProperties(tempWorkItem);
              }
              else if (!destFolder.WorkItems.TryGetValue(targetDictationRef.IDString, out newItem) || newItem == null)
              {
                Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", "Get item:" + Logging.Str("targetDictationRef.IDString"));
                destFolder.ResumeWatch();
                return ResultCode.IllegalFolderPath;
              }

              string oldOriginalLocation = targetDictationRef.OriginalLocation;

              WorkItemProperties tempItemNew;
              WorkItemProperties tempItemOld;
              FileCopyAutoConvert converter = new FileCopyAutoConvert(new FolderReference(saveFolderPath, destFolder.MyFolderType), newItem);
              converter.NewName = saveFileName;
              // Saving under the same name in the same folder copies the file onto itself, which the
              // copy refuses; a failure on the way to another name or folder ends the save.
              ResultCode copyResult = converter.Execute(false, out tempItemNew, out tempItemOld);
              if (copyResult != ResultCode.Success && (bChanged || string.Compare(saveFileName, targetDictationRef.FileName, true) != 0))
              {
                Logging.Error(CLASSNAME, "EndEditDictation_ForDNS", "Copy item:" + Logging.Str("destPath"));
                if (managementInfoResvInfo != null)
                {
                  managementInfoResvInfo.Delete();
                }
                destFolder.ResumeWatch();
                if (bChanged)
                {
                  srcFolder.ResumeWatch();
                }
                return copyResult;
              }

              if (bChanged)
              {
                manageData = new DictationXML(Path2.Combine(saveFolderPath, saveFileName));
                manageData.Lock();
                if (manageData.LoadFromManageFile())
                {
                  newItem.FolderPath = manageData.FolderPath;
                  newItem.LastMovedDate = manageData.LastMovedDate;
                  newItem.LinkFilePath = manageData.LinkFilePath;
                  newItem.VRWorkDoc = manageData.VRWorkDoc;
                }
                else
                {
                  newItem.FolderPath = saveFolderPath;
                }
                manageData.Unlock();
                FileOperation.Instance.Processor.OperationLog.ItemMoved(newItem, srcFolder, destFolder);
              }

              newItem.FileName = saveFileName;
              newItem.IsLocked = targetDictationRef.IsLocked;
              newItem.DictationStatus = status;
              if (status == DictationStatus.Finished)
              {
                if (tarnscriptionFinishTime != DateTime.MinValue)
                {
                  newItem.CompletedDate = tarnscriptionFinishTime;
                }
                else
                {
                  newItem.CompletedDate = DateTime.Now;
                }
              }
              else
              {
                newItem.CompletedDate = DateTime.MinValue;
              }

              if (Folder.IsNetworkFolder(newItem.FolderPath))
              {
                newItem.Location = LocationStatus.OnServer;
              }

              if ((DictationProcess.Transcription == targetDictationRef.DictationProcess)
                && (DictationStatus.Finished == status))
              {
                if (DictationStatus.Finished == status)
                {
                  UserInfo editer = new UserInfo(AppEnvironment.GetMachineName(), AppEnvironment.GetUserName());
                  newItem.Transcriptionist = editer;
                  newItem.TypistID = editer.UserName;
                  newItem.TranscriptionStartedDate = targetDictationRef.CreatedDate;
                  newItem.TranscriptionCompletedDate = newItem.CompletedDate;
                }
              }

              //HistoryInfo
              if (newItem.EditHistory == null)
              {
                newItem.EditHistory = new System.Collections.Generic.Queue<EditJobHistory>();
              }

              if ((targetDictationRef.EditHistory != null) && (0 < targetDictationRef.EditHistory.Count) && (!targetDictationRef.EditHistory.Equals(newItem.EditHistory)))
              {
                newItem.EditHistory = new System.Collections.Generic.Queue<EditJobHistory>(targetDictationRef.EditHistory.ToArray());
              }

              if (newItem.EditHistory.Count == 0)
              {
                EditJobHistory createInfo = new EditJobHistory();
                createInfo.Editor = new UserInfo(System.Environment.MachineName, System.Environment.UserName);
                createInfo.Kind = EditJobHistory.JobKind.DictationCreated;
                createInfo.Category = EditJobHistory.HistoryKind.SystemLog;
                createInfo.EditDate = targetDictationRef.CreatedDate;
                newItem.EditHistory.Enqueue(createInfo);
              }

              DateTime dtEdited = System.DateTime.Now;

              if (!newDictation && originalDictationRef != null)
              {
                if (originalDictationRef.PriorityStatus != targetDictationRef.PriorityStatus)
                {
                  EditJobHistory joInfo = CreateJobHistory(dtEdited, EditJobHistory.HistoryKind.UserLog
                    , EditJobHistory.JobKind.Update_Priority, originalDictationRef.PriorityStatus, targetDictationRef.PriorityStatus);
                  newItem.EditHistory.Enqueue(joInfo);
                }
                if (originalDictationRef.PriorityLevel != targetDictationRef.PriorityLevel)
                {
                  EditJobHistory joInfo = CreateJobHistory(dtEdited, EditJobHistory.HistoryKind.UserLog
                    , EditJobHistory.JobKind.Update_Importance, originalDictationRef.PriorityLevel, targetDictationRef.PriorityLevel);
                  newItem.EditHistory.Enqueue(joInfo);
                }
                if (originalDictationRef.AuthorID != targetDictationRef.AuthorID)
                {
                  EditJobHistory joInfo = CreateJobHistory(dtEdited, EditJobHistory.HistoryKind.UserLog
                    , EditJobHistory.JobKind.Update_Author, originalDictationRef.AuthorID, targetDictationRef.AuthorID);
                  newItem.EditHistory.Enqueue(joInfo);
                }
                if (originalDictationRef.WorkTypeID != targetDictationRef.WorkTypeID)
                {
                  EditJobHistory joInfo = CreateJobHistory(dtEdited, EditJobHistory.HistoryKind.UserLog
                    , EditJobHistory.JobKind.Update_Type, originalDictationRef.WorkTypeID, targetDictationRef.WorkTypeID);
                  newItem.EditHistory.Enqueue(joInfo);
                }
                if (FileOperationUtilities.IsOptionItemChanged(
                  originalDictationRef.OptionItemData, targetDictationRef.OptionItemData))
                {
                  try
                  {
                    DssOptionItem[] origList = new DssOptionItem[CONNECT_PROMPT];
                    DssOptionItem[] targetList = new DssOptionItem[CONNECT_PROMPT];
                    if (originalDictationRef.OptionItemData != null)
                    {
                      originalDictationRef.OptionItemData.CopyTo(origList, 0);
                    }
                    if (targetDictationRef.OptionItemData != null)
                    {
                      targetDictationRef.OptionItemData.CopyTo(targetList, 0);
                    }
                    for (int index = 0; index < origList.Length; index++)
                    {
                      if (string.IsNullOrEmpty(origList[index].Id) == false || string.IsNullOrEmpty(targetList[index].Id) == false)
                      {
                        if (origList[index].Id != targetList[index].Id)
                        {
                          EditJobHistory joInfo = CreateJobHistory(dtEdited, EditJobHistory.HistoryKind.UserLog
                            , EditJobHistory.JobKind.Update_ConnectPrompt, origList[index], targetList[index]);
                          joInfo.AdditionalValue = string.Format("{0}", index + 1);
                          newItem.EditHistory.Enqueue(joInfo);
                        }
                      }
                    }
                  }
                  catch (Exception exp)
                  {
                    Logging.Error(CLASSNAME, "UpdateDictationInfo", exp.ToString());
                  }
                }
                if (originalDictationRef.Notes != targetDictationRef.Notes)
                {
                  EditJobHistory joInfo = CreateJobHistory(dtEdited, EditJobHistory.HistoryKind.UserLog
                    , EditJobHistory.JobKind.Update_Note, null, null);
                  newItem.EditHistory.Enqueue(joInfo);
                }
              }

              EditJobHistory eInfo = new EditJobHistory();
              eInfo.Editor = new UserInfo(System.Environment.MachineName, System.Environment.UserName);
              eInfo.Category = EditJobHistory.HistoryKind.SystemLog;
              eInfo.EditDate = dtEdited;
              if (newDictation)
              {
                eInfo.Kind = (status == DictationStatus.Finished) ? EditJobHistory.JobKind.DictationCreated_for_TR : EditJobHistory.JobKind.DictationCreated_for_NonTR;
              }
              else
              {
                eInfo.Kind = (status == DictationStatus.Finished) ? EditJobHistory.JobKind.DictationSave_for_TR : EditJobHistory.JobKind.DictationSave_for_NonTR;
              }
              newItem.EditHistory.Enqueue(eInfo);

              UpdateHeaderEditInfo(newItem, targetDictationRef);

              manageData = new DictationXML(destPath);
              manageData.Lock();
              manageData.LoadFromManageFile();

              if (status == DictationStatus.Transcribing || status == DictationStatus.Finished)
              {
                manageData.DictationProcess = newItem.DictationProcess;
                manageData.DictationStatus = newItem.DictationStatus;
                manageData.EditHistory = newItem.EditHistory;
                manageData.IsLocked = newItem.IsLocked;
                manageData.Transcriptionist = newItem.Transcriptionist;
                manageData.TypistID = newItem.TypistID;
                manageData.TranscriptionStartedDate = newItem.TranscriptionStartedDate;
                manageData.TranscriptionCompletedDate = newItem.TranscriptionCompletedDate;
              }
              else
              {
                manageData.DictationProcess = previousDictationInfo.Process;
                manageData.DictationStatus = previousDictationInfo.Status;
                manageData.CreatedDate = previousDictationInfo.CreatedDate;
                manageData.CompletedDate = previousDictationInfo.CompletedDate;

                newItem.DictationProcess = previousDictationInfo.Process;
                newItem.DictationStatus = previousDictationInfo.Status;
                newItem.CreatedDate = previousDictationInfo.CreatedDate;
                newItem.CompletedDate = previousDictationInfo.CompletedDate;
              }

              if (status != DictationStatus.Finished)
              {
                newItem.OriginalLocation = oldOriginalLocation;
                manageData.OriginalLocation = newItem.OriginalLocation;
              }
              manageData.CreatedDate = targetDictationRef.CreatedDate;
              manageData.CompletedDate = newItem.CompletedDate;

              manageData.ValidateDictationXML("EndEditDictation_ForDNS");
              manageData.Save(newItem);
              manageData.Unlock();
            }

            System.Threading.Thread.Sleep(50);
            if (managementInfoResvInfo != null)
            {
              managementInfoResvInfo.Delete();
              managementInfoResvInfo = null;
            }
            destFolder.ResumeWatch();

            if (bChanged)
            {
              srcFolder.ResumeWatch();
            }

            if (result != ResultCode.Success)
            {
              return result;
            }

            if (bChanged)
            {
              srcFolder.DeleteItem(targetDictationRef, Folder.EventType.Innner);

              destFolder.AddItem(newItem, Folder.EventType.Innner);
            }
            else if (targetDictationRef.FileName == newItem.FileName)
            {
              destFolder.ChangeItem(newItem, Folder.EventType.Innner);
            }
            else
            {
              destFolder.DeleteItem(targetDictationRef, Folder.EventType.Innner);

              destFolder.AddItem(newItem, Folder.EventType.Innner);
            }

            if (isTextCorrected)
            {
              targetDictationRef = new DictationReference(newItem);
              CommandSpecification emailSpec;
              AssociateDocument_ForDNS(newItem.VRWorkDoc, saveFolderRef, targetDictationRef, out emailSpec);
            }

            if (DictationStatus.Finished == status)
            {
              if (newDictation || originalDictationRef != null && originalDictationRef.DictationStatus != DictationStatus.Finished)
              {
                if (saveFolderRef.AutoBackup != null && saveFolderRef.AutoBackup.Enabled)
                {
                  FileOperationUtilities.BackupItem(destFolder, newItem);
                }
              }
            }

            FolderReference folderRef = null;
            CreateFolderReference(out folderRef, destFolder);

            if (folderRef != null)
            {
              if (folderRef.AutoEncryption != null && folderRef.AutoEncryption.Enabled &&
                (DictationStatus.Finished == status))
              {
                FileCopyAutoConvert converter = new FileCopyAutoConvert(folderRef, newItem);
                converter.displayEncryptDialog += 
                  new FileCopyAutoConvert.DisplayEnprypDialogEventHandler(displayEncryptDialog_forEndEditDictation);
                converter.ConvertFormat = OptionManagement.AudioFormat.None;
                converter.CheckEncryptPassword();

                WorkItemProperties tempItemOld = null;
                WorkItemProperties tempItemNew = null;
                if (converter.Execute(false, out tempItemNew, out tempItemOld) == ResultCode.Success)
                {
                  saveFileName = tempItemNew.FileName;

                  destFolder.DeleteItem(newItem, Folder.EventType.Innner);
                  destFolder.AddItem(tempItemNew, Folder.EventType.Innner);
                  newItem = tempItemNew;
                }
              }

              bool isUpdatedLinkedItem = false;
              FileOperation.Instance.Processor.UpdateLinkedItemTargetFile(newItem, newItem.FilePath, out isUpdatedLinkedItem);
            }
          } // lock

          targetDictationRef = new DictationReference(newItem);

          SyncNotify syncNotify = new SyncNotify();
          syncNotify.ChangedItemNotice();

          return ResultCode.Success;
        }

        private bool displayEncryptDialog_forEndEditDictation(out string passward, out OptionManagement.EncryptionFormatType encryptFormat, string name, DssFileFormat fileFormat)
        {
            passward = string.Empty;
            encryptFormat = OptionManagement.EncryptionFormatType.None;
            bool result = false;
            EncryptionPasswordDialog dlg = null;
            if (fileFormat == DssFileFormat.New)
            {
                dlg = new EncryptionProPasswordDialog();
            }
            else
            {
                dlg = new EncryptionPasswordDialog();
            }
            dlg.FileName = name;
            FormCollection openForms = System.Windows.Forms.Application.OpenForms;
            for (int i = 0; i < openForms.Count; i++)
            {
                if (openForms[i].Visible && openForms[i].ContainsFocus)
                {
                    DialogResult res = dlg.ShowDialog(openForms[i]);
                    if (res != DialogResult.OK)
                    {
                        break;
                    }
                    result = true;
                    passward = dlg.Password;
                    encryptFormat = (OptionManagement.EncryptionFormatType)dlg.EncryptionFormat;
                    break;
                }
            }
            return result;
        }

        #region UpdateHeaderEditInfo
        internal bool UpdateHeaderEditInfo(WorkItemProperties newWorkItem, WorkItemProperties oldWorkItem)
        {
            if (newWorkItem == null || oldWorkItem == null)
            {
                ResultCode ec = ResultCode.ArgumentNull;
                Log.Logging.Error( CLASSNAME, "UpdateHeaderEditInfo", ec.ToString());
                return false;
            }

            Log.Logging.Debug(CLASSNAME, "UpdateHeaderEditInfo", Log.Logging.Args(
        new object[]{newWorkItem.FileName, oldWorkItem.FileName}));

            bool bChanged = false;
            bool beforeFlag = DssHeaderControl.EnableThrowException;
            DssHeaderControl.EnableThrowException = false;
            using (DssHeaderControl targetFile =
                DssHeaderControl.GetHeaderControl(
                System.IO.Path.Combine(newWorkItem.FolderPath, newWorkItem.FileName), false))
            {
                DssHeaderInfo info = new DssHeaderInfo();
                if (targetFile != null && targetFile.HasHeader && targetFile.GetHeaderInfo(ref info) == ResultCode.Success)
                {
                    if (newWorkItem.DictationProcess != oldWorkItem.DictationProcess || newWorkItem.DictationStatus != oldWorkItem.DictationStatus)
                    {
                        DssProcessWord processWord;
                        DssStatusWord statusWord;
                        FileOperationUtilities.ConvertDictationProcessStatus(newWorkItem.DictationProcess, newWorkItem.DictationStatus, out processWord, out statusWord);
                        info.ProcessWord = processWord;
                        info.StatusWord = statusWord;
                        bChanged = true;
                    }

                    if (bChanged)
                    {
                        targetFile.SetHeaderInfo(info);
                        SyncHeaderToInstructionComment(newWorkItem);
                        DeviceFlush(newWorkItem);
                    }
                }
            }
            DssHeaderControl.EnableThrowException = beforeFlag;
            return true;
        }
        #endregion

    internal ResultCode MoveDictationOnFinished(string folderPath, WorkItemProperties targetItem, bool isEndTranscription)
    {
      return MoveDictationOnFinished(folderPath, targetItem, targetItem.FolderPath, isEndTranscription);
    }

		/// <summary>
		/// Move dictation file to finished
		/// </summary>
		/// <param name="folderPath">Path of folder containing target item</param>
		/// <param name="targetItem">Target work item</param>
    /// <param name="targetSourceFolder"> orginal finaction path</param>
    /// <param name="isEndTranscription"> Call by EndTranscription -> true</param>
		/// <returns>Operation result</returns>
    internal ResultCode MoveDictationOnFinished(string folderPath, WorkItemProperties targetItem, string targetSourceFolder, bool isEndTranscription)
		{
      if (folderPath == null || targetItem == null)
			{
        Log.Logging.Error(CLASSNAME, "MoveDictationOnFinished", ResultCode.ArgumentNull.ToString());

        return ResultCode.ArgumentNull;
			}

			if (targetItem.DictationProcess != DictationProcess.Transcription || targetItem.DictationStatus != DictationStatus.Finished)
			{
				return ResultCode.InvalidTarget;
			}

			if (!IsMyTypistID(targetItem))
			{
        return ResultCode.InvalidTarget;
			}

			ResultCode result = ResultCode.Success;

			lock (PCFolderRootSync)
			{
				Folder myFolder = GetFolder(folderPath);

				if (myFolder == null)
				{
          Log.Logging.Error(CLASSNAME, "MoveDictationOnFinished", "Get source folder:" + Log.Logging.Str("folderPath"));
          return ResultCode.IllegalFolderPath;
				}

				if (!IsValidFolderForAutoCollection(myFolder.MyFolderType))
				{
					return ResultCode.InvalidTarget;
				}

        string destFolderPath = string.Empty; // Folder of Method "GetFinishedFolder" return. (Not if Method's return ResultCode. Fail -> Return value not beining out target)
				ResultCode resGetFinishedFolder = GetFinishedFolder(targetItem, targetSourceFolder, out destFolderPath);
				if (ResultCode.Success == resGetFinishedFolder)
				{
					Folder destFolder = GetFolderFromPath(destFolderPath);

					if (destFolder == null)
					{
            Log.Logging.Error(CLASSNAME, "MoveDictationOnFinished", "Get dest folder:" + Log.Logging.Str("destFolderPath"));
            return ResultCode.IllegalFolderPath;
					}

					myFolder.SuspendWatch();
					destFolder.SuspendWatch();

					result = MoveDictationOnStatusFinished(targetItem, ref myFolder, ref destFolder, isEndTranscription);

					destFolder.ResumeWatch();
					myFolder.ResumeWatch();
				}
				else
				{
					return resGetFinishedFolder;
				}
			} // lock

			return result;
		}

    internal ResultCode MoveDictationOnFinishedForDNS(string folderPath, WorkItemProperties targetItem, out WorkItemProperties newItem, bool isEndTranscription)
    {
      return MoveDictationOnFinishedForDNS(folderPath, targetItem, targetItem.FolderPath, out newItem, isEndTranscription);
    }

		/// <summary>
		/// Move dictation file to finished
		/// </summary>
		/// <param name="folderPath">Path of folder containing target item</param>
		/// <param name="targetItem">Target work item</param>
		/// <param name="newItem">New work item</param>
	  /// <param name="targetSourceFolder"> orginal finaction path</param>
    /// <param name="isEndTranscription"> normal end transcription == true, Finalyze the aupting dictation == false</param>
		/// <returns>Operation result</returns>
    internal ResultCode MoveDictationOnFinishedForDNS(string folderPath, WorkItemProperties targetItem, string targetSourceFolder, out WorkItemProperties newItem, bool isEndTranscription)
	  {
	    newItem = null;

	    if (folderPath == null || targetItem == null)
	    {
        Log.Logging.Error(CLASSNAME, "MoveDictationOnFinishedForDNS", ResultCode.ArgumentNull.ToString());

				return ResultCode.ArgumentNull;
	    }

			if (targetItem.DictationProcess != DictationProcess.Transcription || targetItem.DictationStatus != DictationStatus.Finished)
			{
				return ResultCode.InvalidTarget;
			}

			if (!IsMyTypistID(targetItem))
			{
        return ResultCode.InvalidTarget;
			}

			ResultCode result = ResultCode.Success;

			lock (PCFolderRootSync)
			{
				Folder myFolder = GetFolder(folderPath);

				if (myFolder == null)
				{
          Log.Logging.Error(CLASSNAME, "MoveDictationOnFinishedForDNS", "Get source folder:" + Log.Logging.Str("folderPath"));
          return ResultCode.IllegalFolderPath;
				}

				if (!IsValidFolderForAutoCollection(myFolder.MyFolderType))
				{
					return ResultCode.InvalidTarget;
				}

        string destFolderPath = string.Empty; // Folder of Method "GetFinishedFolder" return. (Not if Method's return ResultCode. Fail -> Return value not beining out target)
				ResultCode resGetFinishedFolder = GetFinishedFolder(targetItem, targetSourceFolder, out destFolderPath);
				if (ResultCode.Success == resGetFinishedFolder)
				{
					Folder destFolder = GetFolderFromPath(destFolderPath);

					if (destFolder == null)
					{
            Log.Logging.Error(CLASSNAME, "MoveDictationOnFinishedForDNS", "Get dest folder:" + Log.Logging.Str("destFolderPath"));
            return ResultCode.IllegalFolderPath;
					}

					myFolder.SuspendWatch();
					destFolder.SuspendWatch();

					result = MoveDictationOnStatusFinishedForDNS(targetItem, ref myFolder, ref destFolder, out newItem, isEndTranscription);

					destFolder.ResumeWatch();
					myFolder.ResumeWatch();
				}
				else
				{
					return resGetFinishedFolder;
				}
			} // lock

			return result;
		}

    private bool IsValidFolderForAutoCollection(FolderType folderType)
    {
      if (folderType != FolderType.Transcribed &&
          folderType != FolderType.Completed &&
          folderType != FolderType.Dialog &&
          folderType != FolderType.Warned &&
          folderType != FolderType.Reported &&
          folderType != FolderType.Proofing &&
          folderType != FolderType.Recording &&
          folderType != FolderType.DictationInbox)
      {
        return false;
      }
      return true;
    }

		/// <summary>
		/// Move file when the dictation file status is changed
		/// </summary>
        /// <param name="folderPath">Path of folder containing target item</param>
		/// <param name="targetItemArray">Target item array (NULL=all item)</param>
		/// <param name="bNotify">flag to notify of change event</param>
		internal bool MoveDictationArrayOnStatusChanged(string folderPath, List<WorkItemProperties> targetItemArray, bool bNotify)
		{
			if (folderPath == null)
			{
        Log.Logging.Error(CLASSNAME, "MoveDictationsOnStatusChanged", ResultCode.ArgumentNull.ToString());

        return false;
			}

			bool bResult = false;
			string destFolderPath = "";

			if (targetItemArray != null)
			{
				foreach (WorkItemProperties targetItem in targetItemArray)
				{
          Log.Logging.Debug(CLASSNAME, "MoveDictationsOnStatusChanged", Log.Logging.Args(
            new object[]{folderPath, targetItem.FileName}));

					if (string.IsNullOrEmpty(destFolderPath))		// Get destination folder path only once.
					{
						GetFinishedFolder(targetItem, out destFolderPath);				
					}
				}

				if (string.IsNullOrEmpty(destFolderPath))
					return false;
			}

			else
			{
        Log.Logging.Debug(CLASSNAME, "MoveDictationsOnStatusChanged", Log.Logging.Args(new object[] { folderPath }));
			}

			lock (PCFolderRootSync)
			{
				Folder myFolder = GetFolder(folderPath);
				if (myFolder == null)
				{
          Log.Logging.Error(CLASSNAME, "MoveDictationsOnStatusChanged", "Get source folder:" + Log.Logging.Str("folderPath"));
          return false;
				}

				if (!IsValidFolderForAutoCollection(myFolder.MyFolderType))
				{
					return false;
				}

				if (string.IsNullOrEmpty(destFolderPath))
				{
					// In case for auto folder acync from Inport Folder, try until get inport folder.
					foreach (System.Collections.Generic.KeyValuePair<string, WorkItemProperties> itemPair in myFolder.WorkItems)
					{
						if (ResultCode.Success == GetFinishedFolder(itemPair.Value, out destFolderPath))
						{
              break;
						}
					}

					if (string.IsNullOrEmpty(destFolderPath))
						return false;
				} // if (destFolderPath == "")
				

				Folder destFolder = GetFolderFromPath(destFolderPath);
				if (destFolder == null)
				{
          Log.Logging.Error(CLASSNAME, "MoveDictationsOnStatusChanged", "Get dest folder:" + Log.Logging.Str("destFolderPath"));
          return false;
				}

				myFolder.SuspendWatch();
				destFolder.SuspendWatch();

				if (targetItemArray == null)
				{
					targetItemArray = new List<WorkItemProperties>(myFolder.WorkItems.Values);
				}

				foreach (WorkItemProperties targetItem in targetItemArray)
				{
          if (MoveDictationOnStatusFinished(targetItem, ref myFolder, ref destFolder, false) == ResultCode.Success)
						bResult = true;
				}

				destFolder.ResumeWatch();
				myFolder.ResumeWatch();
			} // lock

			if (bNotify && bResult)
			{
				SyncNotify syncNotify = new SyncNotify();
				syncNotify.ChangedItemNotice();
			}

			return bResult;
		}
	}
} // namespace DSS.FileOperationLib
