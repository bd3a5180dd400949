/*
 * Moves folder settings into OptionManagement.CfgFdFolder records. One method copies a whole
 * record field by field. A family of Set...InfoToOption methods each sync one attribute of a
 * FolderReference, encoding flags and enums as uint and reporting whether anything changed.
 * Disabling a folder goes from SetEnabledInfoToOption to CanDisabled, and CanDeleted guards
 * deletion; both choose, by folder type and module type, chains of Check... methods that walk the
 * folder list built by CollectChild or CollectChildIncludeMe. Checks that refuse store a Glossary
 * message ID in m_nInvalidMessageID, which ShowInvalidMessage later shows in a warning box and
 * resets to -1, so a check must run before the message is shown.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using DSS.GUIResourceLib;
using DSS.FolderLib;
using DSS.CommonGUILib;
using OptionManagement;

namespace DSS.FileOperationLib
{
	internal partial class FileOperationProcessor
	{

		#region Copy Custom folder data from Option

		/// <summary>
		/// Copy Custom folder data from Option
		/// </summary>
		/// <param name="srcCfgFolder">Source CfgFolder Data</param>
		/// <param name="destCfgFolder">Destination CfgFolder Data</param>
		/// <returns>true=success, false=failure</returns>
		internal bool CopyCustomFolderDataFromOption(OptionManagement.CfgFdFolder srcCfgFolder, OptionManagement.CfgFdFolder destCfgFolder)
		{
			// Copies the setting fields, including their per-group and per-user variants, from
			// srcCfgFolder onto destCfgFolder one assignment at a time, with no comparison or
			// validation, and returns true on every path. A field is carried over only if it has
			// an assignment here.
			destCfgFolder.uiEnabled = srcCfgFolder.uiEnabled;
			
			destCfgFolder.uiBuckup = srcCfgFolder.uiBuckup;
			destCfgFolder.strBuckupGroup = srcCfgFolder.strBuckupGroup;
			destCfgFolder.strBuckupUser = srcCfgFolder.strBuckupUser;
			
			destCfgFolder.uiCleaning = srcCfgFolder.uiCleaning;
			destCfgFolder.uiCleaningOption = srcCfgFolder.uiCleaningOption;
			destCfgFolder.uiCleaningPeriod = srcCfgFolder.uiCleaningPeriod;
			destCfgFolder.uiCleaningUnit = srcCfgFolder.uiCleaningUnit;
			destCfgFolder.strCleaningGroup = srcCfgFolder.strCleaningGroup;
			destCfgFolder.strCleaningUser = srcCfgFolder.strCleaningUser;
			
			destCfgFolder.uiFormatConversion = srcCfgFolder.uiFormatConversion;
			destCfgFolder.uiFormatConversionAudioFormat = srcCfgFolder.uiFormatConversionAudioFormat;
			destCfgFolder.uiFormatConversionOriginalDeletion = srcCfgFolder.uiFormatConversionOriginalDeletion;
			destCfgFolder.strFormatConversionGroup = srcCfgFolder.strFormatConversionGroup;
			destCfgFolder.strFormatConversionUser = srcCfgFolder.strFormatConversionUser;
			
			destCfgFolder.uiAutoDownload = srcCfgFolder.uiAutoDownload;
			destCfgFolder.strAutoDownloadGroup = srcCfgFolder.strAutoDownloadGroup;
			destCfgFolder.strAutoDownloadUser = srcCfgFolder.strAutoDownloadUser;
			
			destCfgFolder.uiEncryption = srcCfgFolder.uiEncryption;
			destCfgFolder.strEncryptionGroup = srcCfgFolder.strEncryptionGroup;
			destCfgFolder.strEncryptionUser = srcCfgFolder.strEncryptionUser;
			
			destCfgFolder.uiPurge = srcCfgFolder.uiPurge;
			destCfgFolder.uiPurgePeriod = srcCfgFolder.uiPurgePeriod;
			destCfgFolder.uiPurgeUnit = srcCfgFolder.uiPurgeUnit;
			destCfgFolder.strPurgeGroup = srcCfgFolder.strPurgeGroup;
			destCfgFolder.strPurgeUser = srcCfgFolder.strPurgeUser;

			destCfgFolder.uiOwnership = srcCfgFolder.uiOwnership;
			destCfgFolder.strOwnershipGroup = srcCfgFolder.strOwnershipGroup;
			destCfgFolder.strOwnershipUser = srcCfgFolder.strOwnershipUser;
			
			destCfgFolder.strPassword = srcCfgFolder.strPassword;

			destCfgFolder.strSupprotDocumentType = srcCfgFolder.strSupprotDocumentType;
			destCfgFolder.strSupprotDocumentTypeGroup = srcCfgFolder.strSupprotDocumentTypeGroup;
			destCfgFolder.strSupprotDocumentTypeUser = srcCfgFolder.strSupprotDocumentTypeUser;

			destCfgFolder.strNameGroup = srcCfgFolder.strNameGroup;
			destCfgFolder.strNameUser = srcCfgFolder.strNameUser;
			destCfgFolder.strPathGroup = srcCfgFolder.strPathGroup;
			destCfgFolder.strPathUser = srcCfgFolder.strPathUser;
			
			destCfgFolder.uiSyncFolderName = srcCfgFolder.uiSyncFolderName;
			destCfgFolder.strSyncFolderNameGroup = srcCfgFolder.strSyncFolderNameGroup;
			destCfgFolder.strSyncFolderNameUser = srcCfgFolder.strSyncFolderNameUser;

			destCfgFolder.uiEncryptionFormat = srcCfgFolder.uiEncryptionFormat;
			destCfgFolder.strEncryptionFormatGroup = srcCfgFolder.strEncryptionFormatGroup;
			destCfgFolder.strEncryptionFormatUser = srcCfgFolder.strEncryptionFormatUser;

			// Runs after all the plain field copies, so anything CopyLockSettingForSubfolder
			// writes into destCfgFolder takes precedence over the assignments above.
			FolderDesignFacade.CopyLockSettingForSubfolder(srcCfgFolder, ref destCfgFolder, false);

			return true;
		}

		#endregion

		#region Auto backup setting

		/// <summary>
		/// Mirrors the folder's auto-backup on/off flag into uiBuckup as 1 or 0. Like every
		/// Set...InfoToOption method here, it does nothing and returns false when the attribute is
		/// missing or the folder or attribute is locked. Otherwise it returns true only if the
		/// stored value actually changed, so the result tells whether destCfgFolder was modified.
		/// </summary>
		private bool SetAutoBackupInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			// The null test comes first so that Locked is never read on a missing attribute; a
			// locked folder blocks the update even when the attribute itself is unlocked.
			if (srcFolder.AutoBackup == null || srcFolder.Locked || srcFolder.AutoBackup.Locked)
			{
				return false;
			}

			uint confirm;

			confirm = this.ConvertToUint(srcFolder.AutoBackup.Enabled);
			if (destCfgFolder.uiBuckup != confirm)
			{
				destCfgFolder.uiBuckup = confirm;
				return true;
			}
			return false;
		}

		#endregion

		#region Auto Cleaning setting

		/// <summary>
		/// Writes four cleaning fields and returns true if any one of them changed. Each field is
		/// compared and assigned on its own, so a change to one field is written even when the
		/// others already match. Example: Enabled true, option MoveToRecycleBox, Period 30 and Unit
		/// Week give uiCleaning 1, uiCleaningOption 1, uiCleaningPeriod 30 and uiCleaningUnit 2.
		/// </summary>
		private bool SetAutoCleaningInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.AutoCleaning == null || srcFolder.Locked || srcFolder.AutoCleaning.Locked)
			{
				return false;
			}

			bool isUpdated = false;
			uint confirm;

			confirm = this.ConvertToUint(srcFolder.AutoCleaning.Enabled);
			if (destCfgFolder.uiCleaning != confirm)
			{
				destCfgFolder.uiCleaning = confirm;
				isUpdated = true;
			}

			// Only MoveToRecycleBox maps to 1; every other cleaning option is stored as 0.
			confirm = 0;
			if (srcFolder.AutoCleaning.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
			{
				confirm = 1;
			}
			if (destCfgFolder.uiCleaningOption != confirm)
			{
				destCfgFolder.uiCleaningOption = confirm;
				isUpdated = true;
			}

			// The period is stored as a plain number; its unit is encoded separately below.
			confirm = (uint)srcFolder.AutoCleaning.Condition.Period;
			if (destCfgFolder.uiCleaningPeriod != confirm)
			{
				destCfgFolder.uiCleaningPeriod = confirm;
				isUpdated = true;
			}

			confirm = 0;
			// Units are encoded as Month=1, Week=2, Day=3, and any other unit value falls to 0.
			// SetAutoPurgeInfoToOption uses the identical mapping for purge units.
			switch (srcFolder.AutoCleaning.Condition.Unit)
			{
				case FolderAttributes.Conditions.Units.Month:
					confirm = 1;
					break;
				case FolderAttributes.Conditions.Units.Week:
					confirm = 2;
					break;
				case FolderAttributes.Conditions.Units.Day:
					confirm = 3;
					break;
				default:
					confirm = 0;
					break;
			}
			if (destCfgFolder.uiCleaningUnit != confirm)
			{
				destCfgFolder.uiCleaningUnit = confirm;
				isUpdated = true;
			}
			return isUpdated;
		}

		#endregion

		#region Auto Conversion setting

		/// <summary>
		/// Syncs three conversion fields: the on/off flag, the delete-original flag and the audio
		/// format. Any difference sets isUpdated. The format enum is stored by its numeric value,
		/// so the stored number follows the enum's underlying values.
		/// </summary>
		private bool SetAutoConversionInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.AutoConversion == null || srcFolder.Locked || srcFolder.AutoConversion.Locked)
			{
				return false;
			}
			FolderAttributes.AutoConversion autoConversionIs = srcFolder.AutoConversion;

			bool isUpdated = false;
			uint confirm;

			confirm = this.ConvertToUint(autoConversionIs.Enabled);
			if (destCfgFolder.uiFormatConversion != confirm)
			{
				destCfgFolder.uiFormatConversion = confirm;
				isUpdated = true;
			}

			confirm = this.ConvertToUint(autoConversionIs.OriginalDeletion);
			if (destCfgFolder.uiFormatConversionOriginalDeletion != confirm)
			{
				destCfgFolder.uiFormatConversionOriginalDeletion = confirm;
				isUpdated = true;
			}

			confirm = (uint)autoConversionIs.Format;
			if (destCfgFolder.uiFormatConversionAudioFormat != confirm)
			{
				destCfgFolder.uiFormatConversionAudioFormat = confirm;
				isUpdated = true;
			}

			return isUpdated;
		}

		#endregion

		#region Auto Download Setting

		/// <summary>
		/// Same single-flag pattern as auto backup, writing uiAutoDownload.
		/// </summary>
		private bool SetAutoDownloadInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.AutoDownload == null || srcFolder.Locked || srcFolder.AutoDownload.Locked)
			{
				return false;
			}

			uint confirm;

			confirm = this.ConvertToUint(srcFolder.AutoDownload.Enabled);
			if (destCfgFolder.uiAutoDownload != confirm)
			{
				destCfgFolder.uiAutoDownload = confirm;
				return true;
			}
			return false;
		}

		#endregion

		#region Encryption Setting

		/// <summary>
		/// Same single-flag pattern, writing uiEncryption from the AutoEncryption attribute.
		/// </summary>
		private bool SetEncryptionInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.AutoEncryption == null || srcFolder.Locked || srcFolder.AutoEncryption.Locked)
			{
				return false;
			}

			uint confirm;

			confirm = this.ConvertToUint(srcFolder.AutoEncryption.Enabled);
			if (destCfgFolder.uiEncryption != confirm)
			{
				destCfgFolder.uiEncryption = confirm;
				return true;
			}
			return false;
		}

		#endregion

		#region Auto Purge setting

		/// <summary>
		/// Follows the cleaning logic without an option field: the enabled flag, the period and the
		/// unit are compared separately, and true is returned if any changed. Example: Enabled
		/// false, Period 6 and Unit Month write 0, 6 and 1.
		/// </summary>
		private bool SetAutoPurgeInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.AutoPurge == null || srcFolder.Locked || srcFolder.AutoPurge.Locked)
			{
				return false;
			}

			bool isUpdated = false;
			uint confirm;

			confirm = this.ConvertToUint(srcFolder.AutoPurge.Enabled);
			if (destCfgFolder.uiPurge != confirm)
			{
				destCfgFolder.uiPurge = confirm;
				isUpdated = true;
			}

			confirm = (uint)srcFolder.AutoPurge.Condition.Period;
			if (destCfgFolder.uiPurgePeriod != confirm)
			{
				destCfgFolder.uiPurgePeriod = confirm;
				isUpdated = true;
			}

			confirm = 0;
			// Same Month=1, Week=2, Day=3, otherwise 0 encoding as the cleaning unit.
			switch (srcFolder.AutoPurge.Condition.Unit)
			{
				case FolderAttributes.Conditions.Units.Month:
					confirm = 1;
					break;
				case FolderAttributes.Conditions.Units.Week:
					confirm = 2;
					break;
				case FolderAttributes.Conditions.Units.Day:
					confirm = 3;
					break;
				default:
					confirm = 0;
					break;
			}
			if (destCfgFolder.uiPurgeUnit != confirm)
			{
				destCfgFolder.uiPurgeUnit = confirm;
				isUpdated = true;
			}

			return isUpdated;
		}

		#endregion

		/// <summary>
		/// Same single-flag pattern, writing uiSyncFolderName.
		/// </summary>
		private bool SetSyncFolderNameInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.SyncFolderName == null || srcFolder.Locked || srcFolder.SyncFolderName.Locked)
			{
				return false;
			}

			uint confirm;

			confirm = this.ConvertToUint(srcFolder.SyncFolderName.Enabled);
			if (destCfgFolder.uiSyncFolderName != confirm)
			{
				destCfgFolder.uiSyncFolderName = confirm;
				return true;
			}
			return false;
		}

		#region Enabled setting

		/// <summary>
		/// Turning a folder on is written straight through, but turning it off must first pass
		/// CanDisabled. When that refuses, destCfgFolder is left unchanged and false is returned.
		/// folderType is passed on so CanDisabled can pick its checks; FolderType.Unknown makes
		/// CanDisabled resolve the type itself.
		/// </summary>
		private bool SetEnabledInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder, FolderType folderType)
		{
			
			if (srcFolder.Enabled == null || srcFolder.Locked || srcFolder.Enabled.Locked)
			{
				return false;
			}

			// Only the disable direction is checked. On refusal CanDisabled also sets
			// srcFolder.Enabled.Enabled back to true, so the source model is reverted as well as
			// the option being left alone.
			if (srcFolder.Enabled.Enabled == false)
			{
				if (this.CanDisabled(srcFolder, folderType) == false)
				{
					return false;
				}
			}

			uint uiEnabled = this.ConvertToUint(srcFolder.Enabled.Enabled);
			if (destCfgFolder.uiEnabled != uiEnabled)
			{
				destCfgFolder.uiEnabled = uiEnabled;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Decides whether a folder may be deleted. It checks the folder's subtree against the
		/// rules for its kind and refuses any subfolder that still holds work items. On failure it
		/// shows the pending warning through ShowInvalidMessage before returning false, so the
		/// caller only needs the bool.
		/// </summary>
		private bool CanDeleted(FolderReference srcFolder)
		{
			// srcFolder is replaced by the reference GetPCFolderReference returns for it. A null
			// result, or one without an Enabled attribute, ends the check with false and no
			// message.
			GetPCFolderReference(out srcFolder, srcFolder,true);

			if (srcFolder == null || srcFolder.Enabled == null)
			{
				return false;
			}

			// The folder is looked up by ID to learn its type; without it the method returns false
			// without a message.
			DSS.FolderLib.Folder pFolder = GetFolder(srcFolder.IDString);
			if (pFolder == null)
			{
				return false;
			}

			FolderType folderType = pFolder.MyFolderType;
			// A subfolder is judged by its parent's type, e.g. a subfolder under FolderC runs the
			// FolderA-to-G checks. If no parent is found the type stays SubFolder, matches no
			// case, and result stays true.
			if (folderType == FolderType.SubFolder)
			{
				DSS.FolderLib.Folder pParentfolder = FileOperationUtilities.GetSubfoldersParent(pFolder, true);
				if (pParentfolder != null)
				{
					folderType = pParentfolder.MyFolderType;
				}
			}

			bool result = true;
			// Checks here receive false as bCheckByEnable, whereas CanDisabled runs the same
			// checks with true. Types without a case are not checked and keep result true.
			switch (folderType)
			{
				case FolderType.FolderA:
				case FolderType.FolderB:
				case FolderType.FolderC:
				case FolderType.FolderD:
				case FolderType.FolderE:
				case FolderType.FolderF:
				case FolderType.FolderG:
					if (myModuleType == ModuleType.DictationModule)
					{
						result = CheckFolderAtoGEnabled_DM(srcFolder, false);
					}
					else
					{
						result = CheckFolderAtoGEnabled_TM(srcFolder, false);
					}
					break;

				case FolderType.CustomFolder:
					if (myModuleType == ModuleType.DictationModule)
					{
						result = CheckCustomFolderEnabled_DM(srcFolder, false);
					}
					else
					{
						result = CheckCustomFolderEnabled_TM(srcFolder, false);
					}

					break;

				// For the inbox, the whole subtree including the inbox itself is collected before
				// checking.
				case FolderType.DictationInbox:
					ArrayList alFolders = new ArrayList();
					CollectChildIncludeMe(srcFolder, alFolders);
					result = CheckRoutingFolder(alFolders, false);
					break;
			}
			
			// Even when the type rules pass, a subfolder holding work items, itself or in any
			// descendant, blocks deletion with message 2382.
			if(result && srcFolder.FolderType == FolderType.SubFolder && CheckFileExistInFolder(srcFolder))
			{
				m_nInvalidMessageID = 2382;
				result = false;			
			}
			
			// ShowInvalidMessage only displays something if a check stored a message ID.
			if (result == false)
			{
				ShowInvalidMessage();				
			}
			
			return result;
		}

		/// <summary>
		/// Decides whether a folder may be turned off. Type-specific checks run first; if they pass
		/// and the folder or a descendant still holds work items, the user is asked to confirm.
		/// Each refusal after the null check sets srcFolder.Enabled.Enabled back to true, so the
		/// model shows the folder as enabled again.
		/// </summary>
		private bool CanDisabled(FolderReference srcFolder, FolderType folderType)
		{
			// With an Unknown type the folder is resolved again and its own FolderType used. If
			// resolution yields null, the type stays Unknown and the null check below returns
			// false.
			if (folderType == FolderType.Unknown)
			{
				GetPCFolderReference(out srcFolder, srcFolder,true);
				folderType = (srcFolder != null) ? srcFolder.FolderType : folderType;
			}

			// No revert is done on this path, since there is no Enabled attribute to reset.
			if (srcFolder == null || srcFolder.Enabled == null)
			{
				return false;
			}

			bool isEnabled = true;
			// RecordingTray and any type not listed need no check and stay allowed.
			switch (folderType)
			{
				case FolderType.DownloadTray:
					if (myModuleType == ModuleType.DictationModule)
					{
						isEnabled = CheckDownloadTray_DM(srcFolder, true);
					}
					else
					{
						isEnabled = CheckDownloadTray_TM(srcFolder, true);
					}
					break;

				case FolderType.FolderA:
				case FolderType.FolderB:
				case FolderType.FolderC:
				case FolderType.FolderD:
				case FolderType.FolderE:
				case FolderType.FolderF:
				case FolderType.FolderG:
					if (myModuleType == ModuleType.DictationModule)
					{
						isEnabled = CheckFolderAtoGEnabled_DM(srcFolder, true);
					}
					else
					{
						isEnabled = CheckFolderAtoGEnabled_TM(srcFolder, true);
					}
					break;

				case FolderType.CustomFolder:
					if (myModuleType == ModuleType.DictationModule)
					{
						isEnabled = CheckCustomFolderEnabled_DM(srcFolder, true);
					}
					else
					{
						isEnabled = CheckCustomFolderEnabled_TM(srcFolder, true);
					}
					break;

				case FolderType.RecordingTray:
					break;

				case FolderType.DictationInbox:
					isEnabled = CheckDictationInboxEnabled(srcFolder);
					break;

				// Finished, Backup and RecycleBox are judged by other folders' settings rather
				// than by this folder's subtree, e.g. the recycle box cannot be disabled while
				// some folder's auto cleaning uses MoveToRecycleBox.
				case FolderType.Finished:
					isEnabled = CheckAutoCollectionToFinished();
					break;

				case FolderType.Backup:
					isEnabled = CheckBackup();
					break;

				case FolderType.RecycleBox:
					if (myModuleType == ModuleType.DictationModule)
					{
						isEnabled = CheckCleanup_DM();
					}
					else
					{
						isEnabled = CheckCleanup_TM();
					}
					break;

				default:
					isEnabled = true;
					break;
			}

			// Existing work items do not block disabling outright: message 2387, or 2419 for an
			// AdaptationForwarded folder, asks Yes/No, and No cancels.
			if (isEnabled && CheckFileExistInFolder(srcFolder))
			{
				string message = Glossary.GetString(2387);
				if (srcFolder.FolderType == FolderType.AdaptationForwarded)
				{
					message = Glossary.GetString(2419);
				}

				// Answering No reverts and returns at once, skipping ShowInvalidMessage, so no
				// second dialog follows.
				if (MessageBox.Show(message, Glossary.GetString(1479), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					isEnabled = false;
					srcFolder.Enabled.Enabled = true;
					return isEnabled;
				}
			}

			// Reached when a type-specific check refused; the stored warning is shown and the
			// folder reverted to enabled.
			if (isEnabled == false)
			{
				ShowInvalidMessage();
				srcFolder.Enabled.Enabled = true;
			}

			return isEnabled;
		}

		/// <summary>
		/// Shows the message ID left by the last refusing check, with caption 1479. A value of -1
		/// means nothing is pending, and resetting to -1 afterwards keeps a later call from showing
		/// the same warning twice.
		/// </summary>
		private void ShowInvalidMessage()
		{
			if (m_nInvalidMessageID != -1)
			{
				MessageBox.Show(Glossary.GetString(m_nInvalidMessageID), Glossary.GetString(1479), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				m_nInvalidMessageID = -1;
			}
		}

		/// <summary>
		/// Depth-first, pre-order walk: the parent is added first, then each child's whole subtree
		/// in SubFolders order. For A with children B (which has child C) and D, the list becomes
		/// A, B, C, D.
		/// </summary>
		private void CollectChildIncludeMe(FolderReference parent, ArrayList aryFolders)
		{
			aryFolders.Add(parent);

			if (parent.SubFolders == null)
			{
				return;
			}

			foreach (FolderReference child in parent.SubFolders)
			{
				CollectChildIncludeMe(child, aryFolders);
			}
		}

		/// <summary>
		/// Same walk without the starting folder: for the A tree above it yields B, C, D.
		/// </summary>
		private void CollectChild(FolderReference parent, ArrayList aryFolders)
		{
			if (parent.SubFolders == null)
			{
				return;
			}

			foreach (FolderReference child in parent.SubFolders)
			{
				CollectChildIncludeMe(child, aryFolders);
			}
		}

		/// <summary>
		/// Dictation-module rules for a download tray, run over its descendants only, not the tray
		/// itself. Checks run in a fixed order and stop at the first refusal, whose stored message
		/// ID is left for the caller to show. The keep-recording check is given the tray itself
		/// rather than the list.
		/// </summary>
		private bool CheckDownloadTray_DM(FolderReference srcFolder, bool bCheckByEnable)
		{
			bool isEnabled = true;

			ArrayList alFolders = new ArrayList();
			CollectChild(srcFolder, alFolders);

			isEnabled = CheckAutoDownloadFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckDirectRecordingFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckVoiceRecognitionFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckAutoCollectionRule(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckKeepRecordingFileFolder(srcFolder, bCheckByEnable);

			return isEnabled;
		}

		/// <summary>
		/// Transcription-module version: it has no voice-recognition or keep-recording step and
		/// checks routing last.
		/// </summary>
		private bool CheckDownloadTray_TM(FolderReference srcFolder, bool bCheckByEnable)
		{
			bool isEnabled = true;

			ArrayList alFolders = new ArrayList();
			CollectChild(srcFolder, alFolders);

			isEnabled = CheckAutoDownloadFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckDirectRecordingFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckAutoCollectionRule(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckRoutingFolder(alFolders, bCheckByEnable);

			return isEnabled;
		}

		private bool CheckRoutingFolder(ArrayList aryFolders, bool bCheckByEnable)
		{
			bool bResult = true;
			string folderPath;

			foreach (FolderReference child in aryFolders)
			{
				folderPath = this.GetSelectFolderPath(child).ToLower();
			}
			return bResult;
		}

		/// <summary>
		/// Same sequence as the dictation-module download-tray check, but the list includes
		/// srcFolder itself.
		/// </summary>
		private bool CheckFolderAtoGEnabled_DM(FolderReference srcFolder, bool bCheckByEnable)
		{
			bool isEnabled = true;
			ArrayList alFolders = new ArrayList();
			CollectChildIncludeMe(srcFolder, alFolders);
			isEnabled = CheckAutoDownloadFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckDirectRecordingFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckVoiceRecognitionFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckAutoCollectionRule(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckKeepRecordingFileFolder(srcFolder, bCheckByEnable);

			return isEnabled;


		}
		/// <summary>
		/// Transcription-module rules for FolderA to G: auto download, auto collection, then
		/// routing, over the folder and its subtree.
		/// </summary>
		private bool CheckFolderAtoGEnabled_TM(FolderReference srcFolder, bool bCheckByEnable)
		{
			bool isEnabled = true;
			ArrayList alFolders = new ArrayList();
			CollectChildIncludeMe(srcFolder, alFolders);

			isEnabled = CheckAutoDownloadFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckAutoCollectionRule(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckRoutingFolder(alFolders, bCheckByEnable);

			return isEnabled;
		}

		/// <summary>
		/// Custom folders run the dictation-module checks with keep-recording before auto
		/// collection, the reverse of the FolderA-to-G order.
		/// </summary>
		private bool CheckCustomFolderEnabled_DM(FolderReference srcFolder, bool bCheckByEnable)
		{
			bool isEnabled = true;

			ArrayList alFolders = new ArrayList();
			CollectChildIncludeMe(srcFolder, alFolders);
			isEnabled = CheckAutoDownloadFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckDirectRecordingFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckVoiceRecognitionFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckKeepRecordingFileFolder(srcFolder, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckAutoCollectionRule(alFolders, bCheckByEnable);

			return isEnabled;
		}

		/// <summary>
		/// Runs the same three checks in the same order as the transcription-module FolderA-to-G
		/// version.
		/// </summary>
		private bool CheckCustomFolderEnabled_TM(FolderReference srcFolder, bool bCheckByEnable)
		{
			bool isEnabled = true;

			ArrayList alFolders = new ArrayList();
			CollectChildIncludeMe(srcFolder, alFolders);
			isEnabled = CheckAutoDownloadFolder(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckAutoCollectionRule(alFolders, bCheckByEnable);
			if (isEnabled == false)
			{
				return isEnabled;
			}

			isEnabled = CheckRoutingFolder(alFolders, bCheckByEnable);

			return isEnabled;
		}

		/// <summary>
		/// Used only by CanDisabled, it always passes true as bCheckByEnable, over the inbox and
		/// its subtree.
		/// </summary>
		private bool CheckDictationInboxEnabled(FolderReference srcFolder)
		{
			bool isEnabled = true;

			ArrayList alFolders = new ArrayList();
			CollectChildIncludeMe(srcFolder, alFolders);
			isEnabled = CheckAutoDownloadFolder(alFolders, true);
			if (isEnabled == false)
			{
				return isEnabled;
			}
			isEnabled = CheckRoutingFolder(alFolders, true);


			return isEnabled;
		}

		/// <summary>
		/// Passes if the download tray has at least one enabled direct subfolder whose FolderType
		/// differs from srcFolder's; otherwise it stores 1603 and returns false. For example, if
		/// srcFolder is a CustomFolder and the tray's only enabled child is also a CustomFolder,
		/// the check fails. A missing tray or a null SubFolders also fails.
		/// </summary>
		private bool CheckDownloadTrayFolder(FolderReference srcFolder)
		{
			bool bExist = false;
			FolderReference downloadTrayFolder;

			if (GetPCFolderReference(out downloadTrayFolder, FolderType.DownloadTray,true))
			{
				if (downloadTrayFolder != null && downloadTrayFolder.SubFolders != null)
				{
					foreach (FolderReference child in downloadTrayFolder.SubFolders)
					{
						// A child without an Enabled attribute counts as disabled.
						if (child.FolderType != srcFolder.FolderType && child.Enabled != null && child.Enabled.Enabled == true)
						{
							bExist = true;
							break;
						}

						if (bExist)
						{
							break;
						}
					}
				}
			}

			bool result = true;
			if (bExist == false)
			{
				m_nInvalidMessageID = 1603;
				result = false;			
			}

			return result;
		}

		/// <summary>
		/// Looks for another enabled custom folder directly under the dictation tray, skipping
		/// srcFolder by IDString; deeper subfolders are not searched. None found stores 1603.
		/// </summary>
		private bool CheckCustomFolder(FolderReference srcFolder)
		{
			bool bExist = false;
			FolderReference recordingTrayFolder;

			if (GetPCFolderReference(out recordingTrayFolder, FolderType.DictationTray, true))
			{
				if (recordingTrayFolder != null && recordingTrayFolder.SubFolders != null)
				{
					foreach (FolderReference child in recordingTrayFolder.SubFolders)
					{
						if (child.FolderType == FolderType.CustomFolder && child.Enabled != null && child.Enabled.Enabled == true && child.IDString != srcFolder.IDString)
						{
							bExist = true;
							break;
						}

						if (bExist)
						{
							break;
						}
					}
				}
			}

			bool result = true;
			if (bExist == false)
			{
				m_nInvalidMessageID = 1603;
				result = false;			
			}

			return result;
		}

		private bool CheckAutoDownloadFolder(ArrayList aryFolders, bool bCheckByEnable)
		{
			bool bResult = true;
			return bResult;
		}

		private bool CheckDirectRecordingFolder(ArrayList aryFolders, bool bCheckByEnable)
		{
			bool bResult = true;
			string folderPath;

			foreach (FolderReference child in aryFolders)
			{
				folderPath = this.GetSelectFolderPath(child).ToLower();
			}
			return bResult;
		}

		private bool CheckVoiceRecognitionFolder(ArrayList aryFolders, bool bCheckByEnable)
		{
			bool bResult = true;

			return bResult;
		}

		/// <summary>
		/// Passes when some other folder remains enabled. The download tray's subfolders are tried
		/// first, skipped when srcFolder is the download tray itself, and then other custom
		/// folders. Only when both fail does it return false with 1603.
		/// </summary>
		private bool CheckKeepRecordingFileFolder(FolderReference srcFolder, bool bCheckByEnable)
		{
			bool bResult = false;
			if (srcFolder.FolderType != FolderType.DownloadTray)
			{
				bResult = CheckDownloadTrayFolder(srcFolder);
			}

			if (bResult == false)
			{
				bResult = CheckCustomFolder(srcFolder);
			}

			bool result = true;
			if (bResult == false)
			{
				result = false;
				m_nInvalidMessageID = 1603;
			}

			return result;
		}

		private bool CheckAutoCollectionToFinished()
		{
			bool bResult = true;

			return bResult;
		}

		private bool CheckAutoCollectionRule(ArrayList aryFolders, bool bCheckByEnable)
		{
			bool bResult = true;

			return bResult;
		}

		/// <summary>
		/// The backup folder cannot be disabled while any backup is on, and a found backup means
		/// failure with message 1454. Both loops stop at the first folder found with backup
		/// enabled, among the dictation tray's custom folders and the download tray's subfolders.
		/// child.AutoBackup is dereferenced without a null check.
		/// </summary>
		private bool CheckBackup()
		{
			bool bExist = false;
			FolderReference recordingTrayFolder;

			if (GetPCFolderReference(out recordingTrayFolder, FolderType.DictationTray, true))
			{
				if (recordingTrayFolder != null && recordingTrayFolder.SubFolders != null)
				{
					foreach (FolderReference child in recordingTrayFolder.SubFolders)
					{
						if (child.FolderType == FolderType.CustomFolder)
						{
							if (child.AutoBackup.Enabled == true)
							{
								bExist = true;
								break;
							}
						}
					}
				}
			}

			if (bExist == false)
			{
				FolderReference downloadTrayFolder;

				if (GetPCFolderReference(out downloadTrayFolder, FolderType.DownloadTray, true))
				{
					if (downloadTrayFolder != null)
					{
						// The download tray's own backup flag is checked first; its subfolders are
						// scanned only when the tray itself has backup off.
						if (downloadTrayFolder.AutoBackup.Enabled == true)
						{
							bExist = true;
						}
						else if (downloadTrayFolder.SubFolders != null)
						{
							foreach (FolderReference child in downloadTrayFolder.SubFolders)
							{
								if (child.AutoBackup.Enabled == true)
								{
									bExist = true;
									break;
								}
							}
						}
					}
				}
			}

			bool result = true;
			if (bExist == true)
			{
				m_nInvalidMessageID = 1454;
				result = false;
			}

			return result;
		}

		/// <summary>
		/// The recycle box cannot be turned off while any searched folder has auto cleaning enabled
		/// with MoveToRecycleBox. The search order is: dictation-tray custom folders, the download
		/// tray, its subfolders, Sent Items, then Finished. The first match stores 1457 and returns
		/// false.
		/// </summary>
		private bool CheckCleanup_DM()
		{
			bool bExist = false;
			FolderReference recordingTrayFolder;

			if (bExist == false)
			{
				if (GetPCFolderReference(out recordingTrayFolder, FolderType.DictationTray, true))
				{
					if (recordingTrayFolder != null && recordingTrayFolder.SubFolders != null)
					{
						FolderAttributes.AutoCleaning autoCleaningIs;
						foreach (FolderReference child in recordingTrayFolder.SubFolders)
						{
							if (child.FolderType == FolderType.CustomFolder)
							{
								autoCleaningIs = child.AutoCleaning;
								// Cleaning that is enabled with any other option does not count as
								// a match.
								if (autoCleaningIs.Enabled == true && autoCleaningIs.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
								{
									bExist = true;
									break;
								}
							}
						}
					}
				}

				if (bExist == false)
				{
					FolderReference downloadTrayFolder;

					if (GetPCFolderReference(out downloadTrayFolder, FolderType.DownloadTray, true))
					{
						if (downloadTrayFolder != null)
						{
							FolderAttributes.AutoCleaning autoCleaningIs = downloadTrayFolder.AutoCleaning;
							if(autoCleaningIs.Enabled == true && autoCleaningIs.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
							{
								bExist = true;
							}
							else if (downloadTrayFolder.SubFolders != null)
							{
								foreach (FolderReference child in downloadTrayFolder.SubFolders)
								{
									autoCleaningIs = child.AutoCleaning;
									if (autoCleaningIs.Enabled == true && autoCleaningIs.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
									{
										bExist = true;
										break;
									}
								}
							}
						}
					}



					if (bExist == false)
					{
						FolderReference sentFolder;
						FolderReference finishedFolder;

						// Sent Items and Finished are looked up with false as the last
						// GetPCFolderReference argument, unlike the trays above.
						if (GetPCFolderReference(out sentFolder, FolderType.SentItem, false))
						{
							if (sentFolder != null)
							{
								FolderAttributes.AutoCleaning autoCleaningIs = sentFolder.AutoCleaning;
								if (autoCleaningIs.Enabled == true && autoCleaningIs.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
								{
									bExist = true;
								}
							}
						}

						if (bExist == false)
						{
							if (GetPCFolderReference(out finishedFolder, FolderType.Finished, false))
							{
								if (finishedFolder != null)
								{
									FolderAttributes.AutoCleaning autoCleaningIs = finishedFolder.AutoCleaning;
									if (autoCleaningIs.Enabled == true && autoCleaningIs.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
									{
										bExist = true;
									}
								}
							}
						}
					}
				}
			}

			bool result = true;
			if (bExist == true)
			{
				m_nInvalidMessageID = 1457;
				result = false;
			}

			return result;
		}

		/// <summary>
		/// The transcription module consults only Forwarded and then Finished; either having
		/// MoveToRecycleBox cleaning enabled refuses with 1457.
		/// </summary>
		private bool CheckCleanup_TM()
		{
			bool bExist = false;
			FolderReference forwordedFolder;
			FolderReference finishedFolder;
			if (bExist == false)
			{
				if (GetPCFolderReference(out forwordedFolder, FolderType.Forwarded, false))
				{
					if (forwordedFolder != null)
					{
						FolderAttributes.AutoCleaning autoCleaningIs = forwordedFolder.AutoCleaning;
						if (autoCleaningIs.Enabled == true && autoCleaningIs.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
						{
							bExist = true;
						}
					}
				}


				// Finished is looked up only when Forwarded did not match, because && stops at a
				// true bExist.
				if (bExist == false && GetPCFolderReference(out finishedFolder, FolderType.Finished, false))
				{
					if (finishedFolder != null)
					{
						FolderAttributes.AutoCleaning autoCleaningIs = finishedFolder.AutoCleaning;
						if (autoCleaningIs.Enabled == true && autoCleaningIs.Option == FolderAttributes.AutoCleaning.Options.MoveToRecycleBox)
						{
							bExist = true;
						}
					}
				}
			}

			bool result = true;
			if (bExist == true)
			{
				m_nInvalidMessageID = 1457;
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Recursively reports whether the folder or any descendant holds at least one work item; a
		/// null reference counts as empty. Custom folders and subfolders are found in the folder
		/// design by target path, all others by folder type. An unknown folder yields false.
		/// </summary>
		private bool CheckFileExistInFolder(FolderReference srcFolder)
		{
			if (srcFolder == null)
			{
				return false;
			}

			FolderManageInfo fminfo = null;
			if(srcFolder.FolderType == FolderType.CustomFolder || srcFolder.FolderType == FolderType.SubFolder)
			{
				fminfo = this.folderDesignFacade.GetFolder(srcFolder.TargetPath.PathIs);
			}
			else
			{
				fminfo = folderDesignFacade.GetFolder(srcFolder.FolderType);				
			}
			
			if(fminfo == null)
			{
				return false;
			}

			// Virtual folders skip their own work-item check, but their subfolders are still
			// searched. For example, a virtual parent with one real child holding 3 items returns
			// true.
			if (IsVirtualFolder(fminfo.InnerType) == false)
			{
				DSS.FolderLib.Folder folder = GetFolder(fminfo.FolderPath);
				if (folder != null && folder.WorkItems != null && folder.WorkItems.Count > 0)
				{
					return true;
				}
			}

			// Sub IDs are copied to an array before the loop. Each becomes a FolderReference
			// through CreateFolderReference, and the first one with files ends the search with
			// true.
			UInt32[] subIds = fminfo.SubFolders.ToArray();
			foreach (UInt32 subId in subIds )
			{
				FolderReference subFolder = null;
				CreateFolderReference(out subFolder, subId);
				if(CheckFileExistInFolder(subFolder))
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Same single-flag pattern, writing uiNotifiacation.
		/// </summary>
		private bool SetNotificationInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.Notification == null || srcFolder.Locked || srcFolder.Notification.Locked)
			{
				return false;
			}

			uint confirm = this.ConvertToUint(srcFolder.Notification.Enabled);
			if (destCfgFolder.uiNotifiacation != confirm)
			{
				destCfgFolder.uiNotifiacation = confirm;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same single-flag pattern, writing uiOwnership.
		/// </summary>
		private bool SetOwnershipInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.Ownership == null || srcFolder.Locked || srcFolder.Ownership.Locked)
			{
				return false;
			}

			uint confirm = this.ConvertToUint(srcFolder.Ownership.Enabled);

			if (destCfgFolder.uiOwnership != confirm)
			{
				destCfgFolder.uiOwnership = confirm;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies the password string only when it differs from the stored one, so an unchanged
		/// password reports no update.
		/// </summary>
		private bool SetPasswordInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.Password == null || srcFolder.Locked || srcFolder.Password.Locked)
			{
				return false;
			}

			if (destCfgFolder.strPassword != srcFolder.Password.PasswordIs)
			{
				destCfgFolder.strPassword = srcFolder.Password.PasswordIs;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The encryption format enum is stored by its numeric value and written only when that
		/// number differs.
		/// </summary>
		private bool SetEncryptionFormatInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.EncryptionFormat == null || srcFolder.Locked || srcFolder.EncryptionFormat.Locked)
			{
				return false;
			}

			if (destCfgFolder.uiEncryptionFormat != (uint)srcFolder.EncryptionFormat.EncryptionFormatIs)
			{
				destCfgFolder.uiEncryptionFormat = (uint)srcFolder.EncryptionFormat.EncryptionFormatIs;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same compare-then-copy pattern for the supported document type string.
		/// </summary>
		private bool SetSupprotDocumentTypeInfoToOption(OptionManagement.CfgFdFolder destCfgFolder, FolderReference srcFolder)
		{
			if (srcFolder.SupprotDocumentType == null || srcFolder.Locked || srcFolder.SupprotDocumentType.Locked)
			{
				return false;
			}

			if (destCfgFolder.strSupprotDocumentType != srcFolder.SupprotDocumentType.SupprotDocumentTypeIs)
			{
				destCfgFolder.strSupprotDocumentType = srcFolder.SupprotDocumentType.SupprotDocumentTypeIs;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps true to 1 and false to 0, the encoding used for every on/off field written above.
		/// </summary>
		private uint ConvertToUint(bool value)
		{
			if (value == false)
			{
				return 0;
			}
			return 1;
		}
	}
}
