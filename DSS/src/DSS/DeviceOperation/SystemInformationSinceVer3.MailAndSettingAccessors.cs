/*
 * Reads and writes a device's advanced mail configuration through the OlyAudComLib settings
 * interfaces, and supplies many one-line getters for other device settings. That configuration
 * covers the mail profile list with its SMTP server, SMTP authentication and incoming-server
 * details, plus lock flags, the preset subject and message, the delete condition and the purge
 * days. GetAdvancedMail reads from the dvrSettingsForGet field into a new AdvancedMail object. The
 * public SetAdvancedMail fetches dvrSettingsForSet on first use, has the private overload write
 * the object into it, and then calls UpdateDvrSettings unless the option asks only to fill the
 * buffer. The private writer first calls GetAdvancedMail, so a write touches both settings fields
 * and fails early when dvrSettingsForGet is missing. Items are read and written in separate try
 * blocks, so one failure is logged while the others still run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DSS.DeviceOperation;

namespace DSS.DeviceOperation
{
    public partial class SystemInformationSinceVer3 : IDisposable
    {
        /// <summary>
        /// Advanced Mail情報取得
        /// </summary>
        /// <param name="advancedMail">取得したAdvanced Mail情報を格納するクラス</param>
        /// <returns>処理結果</returns>
        public ResultCode GetAdvancedMail(out AdvancedMail advancedMail)
        {
            // The out value is cleared first, so the early return on a missing settings object
            // hands the caller null.
            advancedMail = null;
            // myName is passed to every Logger.LogError call in this method so each log entry is
            // tagged with it.
            MethodBase myName = MethodBase.GetCurrentMethod();

            // With no settings object to read from, nothing is created, and the caller gets null
            // together with CallAPIFailureDvrSettingNull.
            if (dvrSettingsForGet == null)
            {
                Logger.LogError(myName, "dvrSettingsForGet == null");
                return ResultCode.CallAPIFailureDvrSettingNull;
            }

            try
            {
                // The object is created before any read. If the outer catch fires later, the
                // caller still receives this object together with GetAdvancedMailFailed, filled
                // only up to the read that failed.
                advancedMail = new AdvancedMail();

                // Mail Profile List Setting ロック有無取得
                Func<byte> getAdvancedMailListLock = () => { return (byte)dvrSettingsForGet.Advanced_MailProfileList_Lock; };
                // The lock is read through a Func passed to Device.CatchAudioSdkReturnCode, and
                // the byte result is cast to LockSetting. The private SetAdvancedMail compares
                // this value with LockSetting.UnSupport to decide whether to write the lock back.
                advancedMail.emailProfileLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(getAdvancedMailListLock);

                // Mail Profile List 取得メインループ
                for (ushort profileIndex = 0; profileIndex < dvrSettingsForGet.Advanced_MailProfileList_EntryCount; profileIndex++)
                {
                    // Each profile is read in its own try, so a failed entry is logged and
                    // skipped. The list can then be shorter than the entry count, and list
                    // positions stop matching device indexes. For example, if entry 1 of 3 fails,
                    // list index 1 holds device entry 2.
                    try
                    {
                        ProfileList profileList = new ProfileList();
                        // The name and the other per-profile values below are read by the loop's
                        // ushort index. Any of these reads throwing abandons the whole profile.
                        profileList.profileName = dvrSettingsForGet.get_Advanced_MailProfileList_ProfileName(profileIndex);
                        profileList.profileListAuthorId = dvrSettingsForGet.get_Advanced_MailProfileList_AuthorId(profileIndex);
                        // For 0xFFFF no author lookup is done, and authorId keeps whatever
                        // ProfileList sets by default. Any other value is passed to the author
                        // list getter, and only the id of the returned profile is kept, so both
                        // values are carried in the result.
                        if (profileList.profileListAuthorId != 0xFFFF)
                        {
                            profileList.authorId = dvrSettingsForGet.get_Advanced_AuthorList_AuthorProfile(profileList.profileListAuthorId).id;
                        }
                        // The mail address is read directly, without going through
                        // CatchAudioSdkReturnCode.
                        profileList.emailAddress = dvrSettingsForGet.get_Advanced_MailProfileList_MailAddress(profileIndex);
                        // The default-constructed struct is replaced by the getter's result on the
                        // next line. Its server name, port and security type are then copied out
                        // field by field, with the security byte cast to ProfileSecurityType.
                        var serverRInformation = new OlyAudComLib.OA_PROFILE_SERVER_INFORMATION();
                        serverRInformation = dvrSettingsForGet.get_Advanced_MailProfileList_ServerInformation(profileIndex);
                        profileList.serverName = serverRInformation.serverName;
                        profileList.port = serverRInformation.port;
                        profileList.securityType = (ProfileSecurityType)serverRInformation.securityType;
                        // The SMTP authentication flag and its type go through
                        // Device.CatchAudioSdkReturnCode like the lock values. They are then cast
                        // to OnOffSetting and ProfileSMTPAuthenticationType.
                        Func<bool> getMailProfileListSMTPAuthentication = () => { return dvrSettingsForGet.get_Advanced_MailProfileList_SMTPAuthentication(profileIndex); };
                        profileList.authentication = (OnOffSetting)Device.CatchAudioSdkReturnCode(getMailProfileListSMTPAuthentication);
                        Func<byte> getMailProfileListSMTPAuthenticationType = () => { return (byte)dvrSettingsForGet.get_Advanced_MailProfileList_SMTPAuthenticationType(profileIndex); };
                        profileList.logonType = (ProfileSMTPAuthenticationType)Device.CatchAudioSdkReturnCode(getMailProfileListSMTPAuthenticationType);
                        // Logon and incoming-server details are read for every profile whatever
                        // its authentication type. The private SetAdvancedMail writes back only
                        // the block that matches logonType.
                        var logonInformation = new OlyAudComLib.OA_PROFILE_SMTPAUTH_LOGON();
                        logonInformation = dvrSettingsForGet.get_Advanced_MailProfileList_LogonInformation(profileIndex);
                        profileList.logonUsingAccountName = logonInformation.userName;
                        profileList.logonUsingPassword = logonInformation.password;
                        var incomingServer = new OlyAudComLib.OA_PROFILE_SMTPAUTH_INCOMING();
                        incomingServer = dvrSettingsForGet.get_Advanced_MailProfileList_IncomingServer(profileIndex);
                        // All five incoming-server fields are copied as returned, with the
                        // security byte cast to ProfileSecurityType.
                        profileList.incomingServerName = incomingServer.serverName;
                        profileList.incomingPort = incomingServer.port;
                        profileList.incomingSecurityType = (ProfileSecurityType)incomingServer.securityType;
                        profileList.incomingAccountName = incomingServer.userName;
                        profileList.incomingPassword = incomingServer.password;

                        // This line is reached only when every read for this profile succeeded, so
                        // a partly read profile is never added.
                        advancedMail.profileList.Add(profileList);
                    }
                    catch (Exception exception)
                    {
                        // Only logged, so the caller cannot tell from the result code that a
                        // profile was dropped.
                        Logger.LogError(myName, exception);
                        continue;
                    }
                }

                // Mail Preset Setting ロック有無取得
                Func<byte> getMailPresetLock = () => { return (byte)dvrSettingsForGet.Advanced_Mail_Preset_Lock; };
                // The preset lock is read like the profile-list lock. An exception reaching this
                // line is not caught per item: it ends the method through the outer catch and
                // leaves the later fields unread.
                advancedMail.mailPresetLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(getMailPresetLock);

                // Mail Subject 取得
                try
                {
                    // Subject and message each have their own try, so a failed read is logged,
                    // that field keeps its default, and the remaining reads continue.
                    advancedMail.mailPresetSubject = dvrSettingsForGet.Advanced_Mail_Subject;
                }
                catch (Exception exception)
                {
                    Logger.LogError(myName, exception);
                }

                // Mail Message 取得
                try
                {
                    // A failure here leaves mailPresetMessage at its default. The private writer
                    // then sends that default value back to the device, because the message has no
                    // support check.
                    advancedMail.mailPresetMessage = dvrSettingsForGet.Advanced_Mail_Message;
                }
                catch (Exception exception)
                {
                    Logger.LogError(myName, exception);
                }

                // Mail Delete Setting ロック有無取得
                Func<byte> getMailDeleteLock = () => { return (byte)dvrSettingsForGet.Advanced_Mail_Delete_Lock; };
                // The delete lock is cast to LockSetting, and the private writer checks it against
                // UnSupport.
                advancedMail.mailDeleteLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(getMailDeleteLock);

                // Mail Delete Setting 取得
                Func<byte> getMailDelete = () => { return (byte)dvrSettingsForGet.Advanced_Mail_Delete_Condition; };
                // When this reads as SendDeleteCondition.UnSupport, the private SetAdvancedMail
                // does not write the delete condition back.
                advancedMail.mailDeleteSetting = (SendDeleteCondition)Device.CatchAudioSdkReturnCode(getMailDelete);

                // Mail Purge Days Setting 取得
                Func<ushort> getPurgeDays = () => { return dvrSettingsForGet.Advanced_Mail_Delete_PurgeDays; };
                // No cast is needed: the generic call returns the ushort produced by the
                // Func<ushort>, and the value is stored directly.
                advancedMail.deletePurgeDays = Device.CatchAudioSdkReturnCode(getPurgeDays);
            }
            catch (Exception exception)
            {
                // Logged before returning; the out object still holds whatever had been filled so
                // far.
                Logger.LogError(myName, exception);
                return ResultCode.GetAdvancedMailFailed;
            }
            // Returns Success even when single profiles, the subject or the message failed to
            // read, since those failures were only logged.
            return ResultCode.Success;
        }

        /// <summary>
        /// Advanced Mail情報設定
        /// </summary>
        /// <param name="advancedMail">設定したいAdvancedMailの情報</param>
        /// <param name="option">更新オプション</param>
        /// <returns>処理結果</returns>
        public ResultCode SetAdvancedMail(AdvancedMail advancedMail, UpdateOption option)
        {
            // Used to tag the log entries written by this method.
            MethodBase myName = MethodBase.GetCurrentMethod();

            // Checked before any settings fetch, so a null argument never triggers a fetch of
            // dvrSettingsForSet.
            if (advancedMail == null)
            {
                Logger.LogError(myName, "advancedMail == null");
                return ResultCode.ArgumentIsNUL;
            }

            // The set-side settings object is fetched from ioaDvr on first use and kept in the
            // field, so later set calls write into the same object.
            if (dvrSettingsForSet == null)
            {
                dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                // If the fetch yields null, the field stays null and the next call tries the fetch
                // again.
                if (dvrSettingsForSet == null)
                {
                    Logger.LogError(myName, "this.dvrSettingsForSet == null");
                    return ResultCode.CallAPIFailureDvrSettingNull;
                }
            }

            // Writes into dvrSettingsForSet; false means the current values could not be read or
            // at least one item failed. Exceptions from the profile-clearing loop are caught in
            // neither method and reach the caller.
            bool setData = SetAdvancedMail(dvrSettingsForSet, advancedMail);

            // Returns before UpdateDvrSettings and before setData is looked at, leaving the
            // written values in dvrSettingsForSet to be sent by a later call.
            if (option == UpdateOption.OnlySetAtBuff)
            {
                return ResultCode.Success;
            }
            try
            {
                // Runs even when setData is false, so the items that were written are still sent.
                // A send failure is reported as SetInformationSendErr in preference to the write
                // result.
                UpdateDvrSettings();
            }
            catch (Exception exception)
            {
                Logger.LogError(myName, exception);
                return ResultCode.SetInformationSendErr;
            }

            // Example: the subject is written but one profile throws. The buffer is sent anyway,
            // and this call then returns CallAPIFailureSetAdvancedMailError.
            if (!setData)
            {
                Logger.LogError(myName, "setData == false");
                return ResultCode.CallAPIFailureSetAdvancedMailError;
            }
            return ResultCode.Success;
        }

        #region private 情報設定
        /// <summary>
        /// Advanced Mail情報設定
        /// </summary>
        /// <param name="settings">設定対象のDVR設定データ</param>
        /// <param name="advancedMail">設定したいAdvancedMailの情報</param>
        /// <returns>OAのIF戻り値</returns>
        private bool SetAdvancedMail(OlyAudComLib.IOADvrSettings3 settings, AdvancedMail advancedMail)
        {
            // Used to tag the log entries written by this method.
            MethodBase myName = MethodBase.GetCurrentMethod();

            AdvancedMail tempAdvancedMail;
            // Reads current values through dvrSettingsForGet, not the settings parameter, to learn
            // which lock and delete settings report UnSupport. If that read fails, nothing is
            // written and false is returned.
            var getResult = GetAdvancedMail(out tempAdvancedMail);
            if (getResult != ResultCode.Success)
            {
                Logger.LogError(myName, "Error SetAdvancedDownload()=[{0}]", getResult.ToString());
                return false;
            }



            // Setting項目のロック有無設定
            bool anyRetryTarget = false;

            // Mail Profile List Setting ロック有無設定
            try
            {
                // The lock is written only when the current reading is not UnSupport; otherwise
                // the caller's value for this item is ignored. Each item has its own try, so a
                // failure is logged, sets anyRetryTarget and does not stop the remaining writes.
                if (tempAdvancedMail.emailProfileLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_MailProfileList_Lock =
                    (byte)advancedMail.emailProfileLockSetting;
                }
            }
            catch (Exception exception)
            {
                // Failures are not rethrown; they only turn the final result to false.
                Logger.LogError(myName, exception);
                anyRetryTarget = true;
            }

            // Mail Preset Setting ロック有無設定
            try
            {
                // Same rule as the profile-list lock: the write is guarded by the value just read
                // back, not by the caller's value.
                if(tempAdvancedMail.mailPresetLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_Mail_Preset_Lock =
                    (byte)advancedMail.mailPresetLockSetting;
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(myName, exception);
                anyRetryTarget = true;
            }

            // Mail Subject 設定
            try
            {
                // Subject, message and purge days have no UnSupport check and are always written
                // from the caller's object.
                settings.Advanced_Mail_Subject =
                       advancedMail.mailPresetSubject;
            }
            catch (Exception exception)
            {
                Logger.LogError(myName, exception);
                anyRetryTarget = true;
            }

            // Mail Message 設定
            try
            {
                settings.Advanced_Mail_Message =
                       advancedMail.mailPresetMessage;
            }
            catch (Exception exception)
            {
                Logger.LogError(myName, exception);
                anyRetryTarget = true;
            }

            // Mail Delte Setting ロック有無設定
            try
            {
                // The delete lock follows the same supported-only rule as the other two locks.
                if (tempAdvancedMail.mailDeleteLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_Mail_Delete_Lock =
                    (byte)advancedMail.mailDeleteLockSetting;
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(myName, exception);
                anyRetryTarget = true;
            }

            // Mail Delet Sendting 設定
            try
            {
                // The condition is guarded by the current SendDeleteCondition reading rather than
                // by a lock value. A device reporting UnSupport keeps its existing condition.
                if(tempAdvancedMail.mailDeleteSetting != SendDeleteCondition.UnSupport)
                {
                    settings.Advanced_Mail_Delete_Condition =
                    (byte)advancedMail.mailDeleteSetting;
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(myName, exception);
                anyRetryTarget = true;
            }

            // Mail Purge Days setting 設定
            try
            {
                // Purge days are written as given; no range is checked here.
                settings.Advanced_Mail_Delete_PurgeDays =
                       advancedMail.deletePurgeDays;
            }
            catch (Exception exception)
            {
                Logger.LogError(myName, exception);
                anyRetryTarget = true;
            }

            // Profile をNONE設定します。ここから、上書のため常にエントリーの先頭を指定します。
            var mailProfileListCount = settings.Advanced_MailProfileList_EntryCount;
            // The count is taken once before the loop, and each pass writes an empty name to index
            // 0 rather than to pindex. With 3 entries, index 0 receives three such writes. This
            // loop is not in a try, so an exception here leaves both methods without a result
            // code.
            for (ushort pindex = 0; pindex < mailProfileListCount; pindex++)
                settings.set_Advanced_MailProfileList_ProfileName(0, String.Empty);

            // メモ増減に対応するには、まず、指定数になるようdeleteかcreateし、個別にAuthor設定を行うこと
            // フォルダと違ってリブートで削除しないと数が減らせないので、AdvMailしか弄れない場合、Credit等の影響で増減できません
            for (ushort profileIndex = 0; profileIndex < advancedMail.profileList.Count; profileIndex++)
            {
                // Profiles are written to indexes 0 to Count-1 in list order. A failure in one
                // profile is logged and sets anyRetryTarget, the rest of that profile's writes are
                // skipped, and the next profile is still attempted.
                try
                {
                    // Profile 名を先にみとめないと、Author系が認められない。
                    settings.set_Advanced_MailProfileList_ProfileName(profileIndex,
                       advancedMail.profileList[profileIndex].profileName);
                    // profileListAuthorId is written back as stored. The authorId that
                    // GetAdvancedMail looks up is not written.
                    settings.set_Advanced_MailProfileList_AuthorId(profileIndex,
                        advancedMail.profileList[profileIndex].profileListAuthorId);

                    // The address is written without any format check in this method.
                    settings.set_Advanced_MailProfileList_MailAddress(profileIndex,
                       advancedMail.profileList[profileIndex].emailAddress);
                    // A fresh server struct is built from the profile fields, with the security
                    // type cast back to byte.
                    OlyAudComLib.OA_PROFILE_SERVER_INFORMATION serverInformation = new OlyAudComLib.OA_PROFILE_SERVER_INFORMATION();
                    serverInformation.serverName = advancedMail.profileList[profileIndex].serverName;
                    serverInformation.port = advancedMail.profileList[profileIndex].port;
                    serverInformation.securityType = (byte)advancedMail.profileList[profileIndex].securityType;
                    settings.set_Advanced_MailProfileList_ServerInformation(profileIndex,
                        serverInformation);

                    // Written as a bool that is true only for OnOffSetting.On.
                    settings.set_Advanced_MailProfileList_SMTPAuthentication(profileIndex,
                       advancedMail.profileList[profileIndex].authentication == OnOffSetting.On);
                    // SMTP認証者の設定
                    if (advancedMail.profileList[profileIndex].authentication == OnOffSetting.On)
                    {
                        // With authentication on, logonType decides which single credential block
                        // is written. Any type other than SMTP or POP_SMTP writes neither, and
                        // with authentication off both blocks on the device are left untouched.
                        if (advancedMail.profileList[profileIndex].logonType == ProfileSMTPAuthenticationType.SMTP)
                        {
                            // Only the account name and password are carried into the logon
                            // struct.
                            OlyAudComLib.OA_PROFILE_SMTPAUTH_LOGON logonInformation = new OlyAudComLib.OA_PROFILE_SMTPAUTH_LOGON();
                            logonInformation.userName = advancedMail.profileList[profileIndex].logonUsingAccountName;
                            logonInformation.password = advancedMail.profileList[profileIndex].logonUsingPassword;
                            settings.set_Advanced_MailProfileList_LogonInformation(profileIndex,
                                logonInformation);
                        }
                        else if (advancedMail.profileList[profileIndex].logonType == ProfileSMTPAuthenticationType.POP_SMTP)
                        {
                            // The incoming server struct is rebuilt from the five incoming fields
                            // of the profile, with the security type cast back to byte.
                            OlyAudComLib.OA_PROFILE_SMTPAUTH_INCOMING incomingServer = new OlyAudComLib.OA_PROFILE_SMTPAUTH_INCOMING();
                            incomingServer.serverName = advancedMail.profileList[profileIndex].incomingServerName;
                            incomingServer.port = advancedMail.profileList[profileIndex].incomingPort;
                            incomingServer.securityType = (byte)advancedMail.profileList[profileIndex].incomingSecurityType;
                            incomingServer.userName = advancedMail.profileList[profileIndex].incomingAccountName;
                            incomingServer.password = advancedMail.profileList[profileIndex].incomingPassword;
                            settings.set_Advanced_MailProfileList_IncomingServer(profileIndex,
                                incomingServer);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogError(myName, exception);
                    anyRetryTarget = true;
                }
            }

            // False when any item in this method threw, even if all the others were written.
            if (anyRetryTarget)
            {
                return false;
            }
            return true;
        }
        #endregion private 情報設定

        #region private 情報取得
        /// <summary>Media Type ロック有無の取得</summary>
        private byte MediaType_Lock()
        {
            // These getters cast the settings value to the return type and do not check
            // dvrSettingsForGet for null. Calling one before that field is set throws
            // NullReferenceException.
            return (byte)dvrSettingsForGet.Menu_General_MediaType_Lock;
        }

        /// <summary>Media Type取得</summary>
        private byte MediaType()
        {
            // Same pattern: the value is narrowed to byte by cast.
            return (byte)dvrSettingsForGet.Menu_General_MediaType;
        }

        /// <summary>Advanced File Access Priority 取得</summary>
        private byte AdvancedFileAccessPriority()
        {
            // No cast, since the property value is returned as a byte directly.
            return dvrSettingsForGet.Advanced_General_PriorityLevel;
        }

        /// <summary>USB mode 取得</summary>
        private uint USBMode()
        {
            // Returned as uint rather than byte, unlike most getters here.
            return (uint)dvrSettingsForGet.Menu_General_USBMode;
        }

        /// <summary>USB mode ロック有無取得</summary>
        private byte USBMode_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_General_USBMode_Lock;
        }

        /// <summary>Media Type ロック有無の取得</summary>
        private byte MediaType_LockSetting()
        {
            // Reads the same property as MediaType_Lock, so both return the same value.
            return (byte)dvrSettingsForGet.Menu_General_MediaType_Lock;
        }

        /// <summary>Beep Sound 取得</summary>
        private uint BeepSound()
        {
            // Returned as uint like USBMode.
            return (uint)dvrSettingsForGet.Menu_General_BeepSound;
        }

        /// <summary>Enable Beep ロック有無取得</summary>
        private byte EnableBeep_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_General_EnableBeep_Lock;
        }

        /// <summary>Power Save Mode 取得</summary>
        private byte PowerSaveMode()
        {
            return (byte)dvrSettingsForGet.Menu_General_PowerSaveMode;
        }

        /// <summary>Power Save Mode ロック取得</summary>
        private byte PowerSaveMode_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_General_PowerSaveMode_Lock;
        }

        /// <summary>Review Skip　取得</summary>
        private byte ReviewSkip()
        {
            return (byte)dvrSettingsForGet.Menu_General_ReviewSkip;
        }

        /// <summary>Review Skip ロック有無取得</summary>
        private byte ReviewSkip_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_General_ReviewSkip_Lock;
        }

        /// <summary>Volume　取得</summary>
        private byte Volume()
        {
            // No cast; the property already yields a byte.
            return dvrSettingsForGet.Menu_General_Volume;
        }

        /// <summary>Cuereview Sound 取得</summary>
        private bool CuereviewSound()
        {
            // A plain bool flag with no cast.
            return dvrSettingsForGet.Menu_General_CueReview_Sound;
        }

        /// <summary>Cuereview Sound ロック有無取得</summary>
        private byte CuereviewSound_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_General_CueReview_Lock;
        }

        /// <summary> Cuereview Speed 取得</summary>
        private byte CuereviewSpeed()
        {
            return (byte)dvrSettingsForGet.Menu_General_CueReview_Speed;
        }

        /// <summary> Recording Microphone Mode　取得</summary>
        private byte RecordingMicrophoneMode()
        {
            return (byte)dvrSettingsForGet.Menu_Recording_MicrophoneMode;
        }

        /// <summary>Recording Microphone Mode ロック有無取得 </summary>
        private byte RecordingMicrophoneMode_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Recording_MicrophoneMode_Lock;
        }

        /// <summary>Recording Format　取得</summary>
        private ushort RecordingFormat()
        {
            // Returned as ushort, as is Language.
            return (ushort)dvrSettingsForGet.Menu_Recording_Format;
        }

        /// <summary>Recording Format ロック有無取得</summary>
        private byte RecordingFormat_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Recording_Format_Lock;
        }

        /// <summary>Microphone Sensitivity 取得</summary>
        private byte MicrophoneSensitivity()
        {
            return (byte)dvrSettingsForGet.Menu_Recording_MicrophoneSensitivity;
        }

        /// <summary>Vcva Sensitivity[] Auto　取得</summary>
        private byte VcvaSensitivity()
        {
            // Reads Menu_Recording_MicrophoneSensitivity, the same property as
            // MicrophoneSensitivity, so both return the same value.
            return (byte)dvrSettingsForGet.Menu_Recording_MicrophoneSensitivity;
        }

        /// <summary>Microphone Sensitivity ロック有無 取得</summary>
        private byte MicrophoneSensitivity_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Recording_MicrophoneSensitivity_Lock;
        }

        /// <summary>VCVA Mode　取得</summary>
        private bool VCVAMode()
        {
            // A bool flag; its lock is read separately by VCVAMode_Lock.
            return dvrSettingsForGet.Menu_Recording_VCVAMode;
        }

        /// <summary>VCVA Mode ロック有無　取得</summary>
        private byte VCVAMode_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Recording_VCVAMode_Lock;
        }

        /// <summary>Back Light　取得</summary>
        private bool BackLight()
        {
            return dvrSettingsForGet.Menu_Display_Backlight;
        }

        /// <summary>Back Light ロック有無　取得</summary>
        private byte BackLight_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_Backlight_Lock;
        }

        /// <summary>LED Mode　取得</summary>
        private bool LEDMode()
        {
            return dvrSettingsForGet.Menu_Display_LEDMode;
        }

        /// <summary> LED Mode ロック有無　取得</summary>
        private byte LEDMode_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_LEDMode_Lock;
        }

        /// <summary>Contrast　取得</summary>
        private byte Contrast()
        {
            // No cast; the property already yields a byte.
            return dvrSettingsForGet.Menu_Display_Contrast;
        }

        /// <summary>Contrast ロック有無　取得</summary>
        private byte Contrast_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_Contrast_Lock;
        }

        /// <summary>Date Format　取得</summary>
        private byte DateFormat()
        {
            return (byte)dvrSettingsForGet.Menu_Display_DateFormat;
        }

        /// <summary>Date Format ロック有無　取得</summary>
        private byte DateFormat_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_DateFormat_Lock;
        }

        /// <summary>Time Format　取得</summary> 
        private byte TimeFormat()
        {
            return (byte)dvrSettingsForGet.Menu_Display_TimeFormat;
        }

        /// <summary>Time Format ロック有無　取得</summary>
        private byte TimeFormat_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_TimeFormat_Lock;
        }

        /// <summary>Language　取得</summary>
        private ushort Language()
        {
            // Returned as ushort rather than byte.
            return (ushort)dvrSettingsForGet.Menu_Display_Language;
        }

        /// <summary>Language ロック有無　取得</summary>
        private byte Language_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_Language_Lock;
        }

        /// <summary>Lighting Time Mode 取得</summary>
        private byte LightingTime()
        {
            return (byte)dvrSettingsForGet.Menu_Display_LightingTime;
        }

        /// <summary>Lighting Time Mode ロック有無 取得</summary>
        private byte LightingTime_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_LightingTime_Lock;
        }

        /// <summary>Dim Light Time 　取得</summary>
        private byte DimLightTime()
        {
            // Reads Menu_Display_DimLight_Time, while its lock getter reads
            // Menu_Display_DimLightTime_Lock.
            return (byte)dvrSettingsForGet.Menu_Display_DimLight_Time;
        }

        /// <summary> Dim Light Time　ロック有無 取得</summary>
        private byte DimLightTime_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_DimLightTime_Lock;
        }

        /// <summary>Brightness　取得</summary>
        private byte Brightness()
        {
            return (byte)dvrSettingsForGet.Menu_Display_Brightness;
        }

        /// <summary>Brightness　ロック有無 取得</summary>
        private byte Brightness_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Display_Brightness_Lock;
        }

        /// <summary>Operation Ready Beep　取得</summary>
        private ushort OperationReadyBeep()
        {
            // Returned as ushort, unlike its byte lock getter below.
            return (ushort)dvrSettingsForGet.Advanced_General_BeepEventType;
        }

        /// <summary> Operation Ready Beep ロック有無　取得</summary>
        private byte OperationReadyBeep_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_General_BeepEventType_Lock;
        }

        /// <summary>Slide Switch Guide　取得</summary>
        private bool SlideSwitchGuide()
        {
            return dvrSettingsForGet.Advanced_General_SlideSwitchGuide;
        }

        /// <summary>Slide Switch Guide ロック有無　取得</summary>
        private byte SlideSwitchGuide_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_General_SlideSwitchGuide_Lock;
        }

        /// <summary>Enable Removable Media　取得</summary>
        private bool EnableRemoveableMedia()
        {
            return dvrSettingsForGet.Advanced_General_EnableRemovableMedia;
        }

        /// <summary>Enable Removable Media ロック有無　取得</summary>
        private byte EnableRemovableMedia_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_General_EnableRemovableMedia_Lock;
        }

        /// <summary>Permission ロック有無　取得</summary>
        private byte Permission_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_General_Permission_Lock;
        }

        /// <summary>Permission FileDelete　取得</summary>
        private bool FileDelete()
        {
            // The three permission flags below are returned as bool, and all share the single
            // Advanced_General_Permission_Lock value.
            return dvrSettingsForGet.Advanced_General_Permission_FileDelete;
        }

        /// <summary>Permission MenuSet　取得</summary>
        private bool MenuSet()
        {
            return dvrSettingsForGet.Advanced_General_Permission_MenuSet;
        }

        /// <summary>Permission RewButton　取得</summary>
        private bool RewButton()
        {
            return dvrSettingsForGet.Advanced_General_Permission_RewButton;
        }

        /// <summary> Splash Message Type　取得</summary>
        private byte SplashMessageType()
        {
            return (byte)dvrSettingsForGet.Advanced_General_SplashMessage_Type;
        }

        /// <summary>Splash Message　ロック有無 取得</summary>
        private byte SplashMessage_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_General_SplashMessage_Lock;
        }

        /// <summary> Splash Message String 　取得</summary>
        private string SplashMessageString()
        {
            // Returned as the string the property gives, with no cast or null check.
            return dvrSettingsForGet.Advanced_General_SplashMessage_String;
        }

        /// <summary> Display UpperArea　取得 </summary>
        private byte DisplayUpperArea()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_UpperArea;
        }

        /// <summary>Display UpperArea ロック有無 取得</summary>
        private byte DisplayUpperArea_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_UpperArea_Lock;
        }

        /// <summary>Display LowerArea　取得</summary>
        private byte DisplayLowerArea()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_LowerArea;
        }

        /// <summary>Display LowerArea ロック有無　取得</summary>
        private byte DisplayLowerArea_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_LowerArea_Lock;
        }

        /// <summary>Display MiddleArea　取得</summary>
        private byte DisplayMiddleArea()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_MiddleArea;
        }

        /// <summary>Display MiddleArea ロック有無　取得</summary>
        private byte DisplayMiddleArea_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_MiddleArea_Lock;
        }

        /// <summary>Display MiddleArea Operating状態 色 取得</summary>
        private byte MiddleAreaOperatingLedColor()
        {
            // The LED color getter is indexed by operation state. Each of these three getters
            // passes a different oaLEDColorOperation value: operating, recording or event marking.
            return (byte)dvrSettingsForGet.get_Advanced_Display_LEDColor(OlyAudComLib.oaLEDColorOperation.oaLEDColorOperationOperating);
        }

        /// <summary>Display MiddleArea Recording状態 色 取得</summary>
        private byte MiddleAreaRecordingLedColor()
        {
            return (byte)dvrSettingsForGet.get_Advanced_Display_LEDColor(OlyAudComLib.oaLEDColorOperation.oaLEDColorOperationRecording);
        }

        /// <summary>Display MiddleArea Event Marking状態 色 取得</summary>
        private byte MiddleAreaEventMaringLedColor()
        {
            return (byte)dvrSettingsForGet.get_Advanced_Display_LEDColor(OlyAudComLib.oaLEDColorOperation.oaLEDColorOperationEventMarking);
        }

        /// <summary>Display MiddleArea ロック　取得</summary>
        private byte DisplayMiddleAreaLock()
        {
            // A single lock value covers all three LED colors read above.
            return (byte)dvrSettingsForGet.Advanced_Display_LEDColor_Lock;
        }

        /// <summary>File Information　取得</summary>
        private byte FileInformation()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_FileInformation;
        }

        /// <summary>File Information ロック有無　取得</summary>
        private byte FileInformation_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Display_FileInformation_Lock;
        }

        /// <summary>PIN Code ロック有無 取得</summary>
        private byte PINCode_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Security_PINCode_Lock;
        }

        /// <summary>Authentication ロック有無　取得</summary>
        private byte Authentication_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Security_Authentication_Lock;
        }

        /// <summary>Authentication EnablePINAuth　取得</summary>
        private bool AuthenticationEnablePINAuth()
        {
            return dvrSettingsForGet.Advanced_Security_Authentication_EnablePINAuth;
        }

        /// <summary>Authentication PINAuth Mode　取得</summary>
        private byte AuthenticationPINAuthMode()
        {
            return (byte)dvrSettingsForGet.Advanced_Security_Authentication_PINAuthMode;
        }

        /// <summary>Authentication PINAuthTry Count　取得</summary>
        private byte AuthenticationPINAuthTryCount()
        {
            // No cast; the try count is returned as the byte the property yields.
            return dvrSettingsForGet.Advanced_Security_Authentication_PINAuthTryCount;
        }

        /// <summary>Authentication Enable UIN Unlock　取得</summary>
        private bool AuthenticationEnableUINUnlock()
        {
            return dvrSettingsForGet.Advanced_Security_Authentication_EnableUINUnlock;
        }

        /// <summary>Data Loss Prevention ロック有無　取得　</summary>
        private byte DataLossPrevention_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Security_DataLossPrevention_Lock;
        }

        /// <summary>Data Loss Prevention　取得</summary>
        private bool DataLossPrevention()
        {
            return dvrSettingsForGet.Advanced_Security_DataLossPrevention;
        }

        /// <summary>Dictation Dss Mode　取得</summary>
        private byte DictationDssMode()
        {
            return (byte)dvrSettingsForGet.Advanced_Dictation_DSSMode;
        }

        /// <summary>Dictation Dss Mode ロック有無　取得</summary>
        private byte DictationDssMode_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Dictation_DSSMode_Lock;
        }

        /// <summary>Dictation Recording Operation　取得</summary>
        private byte DictationRecordingOperation()
        {
            return (byte)dvrSettingsForGet.Advanced_Dictation_RecordingOperation;
        }

        /// <summary>Dictation Recording Operation ロック有無　取得</summary>
        private byte DictationRecordingOperation_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Dictation_RecordingOperation_Lock;
        }

        /// <summary>Dictation Download File Type 取得</summary>
        private byte DictationDownloadFileType()
        {
            return (byte)dvrSettingsForGet.Advanced_Dictation_DownloadFileType;
        }

        /// <summary>Dictation Download File Type　ロック有無　取得</summary>
        private byte DictationDownloadFileType_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_Dictation_DownloadFileType_Lock;
        }

        /// <summary> Selection Prompt　取得</summary>
        private bool SelectionPrompt()
        {
            return dvrSettingsForGet.Advanced_WorktypeList_SelectionPrompt;
        }

        /// <summary> Selection Prompt ロック有無　取得</summary>
        private byte SelectionPrompt_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_WorktypeList_SelectionPrompt_Lock;
        }

        /// <summary> Entry Count　取得</summary>
        private ushort EntryCount()
        {
            // Counts entries in the worktype list, unlike CurrentEntryCount, which reads the
            // author list.
            return dvrSettingsForGet.Advanced_WorktypeList_EntryCount;
        }

        /// <summary> Active EntryNo　取得</summary>
        private ushort ActiveEntryNo()
        {
            // The worktype list's active entry, while ActiveEntryNo1 reads the author list's.
            return dvrSettingsForGet.Advanced_WorktypeList_ActiveEntryNo;
        }

        /// <summary>Advanced_Worktype ロック有無　取得</summary>
        private byte Advanced_Worktype_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_WorktypeList_Worktype_Lock;
        }

        /// <summary>Author List Selection Prompt　取得</summary>
        private bool AuthorList_SelectionPrompt()
        {
            return dvrSettingsForGet.Advanced_AuthorList_SelectionPrompt;
        }

        /// <summary>Author List Selection Prompt Enable Filter　取得</summary>
        private bool AuthorList_SelectionPrompt_EnableFilter()
        {
            return dvrSettingsForGet.Advanced_AuthorList_SelectionPrompt_EnableFilter;
        }

        /// <summary>Author List Selection Prompt　ロック有無　取得</summary>
        private byte AuthorList_SelectionPrompt_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_AuthorList_SelectionPrompt_Lock;
        }

        /// <summary> Current Entry Count　取得</summary>
        private ushort CurrentEntryCount()
        {
            // The author list count, returned as ushort without cast.
            return dvrSettingsForGet.Advanced_AuthorList_CurrentEntryCount;
        }

        /// <summary> Active Entry No　取得</summary>
        private ushort ActiveEntryNo1()
        {
            // Reads Advanced_AuthorList_ActiveEntryNo, distinct from the worktype value read by
            // ActiveEntryNo.
            return dvrSettingsForGet.Advanced_AuthorList_ActiveEntryNo;
        }

        /// <summary>Advanced Author List ロック有無　取得</summary>
        private byte AdvancedAuthorList_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_AuthorList_Lock;
        }

        /// <summary>Function Button Slider Type　取得</summary>
        private byte FunctionButton_SilderType()
        {
            return (byte)dvrSettingsForGet.Advanced_FunctionButton_SliderType;
        }

        /// <summary>Function Button Slider Type ロック有無　取得</summary>
        private byte FunctionButton_SilderType_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_FunctionButton_SliderType_Lock;
        }

        /// <summary>Function Button Function ロック有無　取得</summary>
        private byte FunctionButton_Function_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_FunctionButton_Function_Lock;
        }

        /// <summary>Function Button Function Button Rec Mode　取得</summary>
        private byte FunctionButton_Function_Button_RecMode()
        {
            return (byte)dvrSettingsForGet.Advanced_FunctionButton_RecButtonMode;
        }

        /// <summary>Function Button  Rec Mode ロック有無　取得</summary>
        private byte Function_Button_Rec_Mode_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_FunctionButton_RecButtonMode_Lock;
        }

        /// <summary>Hands Free Foot Berdel Operation　取得</summary>
        private byte HandsFreeFootPedaloperation()
        {
            // The foot pedal operation and the operation type below share the single
            // Advanced_HandsFree_Lock value.
            return (byte)dvrSettingsForGet.Advanced_HandsFree_FootPedalOperation;
        }

        /// <summary>Hands Free Lock　取得</summary>
        private byte HandsFree_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_HandsFree_Lock;
        }

        /// <summary> Operation Type　取得</summary>
        private byte OperationType()
        {
            return (byte)dvrSettingsForGet.Advanced_HandsFree_OperationType;
        }

        /// <summary>
        /// Returns the hands-free auto mic mode flag as a bool, with no cast.
        /// </summary>
        private bool EnableAutoMicMode()
        {
            return dvrSettingsForGet.Advanced_HandsFree_EnableAutoMicMode;
        }

        /// <summary> Auto Mic Mode Function Function　取得</summary>
        private byte FunctionFunction()
        {
            // Each of these four getters reads the hands-free function assigned to one oaButtonID:
            // Custom_B here, then Custom_A, Custom_9 and Backspace.
            return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function(OlyAudComLib.oaButtonID.Custom_B);
        }

        /// <summary> Auto Mic Mode Function Stop　取得</summary>
        private byte StopFunction()
        {
            return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function(OlyAudComLib.oaButtonID.Custom_A);
        }

        /// <summary>Auto Mic Mode Function Rewind Funcion　取得</summary>
        private byte RewindFuncion()
        {
            return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function(OlyAudComLib.oaButtonID.Custom_9);
        }

        /// <summary>Auto Mic Mode Function FastForward　取得</summary>
        private byte FastForward()
        {
            return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function(OlyAudComLib.oaButtonID.Backspace);
        }

        /// <summary>Network Destination　取得</summary>
        private byte NetworkDestination()
        {
            // Reads from ioaDvr rather than dvrSettingsForGet, so it depends on that field being
            // set instead.
            return (byte)ioaDvr.Destination;
        }
        #endregion private 情報取得

        #region Something base
        /// <summary>
        /// The mail menu lock is cast to byte like the other lock getters.
        /// </summary>
        private byte Menu_Mail_Lock()
        {
            return (byte)dvrSettingsForGet.Menu_Mail_Lock;
        }

        /// <summary>
        /// The Wi-Fi enable flag is a bool; its lock is read by the next getter.
        /// </summary>
        private bool Advanced_NetworkList_EnableWiFi()
        {
            return dvrSettingsForGet.Advanced_NetworkList_EnableWiFi;
        }

        private byte Advanced_NetworkList_EnableWiFi_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_NetworkList_EnableWiFi_Lock;
        }

        /// <summary>
        /// The send prompt flag is a bool; its lock is read separately below.
        /// </summary>
        private bool Advanced_NetworkList_SendPrompt()
        {
            return dvrSettingsForGet.Advanced_NetworkList_SendPrompt;
        }

        private byte Advanced_NetworkList_SendPrompt_Lock()
        {
            return (byte)dvrSettingsForGet.Advanced_NetworkList_SendPrompt_Lock;
        }
        #endregion Something base
    }
}
