/*
 * Reads and writes three groups of recorder settings: the author profile list, the per-folder
 * properties and the function button assignments. Each Get method reads from dvrSettingsForGet and
 * dvrCapabilities into one result object whose arrays line up by index. Each Set method obtains
 * dvrSettingsForSet on first use, stages values through a matching ...Data helper and then, unless
 * the option is NoUpdate, calls UpdateDvrSettings. The author and folder helpers first call their
 * Get counterpart so they only write fields the recorder reports as supported. Field-level
 * problems are gathered into one flag instead of stopping the write, and the helper's false result
 * surfaces as ErrorInvalidDataInRecorder only after the update has run.
 */
namespace DSS.DeviceOperation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    public partial class SystemInformationSinceVer3 : IDisposable
    {
        /// <summary>
        /// Retrieve the Author ID list
        /// </summary>
        /// <param name=”authorProfileInfo”>[out] Author profile list</param>
        /// <returns>Result code</returns>
        public ResultCode GetAuthorProfileList(out AuthorProfileList authorProfileInfo)
        {
            // The out object is created before the null check, so callers get a non-null
            // AuthorProfileList object even when ErrorFailedToOperationOnRecorderSettings is
            // returned.
            MethodBase baseMethod = MethodBase.GetCurrentMethod();
            authorProfileInfo = new AuthorProfileList();
            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(baseMethod, "dvrSettingsForGet == null");
                return ResultCode.ErrorFailedToOperationOnRecorderSettings;
            }
            // Each device value is read through Device.CatchAudioSdkReturnCode and cast to the
            // local enum; the cast keeps the numeric value unchanged, so OnOffSetting and
            // LockSetting members are matched to SDK values purely by number.
            authorProfileInfo.promptSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(() => { return this.dvrSettingsForGet.Advanced_AuthorList_SelectionPrompt; });
            authorProfileInfo.enableFilterSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(() => { return this.dvrSettingsForGet.Advanced_AuthorList_SelectionPrompt_EnableFilter; });
            authorProfileInfo.promptLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)this.dvrSettingsForGet.Advanced_AuthorList_SelectionPrompt_Lock; });
            // The maximum comes from dvrCapabilities and is read directly, not through
            // CatchAudioSdkReturnCode like the settings values around it.
            authorProfileInfo.numOfMaxAuthorProfileList = this.dvrCapabilities.Advanced_AuthorList_MaxCount;
            authorProfileInfo.numOfAuthorProfileList = Device.CatchAudioSdkReturnCode(() => { return this.dvrSettingsForGet.Advanced_AuthorList_CurrentEntryCount; });
            authorProfileInfo.activeAuthorProfileList = Device.CatchAudioSdkReturnCode(() => { return this.dvrSettingsForGet.Advanced_AuthorList_ActiveEntryNo; });
            authorProfileInfo.authorProfileLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)this.dvrSettingsForGet.Advanced_AuthorList_Lock; });
            var authorIDList = new List<string>();
            var priorityLevelList = new List<byte>();
            // When the current entry count equals 64250, no profiles are read and both arrays stay
            // empty; SetAuthorProfileListData compares against the same value before rewriting
            // slots.
            if (authorProfileInfo.numOfAuthorProfileList != 64250)
            {
                // Slots are read from 0 to count-1, so authorIDList[i] and priorityLevelList[i]
                // always describe the same slot; a count of 3 reads slots 0, 1 and 2.
                for (ushort i = 0; i < authorProfileInfo.numOfAuthorProfileList; i++)
                {
                    var authorProfile = this.dvrSettingsForGet.get_Advanced_AuthorList_AuthorProfile(i);
                    string id = authorProfile.id;
                    // A null ID becomes an empty string, and trailing spaces are then dropped, so
                    // "AB  " is returned as "AB" while leading spaces are kept.
                    id = id ?? "";
                    id = id.TrimEnd();
                    authorIDList.Add(id);
                    priorityLevelList.Add(authorProfile.priorityLevel);
                }
            }
            // Both arrays are assigned even when empty, so callers can read Length without a null
            // check.
            authorProfileInfo.authorIDList = authorIDList.ToArray();
            authorProfileInfo.priorityLevelList = priorityLevelList.ToArray();
            return ResultCode.Success;
        }

        /// <summary>
        /// Set the Author ID list
        /// </summary>
        /// <param name=”authorProfileInfo”>[in] Author profile list</param>
        /// <param name=”option”>[in] Apply strictness</param>
        /// <param name="setAuthorProfile">[in] [optional] Whether or not apply setting on author profile (ID+PL)</param>
        /// <returns>Result code</returns>
        public ResultCode SetAuthorProfileList(AuthorProfileList authorProfileInfo, UpdateOption option, bool setAuthorProfile = true)
        {
            // Stages the requested author settings on the set-side object, pushes them with
            // UpdateDvrSettings unless the option is NoUpdate, and raises AuthorIDChangeNotify
            // after a successful update.
            MethodBase baseMethod = MethodBase.GetCurrentMethod();
            // A null argument returns ErrorInvalidParam without logging and before any settings
            // object is touched.
            if (authorProfileInfo == null)
            {
                return ResultCode.ErrorInvalidParam;
            }
            // The set-side settings object is fetched only when the field is still null and is
            // then kept in the field, so later Set calls in this class reuse it.
            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(this.ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(baseMethod, "this.dvrSettingsForSet == null");
                    return ResultCode.ErrorFailedToOperationOnRecorderSettings;
                }
            }
            // Values are staged before the option is checked, so NoUpdate still writes them into
            // dvrSettingsForSet; UpdateDvrSettings is just not called, and Success comes back even
            // if staging reported bad data.
            bool setData = this.SetAuthorProfileListData(this.dvrSettingsForSet, authorProfileInfo, setAuthorProfile);
            if (option == UpdateOption.NoUpdate)
            {
                return ResultCode.Success;
            }
            try
            {
                // Any exception from the update is logged and returned as
                // ErrorFailedToUpdateRecorderSettings, and the change notification below is then
                // skipped.
                this.UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                return ResultCode.ErrorFailedToUpdateRecorderSettings;
            }
            // Subscribers are notified after a successful update with an empty string in the event
            // args; this happens even when staging found invalid data.
            if (this.AuthorIDChangeNotify != null)
            {
                var e = new AuthorIDChangeEventArgs("");
                this.AuthorIDChangeNotify(this, e);
            }
            // Invalid staged data is reported only after the update and the notification have both
            // already run.
            if (setData == false)
            {
                return ResultCode.ErrorInvalidDataInRecorder;
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// Writes the requested author settings into the given settings object, skipping any field
        /// whose current value reads as UnSupport. Current values come from GetAuthorProfileList,
        /// that is from dvrSettingsForGet, while writes go to the object passed in. Each write sits
        /// in its own try, so one failure does not stop the others; every problem sets the same
        /// flag, and the method returns false if any was seen.
        /// </summary>
        private bool SetAuthorProfileListData(OlyAudComLib.IOADvrSettings3 settings, AuthorProfileList authorProfileInfo, bool setAuthorProfile)
        {
            MethodBase baseMethod = MethodBase.GetCurrentMethod();

            AuthorProfileList currentAuthorProfileInfo;
            // Current values are read first to learn which fields the recorder supports; if that
            // read fails, nothing is written and false is returned.
            var resultCode = this.GetAuthorProfileList(
                out currentAuthorProfileInfo);
            if (resultCode != ResultCode.Success)
            {
                Logger.LogError(baseMethod,
                    "Error GetAuthorProfileList()=[{0}]",
                    resultCode.ToString());
                return false;
            }

            bool hasErrorFunctionUnavailable = false; // Error of the function is not available
            try
            {
                // Only a requested value of On turns the prompt on; Off or any other value writes
                // false.
                if (currentAuthorProfileInfo.promptSetting !=
                    OnOffSetting.UnSupport)
                {
                    settings.Advanced_AuthorList_SelectionPrompt =
                        authorProfileInfo.promptSetting == OnOffSetting.On
                        ? true : false;
                }
            }
            catch (Exception ex)
            {
                hasErrorFunctionUnavailable = true;
                Logger.LogError(baseMethod, ex);
            }
            try
            {
                if (currentAuthorProfileInfo.enableFilterSetting !=
                    OnOffSetting.UnSupport)
                {
                    // The filter is written while SelectionPrompt is temporarily true, and the
                    // prompt value read just before is then restored, leaving the prompt as the
                    // previous step set it.
                    var promptSetting =
                        settings.Advanced_AuthorList_SelectionPrompt;
                    settings.Advanced_AuthorList_SelectionPrompt = true;
                    settings.Advanced_AuthorList_SelectionPrompt_EnableFilter =
                        authorProfileInfo.enableFilterSetting == OnOffSetting.On
                        ? true : false;
                    settings.Advanced_AuthorList_SelectionPrompt =
                        promptSetting;
                }
            }
            catch (Exception ex)
            {
                hasErrorFunctionUnavailable = true;
                Logger.LogError(baseMethod, ex);
            }
            try
            {
                if (currentAuthorProfileInfo.promptLockSetting !=
                    LockSetting.UnSupport)
                {
                    // The lock is cast through byte into oaLock, carrying its numeric value over
                    // unchanged; the author list lock below is handled the same way.
                    settings.Advanced_AuthorList_SelectionPrompt_Lock =
                        (OlyAudComLib.oaLock)(byte)
                        authorProfileInfo.promptLockSetting;
                }
            }
            catch (Exception ex)
            {
                hasErrorFunctionUnavailable = true;
                Logger.LogError(baseMethod, ex);
            }
            try
            {
                if (currentAuthorProfileInfo.authorProfileLockSetting !=
                    LockSetting.UnSupport)
                {
                    settings.Advanced_AuthorList_Lock =
                        (OlyAudComLib.oaLock)(byte)
                        authorProfileInfo.authorProfileLockSetting;
                }
            }
            catch (Exception ex)
            {
                hasErrorFunctionUnavailable = true;
                Logger.LogError(baseMethod, ex);
            }

            // With setAuthorProfile false, IDs, priority levels and the active entry are left as
            // they are; only the prompt, filter and lock fields above are written.
            if (setAuthorProfile)
            {
                try
                {
                    // Slots are rewritten only when the current count is not 64250, matching the
                    // check in GetAuthorProfileList.
                    if (currentAuthorProfileInfo.numOfAuthorProfileList !=
                            64250)
                    {
                        var authorProfileMaxCount =
                            this.dvrCapabilities.Advanced_AuthorList_MaxCount;
                        // Lists longer than the capability maximum are flagged but still written
                        // up to the maximum and the rest dropped; a maximum of 10 with 12 IDs
                        // writes slots 0-9 and returns false.
                        if (authorProfileInfo.authorIDList.Length >
                            authorProfileMaxCount)
                        {
                            hasErrorFunctionUnavailable = true;
                        }
                        if (authorProfileInfo.priorityLevelList.Length >
                            authorProfileMaxCount)
                        {
                            hasErrorFunctionUnavailable = true;
                        }
                        // Every slot currently in use is first overwritten with a default profile,
                        // so a shorter new list leaves the leftover slots blank; with 5 current
                        // entries and 3 new IDs, slots 0-4 are cleared and then 0-2 are written.
                        OlyAudComLib.OA_AUTHORPROFILE temp =
                            new OlyAudComLib.OA_AUTHORPROFILE();
                        for (ushort n = 0;
                             n < currentAuthorProfileInfo.numOfAuthorProfileList && n < authorProfileMaxCount;
                             n++)
                        {
                            settings.set_Advanced_AuthorList_AuthorProfile(
                                n, temp);
                        }
                        // The walk is driven by the ID list and priorityLevelList is indexed with
                        // the same n, so a shorter priority array throws; the outer catch flags it
                        // and the remaining slots stay blank.
                        for (ushort n = 0;
                             n < authorProfileInfo.authorIDList.Length && n < authorProfileMaxCount;
                             n++)
                        {
                            OlyAudComLib.OA_AUTHORPROFILE authorProfile =
                                new OlyAudComLib.OA_AUTHORPROFILE();
                            string id = authorProfileInfo.authorIDList[n];
                            // An ID rejected by Device.CheckAuthorID with a limit of 16 is flagged
                            // and leaves the profile's id at its default, but the slot is still
                            // written with its priority level.
                            if (!Device.CheckAuthorID(id, 16))
                            {
                                hasErrorFunctionUnavailable = true;
                            }
                            else
                            {
                                authorProfile.id = id;
                            }
                            byte priorityLevel =
                                authorProfileInfo.priorityLevelList[n];
                            // Levels 0 to 15 are copied; a larger one such as 20 is flagged and
                            // left at the default, while the slot is still written.
                            if (priorityLevel < 0 || priorityLevel > 15)
                            {
                                hasErrorFunctionUnavailable = true;
                            }
                            else
                            {
                                authorProfile.priorityLevel = priorityLevel;
                            }
                            settings.set_Advanced_AuthorList_AuthorProfile(
                                n, authorProfile);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(baseMethod, ex);
                    hasErrorFunctionUnavailable = true;
                }
                // The active entry is checked against the caller's numOfAuthorProfileList, not the
                // ID array length; with a count of 3, active 3 passes and active 4 is flagged and
                // not written.
                if (authorProfileInfo.activeAuthorProfileList >
                    authorProfileInfo.numOfAuthorProfileList)
                {
                    hasErrorFunctionUnavailable = true;
                }
                else
                {
                    try
                    {
                        // The active entry is written, truncated to a byte, only when the device's
                        // current active value is not 64250.
                        if (currentAuthorProfileInfo.activeAuthorProfileList !=
                                64250)
                        {
                            settings.Advanced_AuthorList_ActiveEntryNo =
                                (byte)authorProfileInfo.activeAuthorProfileList;
                        }
                    }
                    catch (Exception ex)
                    {
                        hasErrorFunctionUnavailable = true;
                        Logger.LogError(baseMethod, ex);
                    }
                }
            }

            // False means at least one field was unsupported, out of range or threw; fields that
            // passed were still written to settings.
            if (hasErrorFunctionUnavailable)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieve the folder property
        /// </summary>
        /// <param name=”folderPropertyInfo”>[out] Folder property info</param>
        /// <returns>Result code</returns>
        public ResultCode GetFolderPropertyList(out FolderPropertyList folderPropertyInfo)
        {
            // Builds nine arrays lined up by index, one entry per folder, by walking the SDK
            // folder enum in order up to the capability folder count. Unlike GetAuthorProfileList,
            // the out value stays null when dvrSettingsForGet is missing.
            MethodBase baseMethod = MethodBase.GetCurrentMethod();
            folderPropertyInfo = null;

            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(
                    baseMethod, "IOADvrSettings3 interface is null");
                return ResultCode.ErrorFailedToOperationOnRecorderSettings;
            }

            folderPropertyInfo = new FolderPropertyList();

            bool hasError = false;

            // numOfEntry comes from capabilities and bounds how many folders are read;
            // SetFolderPropertyListData bounds its loop by the same capability value.
            folderPropertyInfo.numOfEntry =
                this.dvrCapabilities.Advanced_FolderPropertyList_FolderCount;
            var folderProperties = new List<EnableSetting>();
            var folderPropertyLockSettings = new List<LockSetting>();
            var folderNames = new List<string>();
            var folderAssignedWorkTypes = new List<int>();
            var deleteLockFlgs = new List<LockSetting>();
            var encryptionflgList = new List<OnOffSetting>();
            var encryptionFormatList = new List<EncryptionFormat>();
            var encryptionPasswardList = new List<string>();
            var voiceRecognitionProperties = new
                List<VoiceRecognitionSetting>();

            // Advertising more folders than the enum has names is logged and flagged, but reading
            // continues; the loop then ends when the enum runs out, so a capability of 6 with 5
            // names reads 5 folders and returns an error.
            int supportedDeviceFolderCount =
                Enum.GetNames(typeof(OlyAudComLib.oaDeviceFolder)).Length;
            if (folderPropertyInfo.numOfEntry > supportedDeviceFolderCount)
            {
                Logger.LogError(
                    baseMethod,
                    "folderPropertyInfo.numOfEntry > folderTypesCount");
                hasError = true;
            }

            try
            {
                ushort enumIndex = 0;
                // Enum.GetValues yields one value per name, and Distinct drops names that share a
                // value, so no folder is read twice; entry i of every array belongs to the i-th
                // distinct enum value.
                foreach (OlyAudComLib.oaDeviceFolder folder in Enum.GetValues(
                    typeof(OlyAudComLib.oaDeviceFolder)).Cast<OlyAudComLib.oaDeviceFolder>().Distinct())
                {
                    if (enumIndex >= folderPropertyInfo.numOfEntry)
                    {
                        break;
                    }

                    OlyAudComLib.OA_FOLDERPROPERTY sdkFp =
                        this.dvrSettingsForGet.
                            get_Advanced_FolderPropertyList_FolderProperty(folder);
                    // A zero enable field maps to Disable and any non-zero value to Enable;
                    // autoLock and encryption below follow the same zero versus non-zero rule.
                    if (sdkFp.enable == 0)
                    {
                        folderProperties.Add(EnableSetting.Disable);
                    }
                    else
                    {
                        folderProperties.Add(EnableSetting.Enable);
                    }

                    // The property lock is cast through byte, carrying the SDK number straight
                    // into LockSetting.
                    LockSetting folderPropertyLockSetting = (LockSetting)(byte)sdkFp.propertyLock;
                    folderPropertyLockSettings.Add(folderPropertyLockSetting);

                    // Names get the same null-to-empty and trailing-space trimming as author IDs.
                    string name = sdkFp.name;
                    name = name ?? "";
                    name = name.TrimEnd();
                    folderNames.Add(name);

                    // SDK worktype numbers are shifted down by one here and shifted back up in
                    // SetFolderPropertyListData; an SDK value of 3 is returned as 2, and 0 as -1.
                    int worktype = sdkFp.assignedWorktype - 1;
                    folderAssignedWorkTypes.Add(worktype);

                    if (sdkFp.autoLock == 0)
                    {
                        deleteLockFlgs.Add(LockSetting.Unlock);
                    }
                    else
                    {
                        deleteLockFlgs.Add(LockSetting.Lock);
                    }

                    if (sdkFp.encryption == 0)
                    {
                        encryptionflgList.Add(OnOffSetting.Off);
                    }
                    else
                    {
                        encryptionflgList.Add(OnOffSetting.On);
                    }

                    // The format stays UnSupport unless the capability mask has the High or
                    // Standard bit and the folder's level equals one of them;
                    // SetFolderPropertyListData skips encryption writes for any folder whose
                    // format reads UnSupport here.
                    OlyAudComLib.oaEncryptionLevels encryptionSupport =
                        this.dvrCapabilities.
                            Advanced_Security_FolderEncryption_Supported;
                    EncryptionFormat encryptionFormat =
                        EncryptionFormat.UnSupport;

                    bool encryptionHighSupport =
                        (((int)encryptionSupport &
                          (int)OlyAudComLib.oaEncryptionLevels.oaEncryptionLevels_High) >
                         0);
                    bool encryptionStdSupport =
                        (((int)encryptionSupport &
                          (int)OlyAudComLib.oaEncryptionLevels.oaEncryptionLevels_Standard) >
                         0);

                    // The two bits are combined with a non-short-circuit OR; both are already
                    // computed, so the result is the same as with ||.
                    if (encryptionHighSupport | encryptionStdSupport)
                    {
                        if (sdkFp.level ==
                            OlyAudComLib.oaEncryptionLevels.oaEncryptionLevels_High)
                        {
                            encryptionFormat = EncryptionFormat.High;
                        }
                        else if (
                            sdkFp.level ==
                            OlyAudComLib.oaEncryptionLevels.oaEncryptionLevels_Standard)
                        {
                            encryptionFormat = EncryptionFormat.Standard;
                        }
                    }

                    encryptionFormatList.Add(encryptionFormat);

                    // The password is stored exactly as read, with no null check or trimming,
                    // unlike the folder name.
                    encryptionPasswardList.Add(sdkFp.password);

                    // Voice recognition is cast through byte, keeping its numeric value.
                    VoiceRecognitionSetting voiceRec = (VoiceRecognitionSetting)(byte)sdkFp.voiceRecognition;
                    voiceRecognitionProperties.Add(voiceRec);
                    enumIndex++;
                }
            }
            catch (Exception ex)
            {
                // A failure partway through keeps the folders already read; the partial arrays are
                // still assigned below and ErrorFailedToGetRecorderSettings is returned.
                hasError = true;
                Logger.LogError(baseMethod, ex);
            }

            // The arrays are assigned whether or not an error occurred, so the result object holds
            // arrays even when an error code is returned.
            folderPropertyInfo.folderPropertyList =
                folderProperties.ToArray();
            folderPropertyInfo.folderPropertyLockSettingList =
                folderPropertyLockSettings.ToArray();
            folderPropertyInfo.folderNameList = folderNames.ToArray();
            folderPropertyInfo.assignedWorkTypeList =
                folderAssignedWorkTypes.ToArray();
            folderPropertyInfo.deleteLockFlgList = deleteLockFlgs.ToArray();
            folderPropertyInfo.encryptionflgList =
                encryptionflgList.ToArray();
            folderPropertyInfo.encryptionFormatList =
                encryptionFormatList.ToArray();
            folderPropertyInfo.encryptionPasswardList =
                encryptionPasswardList.ToArray();
            folderPropertyInfo.voiceRecognitionPropertyList =
                voiceRecognitionProperties.ToArray();

            if (hasError)
            {
                return ResultCode.ErrorFailedToGetRecorderSettings;
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// Set the folder property
        /// </summary>
        /// <param name=”folderPropertyInfo”>[in] Folder proprety info</param>
        /// <param name=”option”>[in] Apply strictness</param>
        /// <returns>Result code</returns>
        public ResultCode SetFolderPropertyList(
            FolderPropertyList folderPropertyInfo, UpdateOption option)
        {
            // Stages folder properties on the set-side object and pushes them unless the option is
            // NoUpdate; unlike SetAuthorProfileList, no change event is raised.
            MethodBase baseMethod = MethodBase.GetCurrentMethod();
            if (folderPropertyInfo == null)
            {
                return ResultCode.ErrorInvalidParam;
            }
            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(
                    this.ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(baseMethod,
                                    "this.dvrSettingsForSet == null");
                    return ResultCode.ErrorFailedToOperationOnRecorderSettings;
                }
            }
            // Staging happens before the option check, so NoUpdate returns Success whatever
            // SetFolderPropertyListData reported.
            bool setData = this.SetFolderPropertyListData(
                folderPropertyInfo);
            if (option == UpdateOption.NoUpdate)
            {
                return ResultCode.Success;
            }
            try
            {
                // An exception from the update is logged and returned as
                // ErrorFailedToUpdateRecorderSettings, taking precedence over invalid staged data.
                this.UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                return ResultCode.ErrorFailedToUpdateRecorderSettings;
            }
            if (setData == false)
            {
                return ResultCode.ErrorInvalidDataInRecorder;
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// For each folder index, builds a fresh OA_FOLDERPROPERTY from the caller's arrays, uses
        /// the current values from GetFolderPropertyList to decide which fields are supported, and
        /// writes it through this.dvrSettingsForSet, which SetFolderPropertyList fetches
        /// beforehand. A caller array that is too short is flagged and leaves that field at the
        /// struct default, but the folder is still written.
        /// </summary>
        private bool SetFolderPropertyListData(
            FolderPropertyList folderPropertyInfo)
        {
            MethodBase baseMethod = MethodBase.GetCurrentMethod();

            FolderPropertyList currentFolderPropertyInfo;
            var resultCode = this.GetFolderPropertyList(
                out currentFolderPropertyInfo);
            // If the current folder values cannot be read, no folder is written and false is
            // returned.
            if (resultCode != ResultCode.Success)
            {
                Logger.LogError(baseMethod,
                    "Error GetFolderPropertyList()=[{0}]",
                    resultCode.ToString());
                return false;
            }

            bool hasErrorFunctionUnavailable = false; // Error of the function is not available

            ushort folderTypesCount =
                this.dvrCapabilities.Advanced_FolderPropertyList_FolderCount;

            // A list longer than the capability count is flagged; the extra entries are never
            // visited by the loop below.
            if (folderPropertyInfo.folderPropertyList.Length > folderTypesCount)
            {
                Logger.LogError(baseMethod, "Folder properties count greater than capable folder count");
                hasErrorFunctionUnavailable = true;
            }
            // The loop runs for the smaller of numOfEntry and the capability count; numOfEntry 5
            // with capability 4 visits indexes 0 to 3, and numOfEntry 0 writes no folder.
            for (int i = folderPropertyInfo.numOfEntry, enumIndex = 0;
                 i > 0 && enumIndex < folderTypesCount;
                 i--, enumIndex++)
            {
                OlyAudComLib.OA_FOLDERPROPERTY sdkFp =
                    new OlyAudComLib.OA_FOLDERPROPERTY();
                // Index 0 maps to folder value 1, index 1 to value 2, and so on; the current-value
                // arrays from GetFolderPropertyList are indexed by the same enumIndex.
                var folderType = (OlyAudComLib.oaDeviceFolder)
                    Enum.ToObject(typeof(OlyAudComLib.oaDeviceFolder),
                                  enumIndex + 1);

                if (enumIndex >= folderPropertyInfo.folderPropertyList.Length)
                {
                    hasErrorFunctionUnavailable = true;
                }
                else if (folderPropertyInfo.folderPropertyList[enumIndex] ==
                         EnableSetting.Disable)
                {
                    sdkFp.enable = 0;
                }
                else
                {
                    // Enabled is written as -1 and disabled as 0; autoLock and encryption are
                    // written with the same two values.
                    sdkFp.enable = -1;
                }
                if (enumIndex >=
                    folderPropertyInfo.folderPropertyLockSettingList.Length)
                {
                    hasErrorFunctionUnavailable = true;
                }
                else if (currentFolderPropertyInfo.
                             folderPropertyLockSettingList[enumIndex] !=
                         LockSetting.UnSupport)
                {
                    // When the current lock is supported, the requested value is cast through
                    // byte; otherwise oaLock_Unsupported is written explicitly instead of leaving
                    // the default.
                    sdkFp.propertyLock =
                        (OlyAudComLib.oaLock)(byte)
                        folderPropertyInfo.
                            folderPropertyLockSettingList[enumIndex];
                }
                else
                {
                    sdkFp.propertyLock = OlyAudComLib.oaLock.oaLock_Unsupported;
                }

                if (enumIndex >= folderPropertyInfo.folderNameList.Length)
                {
                    hasErrorFunctionUnavailable = true;
                }
                else
                {
                    // Names are trimmed on both sides and must be 1 to 16 characters; "  Work  "
                    // is stored as "Work", while an all-space or 17-character name is flagged and
                    // left unset.
                    var name = folderPropertyInfo.folderNameList[enumIndex].
                        Trim();
                    if (name == "" || name.Length > 16)
                    {
                        hasErrorFunctionUnavailable = true;
                    }
                    else
                    {
                        sdkFp.name = name;
                    }
                }
                if (enumIndex >=
                    folderPropertyInfo.assignedWorkTypeList.Length)
                {
                    hasErrorFunctionUnavailable = true;
                }
                else
                {
                    // The caller's zero-based worktype is shifted up by one before the byte cast,
                    // reversing GetFolderPropertyList; 2 becomes 3 and -1 becomes 0.
                    sdkFp.assignedWorktype = (byte)
                        (folderPropertyInfo.assignedWorkTypeList[
                             enumIndex] + 1);
                }
                if (enumIndex >= folderPropertyInfo.deleteLockFlgList.Length)
                {
                    hasErrorFunctionUnavailable = true;
                }
                else if (folderPropertyInfo.deleteLockFlgList[enumIndex] ==
                         LockSetting.Unlock)
                {
                    sdkFp.autoLock = 0;
                }
                else
                {
                    sdkFp.autoLock = -1;
                }

                var sdkEncryptionFormatSupport =
                    this.dvrCapabilities.Advanced_Security_FolderEncryption_Supported;
                // The current format list comes from a successful GetFolderPropertyList, which
                // holds one entry per folder up to the capability count, matching this loop's
                // bound, so it is indexed without a length check.
                if (currentFolderPropertyInfo.encryptionFormatList[enumIndex] !=
                    EncryptionFormat.UnSupport)
                {
                    if (enumIndex >=
                        folderPropertyInfo.encryptionflgList.Length)
                    {
                        hasErrorFunctionUnavailable = true;
                    }
                    else
                    {
                        // The password defaults to empty; a null password array keeps it empty
                        // without a flag, while a short array or a password over 16 bytes in
                        // Encoding.Default is flagged and leaves it empty.
                        string pwd = "";
                        if (folderPropertyInfo.encryptionPasswardList != null)
                        {
                            if (enumIndex >=
                                folderPropertyInfo.encryptionPasswardList.Length)
                            {
                                hasErrorFunctionUnavailable = true;
                            }
                            else
                            {
                                var tmp =
                                    folderPropertyInfo.
                                        encryptionPasswardList[enumIndex];
                                if (
                                    System.Text.Encoding.Default.GetBytes(
                                        tmp).Length > 16)
                                {
                                    hasErrorFunctionUnavailable = true;
                                }
                                else
                                {
                                    pwd = tmp;
                                }
                            }
                        }

                        if (folderPropertyInfo.encryptionflgList[enumIndex] ==
                            OnOffSetting.On)
                        {
                            // Whether encryption is already on is read from dvrSettingsForSet, not
                            // from dvrSettingsForGet, and it decides whether a password is
                            // required.
                            var sdkFolderOperateEncrypttionSettings =
                                this.dvrSettingsForSet.
                                    get_Advanced_FolderPropertyList_FolderProperty(
                                        folderType);
                            // Turning encryption on from off needs a non-empty password; without
                            // one the folder is flagged and encryption stays at the struct
                            // default.
                            if (sdkFolderOperateEncrypttionSettings.
                                encryption == 0)    // off
                            {
                                // Then make sure to set password
                                if (pwd != "")
                                {
                                    sdkFp.encryption = -1;
                                    sdkFp.password = pwd;
                                }
                                else
                                {
                                    Logger.LogError(baseMethod, "Cannot set encryption on without a pasword");
                                    hasErrorFunctionUnavailable = true;
                                }
                            }
                            else
                            {
                                // When encryption is already on, an empty password keeps the
                                // folder's existing one, so other fields can be changed without
                                // resending it.
                                sdkFp.encryption = -1;
                                if (pwd == "")
                                {
                                    pwd = sdkFolderOperateEncrypttionSettings.password;
                                }
                                sdkFp.password = pwd;
                            }
                        }
                        else
                        {
                            // Turning encryption off still stores pwd, which is empty unless a
                            // valid password was supplied.
                            sdkFp.encryption = 0;
                            sdkFp.password = pwd;
                        }
                    }

                    // The requested level is only checked when the format array is long enough; a
                    // request of UnSupport matches neither branch and leaves level at the struct
                    // default.
                    if (enumIndex >=
                        folderPropertyInfo.encryptionFormatList.Length)
                    {
                        hasErrorFunctionUnavailable = true;
                    }
                    else if (
                        folderPropertyInfo.encryptionFormatList[enumIndex] ==
                        EncryptionFormat.High)
                    {
                        // A requested level is written only if the capability mask has that bit; a
                        // mask with only Standard and a request for High is flagged and level
                        // stays at the default.
                        OlyAudComLib.oaEncryptionLevels test =
                            OlyAudComLib.oaEncryptionLevels.
                                oaEncryptionLevels_High;
                        if ((sdkEncryptionFormatSupport & test) > 0)
                        {
                            sdkFp.level = test;
                        }
                        else
                        {
                            hasErrorFunctionUnavailable = true;
                        }
                    }
                    else if (
                        folderPropertyInfo.encryptionFormatList[enumIndex] ==
                        EncryptionFormat.Standard)
                    {
                        OlyAudComLib.oaEncryptionLevels test =
                            OlyAudComLib.oaEncryptionLevels.
                                oaEncryptionLevels_Standard;
                        if ((sdkEncryptionFormatSupport & test) > 0)
                        {
                            sdkFp.level = test;
                        }
                        else
                        {
                            hasErrorFunctionUnavailable = true;
                        }
                    }
                }
                else
                {
                    // For folders without encryption support, encryption is off, the password is
                    // empty, and level receives the whole capability mask value.
                    sdkFp.encryption = 0;
                    sdkFp.level = (OlyAudComLib.oaEncryptionLevels)sdkEncryptionFormatSupport;
                    sdkFp.password = string.Empty;
                }
                if (enumIndex >=
                    folderPropertyInfo.voiceRecognitionPropertyList.Length)
                {
                    hasErrorFunctionUnavailable = true;
                }
                else if (currentFolderPropertyInfo.
                             voiceRecognitionPropertyList[enumIndex] !=
                         VoiceRecognitionSetting.UnSupport)
                {
                    // Voice recognition follows the same pattern as the property lock: cast
                    // through byte when supported, otherwise the explicit Unsupported value.
                    sdkFp.voiceRecognition = (OlyAudComLib.oaFolderVoiceRecognition)(byte)
                        folderPropertyInfo.
                            voiceRecognitionPropertyList[enumIndex];
                }
                else
                {
                    sdkFp.voiceRecognition =
                        OlyAudComLib.
                            oaFolderVoiceRecognition.
                            oaFolderVoiceRecognition_Unsupported;
                }

                // Each folder is written in its own try, so a failure on one folder is flagged and
                // the loop carries on with the next.
                try
                {
                    this.dvrSettingsForSet.
                        set_Advanced_FolderPropertyList_FolderProperty(
                        folderType, sdkFp);
                }
                catch (Exception ex)
                {
                    hasErrorFunctionUnavailable = true;
                    Logger.LogError(baseMethod, ex);
                }
            }

            if (hasErrorFunctionUnavailable)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieve the function button setting
        /// </summary>
        /// <param name=”functionButton”>[out] Function button setting</param>
        /// <returns>Result code</returns>
        public ResultCode GetFunctionButtonSetting(out FunctionButtonSetting functionButton)
        {
            // Reads the slide switch and record button modes with their locks, then five per-mode
            // function lists, each holding one FunctionID per button in button order. The out
            // value stays null when dvrSettingsForGet is missing.
            MethodBase baseMethod = MethodBase.GetCurrentMethod();
            functionButton = null;
            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(baseMethod, "this.dvrSettingsForGet == null");
                return ResultCode.ErrorFailedToOperationOnRecorderSettings;
            }

            functionButton = new FunctionButtonSetting();

            byte slideSw = Device.CatchAudioSdkReturnCode(() => { return this.dvrSettingsForGet.Advanced_FunctionButton_SlideSwitchMode; });
            // The raw slide switch byte is converted by FunctionButtonSetting.ToSliderType rather
            // than by a direct enum cast.
            functionButton.slideButtonTypeSetting =
                FunctionButtonSetting.ToSliderType(slideSw);
            functionButton.slideButtonTypeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)this.dvrSettingsForGet.Advanced_FunctionButton_SlideSwitchMode_Lock; });
            // numOfFunctionButton comes from capabilities and bounds the button loop and all five
            // mode loops below.
            functionButton.numOfFunctionButton = this.dvrCapabilities.Advanced_FunctionButton_ButtonCount;
            functionButton.functionButtonListLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)this.dvrSettingsForGet.Advanced_FunctionButton_FunctionList_Lock; });

            functionButton.recButtonModeSetting = (RecButtonMode)Device.CatchAudioSdkReturnCode(() => { return (byte)this.dvrSettingsForGet.Advanced_FunctionButton_RecButtonMode; });
            functionButton.recButtonModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)this.dvrSettingsForGet.Advanced_FunctionButton_RecButtonMode_Lock; });

            // Please be extra carefull with the limits of the enumeration at the right.
            bool hasError = false;
            var buttons = new List<ButtonID>();
            // Positions 0, 1 and 2 map to CustomA, CustomB and CustomC; at a fourth position the
            // error is logged and the loop stops, so buttonIDList holds at most three entries.
            for (ushort i = 0; i < functionButton.numOfFunctionButton; i++)
            {
                ButtonID button = ButtonID.UnSupport;
                switch (i)
                {
                    case 0: button = ButtonID.CustomA; break;
                    case 1: button = ButtonID.CustomB; break;
                    case 2: button = ButtonID.CustomC; break;
                }

                if(button == ButtonID.UnSupport)
                {
                    Logger.LogError(baseMethod, "Invalid button count, functionButton.numOfFunctionButton=[{0}]",
                        functionButton.numOfFunctionButton.ToString());
                    break;
                }
                buttons.Add(button);
            }
            functionButton.buttonIDList = buttons.ToArray();

            // Each mode list is built in its own try, so a failure in one mode sets the error flag
            // but leaves the other lists filled; the loop still runs to numOfFunctionButton, so if
            // fewer button IDs were collected, buttons[i] throws and this list stays partial.
            var functionAtNewModeList = new List<FunctionID>();
            try
            {
                for (int i = 0; i < functionButton.numOfFunctionButton; i++)
                {
                    FunctionID functionId =
                        this.GetFunctionID(buttons[i],
                                           OlyAudComLib.oaFunctionButtonMode.oaFunctionButtonMode_New);
                    functionAtNewModeList.Add(functionId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                hasError = true;
            }
            // Partial lists are still assigned, and the method returns
            // ErrorFailedToGetRecorderSettings once all five modes have been tried.
            functionButton.functionAtNewModeList =
                functionAtNewModeList.ToArray();

            var functionAtStopModeList = new List<FunctionID>();
            try
            {
                for (int i = 0; i < functionButton.numOfFunctionButton; i++)
                {
                    FunctionID functionId =
                        this.GetFunctionID(
                            buttons[i],
                            OlyAudComLib.oaFunctionButtonMode.oaFunctionButtonMode_Stop);
                    functionAtStopModeList.Add(functionId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                hasError = true;
            }
            functionButton.functionAtStopModeList =
                functionAtStopModeList.ToArray();

            var functionAtListModeList = new List<FunctionID>();
            try
            {
                for (int i = 0; i < functionButton.numOfFunctionButton; i++)
                {
                    FunctionID functionId =
                        this.GetFunctionID(
                            buttons[i],
                            OlyAudComLib.oaFunctionButtonMode.oaFunctionButtonMode_List);
                    functionAtListModeList.Add(functionId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                hasError = true;
            }
            functionButton.functionAtListModeList =
                functionAtListModeList.ToArray();


            var functionAtRecModeList = new List<FunctionID>();
            try
            {
                for (int i = 0; i < functionButton.numOfFunctionButton; i++)
                {
                    FunctionID functionId =
                        this.GetFunctionID(
                            buttons[i],
                            OlyAudComLib.oaFunctionButtonMode.oaFunctionButtonMode_Rec);
                    functionAtRecModeList.Add(functionId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                hasError = true;
            }
            functionButton.functionAtRecModeList =
                functionAtRecModeList.ToArray();

            var functionAtPlayModeList = new List<FunctionID>();
            try
            {
                for (int i = 0; i < functionButton.numOfFunctionButton; i++)
                {
                    FunctionID functionId =
                        this.GetFunctionID(
                            buttons[i],
                            OlyAudComLib.oaFunctionButtonMode.oaFunctionButtonMode_Play);
                    functionAtPlayModeList.Add(functionId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                hasError = true;
            }
            functionButton.functionAtPlayModeList =
                functionAtPlayModeList.ToArray();

            if (hasError)
            {
                return ResultCode.ErrorFailedToGetRecorderSettings;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// The ButtonID is cast straight to oaButtonID, keeping its numeric value, and the returned
        /// byte is mapped by FunctionButtonSetting.ToFunctionID; exceptions pass through unchanged
        /// to the caller's try block, which flags that mode's list.
        /// </summary>
        private FunctionID GetFunctionID(ButtonID button, OlyAudComLib.oaFunctionButtonMode mode)
        {
            try
            {
                var oaButton = (OlyAudComLib.oaButtonID)button;
                return FunctionButtonSetting.ToFunctionID((byte)Device.CatchAudioSdkReturnCode(() => { return this.dvrSettingsForGet.get_Advanced_FunctionButton_FunctionList(oaButton, mode); }));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set the function button setting
        /// </summary>
        /// <param name=”functionButton”>[in] Function button setting</param>
        /// <param name=”option”>[in] Apply strictness</param>
        /// <returns>Result code</returns>
        public ResultCode SetFunctionButtonSetting(FunctionButtonSetting functionButton, UpdateOption option)
        {
            // Follows the same staging pattern as the other Set methods, but logs a null argument
            // before returning ErrorInvalidParam; no change event is raised.
            MethodBase baseMethod = MethodBase.GetCurrentMethod();
            if (functionButton == null)
            {
                Logger.LogError(baseMethod, "functionButton == null");
                return ResultCode.ErrorInvalidParam;
            }
            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(this.ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(baseMethod, "this.dvrSettingsForSet == null");
                    return ResultCode.ErrorFailedToOperationOnRecorderSettings;
                }
            }
            // Staging happens before the option check, so NoUpdate returns Success whatever
            // SetFunctionButtonSettingData returned.
            bool setData = this.SetFunctionButtonSettingData(this.dvrSettingsForSet, functionButton);
            if (option == UpdateOption.NoUpdate)
            {
                return ResultCode.Success;
            }
            try
            {
                // An exception from the update is logged and returned as
                // ErrorFailedToUpdateRecorderSettings before the staging result is considered.
                this.UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(baseMethod, ex);
                return ResultCode.ErrorFailedToUpdateRecorderSettings;
            }
            if (setData == false)
            {
                Logger.LogError(baseMethod, "setData == false");
                return ResultCode.ErrorInvalidDataInRecorder;
            }
            return ResultCode.Success;
        }
    }
}
