/*
 * Reads and writes a DVR's network list and wireless download settings through the SDK settings
 * interface, converting between SDK structures and this library's setting objects. Getters read
 * from dvrSettingsForGet. Setters obtain dvrSettingsForSet on first use, write values through a
 * private Data method, and then call UpdateDvrSettings unless UpdateOption.SetOnly is given. Each
 * Data method first calls the matching getter and skips any property that getter reported as
 * UnSupport. Network entries are matched to device slots through indexFromDevice: slots no entry
 * refers to are cleared, known entries are rewritten in place, and new entries (0xFFFF) fill free
 * slots. GetAdvancedWirelessDownloadEx combines the wireless download getter with folder passwords
 * and the dictation download file type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DSS.DeviceOperation
{
    /// <summary>
    /// Ver3.0～向けに、デバイスのジェネレーション毎に異なるクラス内は分割して管理する。  
    /// </summary>
    public partial class SystemInformationSinceVer3 : IDisposable
    {
        /// <summary>
        /// Get "Network List" values From DVR
        /// </summary>
        /// <param name="advancedNetworkList">Network List</param>
        /// <returns>Return code</returns>
        public ResultCode GetAdvancedNetworkList(out AdvancedNetworkList advancedNetworkList)
        {
            // The out value is null only on the early null-settings return. Once the try starts it
            // holds the new object, so an exception caught at the end returns an error code
            // together with whatever fields were filled so far.
            advancedNetworkList = null;

            // memberInfo identifies this method in every Logger.LogError call below.
            MethodBase memberInfo = MethodBase.GetCurrentMethod();

            // dvrSettingsForGet is not created here, unlike dvrSettingsForSet in the setters. When
            // it is missing, the method returns ErrorNullReferenceException and
            // advancedNetworkList stays null.
            if (dvrSettingsForGet == null)
            {
                Logger.LogError(memberInfo, "dvrSettingsForGet == null");
                return ResultCode.ErrorNullReferenceException;
            }
            try
            {
                advancedNetworkList = new AdvancedNetworkList();
                #region プロパティ:基本設定
                // Each property read is wrapped in a lambda so Device.CatchAudioSdkReturnCode runs
                // the SDK getter itself. The value it returns is cast to OnOffSetting, and
                // SetAdvancedNetworkListData later compares that cast value with UnSupport to
                // decide whether the property may be written.
                Func<bool> funcReadProper = () => this.dvrSettingsForGet.Advanced_NetworkList_EnableWiFi;
                advancedNetworkList.wifiSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(funcReadProper);

                // Lock properties are read as byte and cast to LockSetting.
                // SetAdvancedNetworkListData writes the same byte value back, so the LockSetting
                // numbering has to match the device's.
                Func<byte> funcReadProperLock = () => (byte)this.dvrSettingsForGet.Advanced_NetworkList_EnableWiFi_Lock;
                advancedNetworkList.wifiLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(funcReadProperLock);

                // The same delegate variable is reassigned for each boolean property; each lambda
                // is invoked inside the call that follows it, so reusing the variable does not mix
                // up the reads.
                funcReadProper = () => this.dvrSettingsForGet.Advanced_NetworkList_SendPrompt;
                advancedNetworkList.sendDictationsSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(funcReadProper);

                funcReadProperLock = () => (byte)this.dvrSettingsForGet.Advanced_NetworkList_SendPrompt_Lock;
                advancedNetworkList.sendDictationsLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(funcReadProperLock);

                // networkListLockSetting covers the list as a whole, and
                // SetAdvancedNetworkListData writes it only after every entry.
                funcReadProperLock = () => (byte)this.dvrSettingsForGet.Advanced_NetworkList_Lock;
                advancedNetworkList.networkListLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(funcReadProperLock);
                #endregion

                #region プロパティ:ネットワークリスト
                // The entry count is read once here and entries are visited in device slot order
                // 0..count-1; with a count of 0 no entries are added.
                ushort count = this.dvrSettingsForGet.Advanced_NetworkList_EntryCount;
                for (ushort index = 0; index < count; index++)
                {
                    // セキュリティ方式の判別
                    // WPA2/EnterPrise以外の場合、セキュリティ方式はBasic型
                    AbstractNetworkList anl = null;
                    // This branch chooses the concrete class. Only oaNST_8021x gives a
                    // NetworkListEnterprise; every other security type, including open, WEP and
                    // WPA2-PSK, is read as a NetworkListBasic.
                    if (this.dvrSettingsForGet.get_Advanced_NetworkList_SecurityType(index) != OlyAudComLib.oaNetworkSecurityType.oaNST_8021x)
                    {
                        try
                        {
                            // Only securityKey is taken from the basic struct; the entry's
                            // securityType is read separately below for both classes.
                            OlyAudComLib.OA_NETWORK_SECURITY_BASIC basicInfo = this.dvrSettingsForGet.get_Advanced_NetworkList_SecurityBasic(index);
                            NetworkListBasic nlBasic = new NetworkListBasic();
                            nlBasic.securityKey = basicInfo.securityKey;
                            // indexFromDevice records the device slot this entry came from.
                            // SetAdvancedNetworkListData uses it to rewrite the entry in the same
                            // slot and to decide which slots to clear.
                            nlBasic.indexFromDevice = index; // チェック順が管理コードと逆なのでBasicから変更
                            anl = nlBasic;
                            // The entry is added only after the basic read succeeds; a failed read
                            // is logged and the slot does not appear in the list.
                            advancedNetworkList.networkListSetting.Add(nlBasic);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(memberInfo, ex);
                        }
                    }
                    else
                    {
                        // The object and its slot index are set before the enterprise read, but
                        // the entry joins networkListSetting only after every field below has been
                        // copied.
                        anl = new NetworkListEnterprise();
                        anl.indexFromDevice = index;
                        try
                        {
                            // The SDK's epaMethod and phase2Auth are cast straight to EAPMethod
                            // and Phase2Auth, and MakeSDKEnterpriseData casts them back to byte,
                            // so both enums rely on the device's numeric values.
                            OlyAudComLib.OA_NETWORK_SECURITY_ENTERPRISE enterpriseInfo = this.dvrSettingsForGet.get_Advanced_NetworkList_SecurityEnterprise(index);
                            // WPA2/EnterpriseはBasiにはないのでここで設定
                            ((NetworkListEnterprise)anl).anonymousId = enterpriseInfo.anonymousId;
                            ((NetworkListEnterprise)anl).caCertificateFilename = enterpriseInfo.caCertificate.certificateFileName;
                            ((NetworkListEnterprise)anl).caCertificateName = enterpriseInfo.caCertificate.certificateName;
                            ((NetworkListEnterprise)anl).userCertificateFilename = enterpriseInfo.userCertificate.certificateFileName;
                            ((NetworkListEnterprise)anl).userCertificateName = enterpriseInfo.userCertificate.certificateName;
                            ((NetworkListEnterprise)anl).userCertificatePassword = enterpriseInfo.userCertificate.certificatePassword;
                            ((NetworkListEnterprise)anl).eapMethod = (EAPMethod)enterpriseInfo.epaMethod;
                            ((NetworkListEnterprise)anl).id = enterpriseInfo.id;
                            ((NetworkListEnterprise)anl).password = enterpriseInfo.password;
                            ((NetworkListEnterprise)anl).phase2Auth = (Phase2Auth)enterpriseInfo.phase2Auth;
                            // Adding only after all assignments means an enterprise entry that was
                            // only partly read never appears in the result.
                            advancedNetworkList.networkListSetting.Add(anl);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(memberInfo, ex);
                        }
                    }
                    // The name read and the type read each have their own try, so a failure on one
                    // slot is logged and the loop continues with the next slot.
                    try
                    {
                        // Name and type are assigned after the entry was added; the entries are
                        // class instances, so the object already in networkListSetting receives
                        // these values.
                        anl.networkName = this.dvrSettingsForGet.get_Advanced_NetworkList_NetworkName(index);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(memberInfo, ex);
                    }
                    try
                    {
                        // The security type is read a second time to fill the entry.
                        // SetNetworkToSDK maps it back to the SDK type and casts the entry to
                        // NetworkListBasic or NetworkListEnterprise based on it, so it has to
                        // agree with the class chosen above.
                        anl.securityType = (NetworkSecurityType)this.dvrSettingsForGet.get_Advanced_NetworkList_SecurityType(index);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(memberInfo, ex);
                    }
                }
                #endregion
            }
            catch (Exception exp)
            {
                // Only exceptions outside the per-entry try blocks reach here, such as a failing
                // EntryCount read or a failing security type read in the branch condition. They
                // stop the loop and return this error code.
                Logger.LogError(memberInfo, exp);
                return ResultCode.ErrorSystemInformationGetAdvancedNetworkList;
            }

            // Success is returned even when individual entries or properties were logged as
            // failures above.
            return ResultCode.Success;
        }

        /// <summary>
        /// Set "Network List" values From DVR
        /// </summary>
        /// <param name="advancedNetworkList">Network List</param>
        /// <param name="option">whether update immediately</param>
        /// <returns>Return code</returns>
        public ResultCode SetAdvancedNetworkList(AdvancedNetworkList advancedNetworkList, UpdateOption option)
        {
            MethodBase memberInfo = MethodBase.GetCurrentMethod();

            // A null list is rejected before any settings are touched.
            if (advancedNetworkList == null)
            {
                Logger.LogError(memberInfo, "advancedNetworkList == null");
                return ResultCode.ErrorSystemInformationSetAdvancedNetworkListArgument;
            }

            // dvrSettingsForSet is created from ioaDvr on first use and kept in the field. Later
            // setter calls, including SetAdvancedWirelessDownload, write into the same settings
            // object.
            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(memberInfo, "this.dvrSettingsForSet == null");
                    return ResultCode.ErrorNullReferenceException;
                }
            }

            // The data step runs before the option is checked, so values are written into
            // dvrSettingsForSet in both modes.
            bool setData = this.SetAdvancedNetworkListData(this.dvrSettingsForSet, advancedNetworkList);

            // With SetOnly, the method returns Success whatever setData is, and UpdateDvrSettings
            // is not called; the written values stay in dvrSettingsForSet.
            if (option == UpdateOption.SetOnly)
            {
                return ResultCode.Success;
            }

            try
            {
                // UpdateDvrSettings is called before setData is checked. An exception here yields
                // ErrorSystemInformationUpdateDvrSettings, which takes precedence over a data
                // failure.
                UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(memberInfo, ex);
                return ResultCode.ErrorSystemInformationUpdateDvrSettings;
            }

            // A data failure is reported only after a successful update, as
            // ErrorSystemInformationSetAdvancedNetworkList.
            if (setData == false)
            {
                Logger.LogError(memberInfo, "setData == false");
                return ResultCode.ErrorSystemInformationSetAdvancedNetworkList;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// SetAdvancedNetworkList
        /// </summary>
        /// <param name="settings">セットする設定情報</param>
        /// <param name="advancedNetworkList">セットするネットワークリスト情報</param>
        /// <returns>値のセットに成功したか</returns>
        private bool SetAdvancedNetworkListData(OlyAudComLib.IOADvrSettings3 settings, AdvancedNetworkList advancedNetworkList)
        {
            MethodBase memberInfo = MethodBase.GetCurrentMethod();
            // returnResult is inverted: true means a write failed, and the method then returns
            // false.
            bool returnResult = false;

            // 念のため対応機器の判定
            AdvancedNetworkList supAdvancedNetworkList;
            // The current list is read through GetAdvancedNetworkList, which uses
            // dvrSettingsForGet rather than the settings argument. Its values only tell which
            // properties report UnSupport; if that read fails, nothing is written.
            ResultCode resultCode = GetAdvancedNetworkList(out supAdvancedNetworkList);
            if (resultCode != ResultCode.Success)
            {
                Logger.LogError(memberInfo, "Error SetAdvancedNetworkListData()=[{0}]", resultCode.ToString());
                return false;
            }

            #region プロパティ:基本設定

            // 商品機能毎に対応プロパティに値を適用する
            try
            {
                // Each basic property is written only if the read above did not report it as
                // UnSupport. On maps to true and every other value, including Off, maps to false.
                if (supAdvancedNetworkList.wifiSetting != OnOffSetting.UnSupport)
                {
                    settings.Advanced_NetworkList_EnableWiFi = (advancedNetworkList.wifiSetting == OnOffSetting.On);
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                // A failed write is logged and flagged, but the remaining basic properties are
                // still attempted.
                returnResult = true;
            }
            try
            {
                if (supAdvancedNetworkList.wifiLockSetting != LockSetting.UnSupport)
                {
                    // The lock value is cast to byte, the inverse of the cast in
                    // GetAdvancedNetworkList.
                    settings.Advanced_NetworkList_EnableWiFi_Lock = (byte)advancedNetworkList.wifiLockSetting;
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (supAdvancedNetworkList.sendDictationsSetting != OnOffSetting.UnSupport)
                {
                    settings.Advanced_NetworkList_SendPrompt = (advancedNetworkList.sendDictationsSetting == OnOffSetting.On);
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (supAdvancedNetworkList.sendDictationsLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_NetworkList_SendPrompt_Lock = (byte)advancedNetworkList.sendDictationsLockSetting;
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }

            // Any failure among the four basic properties stops here, before the network list or
            // the list lock is touched.
            if (returnResult == true)
            {
                return false;
            }
            #endregion

            #region プロパティ:ネットワークリスト
            try
            {
                // getDeviceIndexList runs parallel to networkListSetting: element i holds the
                // device slot of caller entry i, or 0xFFFF for an entry that did not come from the
                // device.
                List<ushort> getDeviceIndexList = new List<ushort>();
                // VMインデックスに対して未設定だったVMインデックスに対しての削除をしてGetデータをクリアにする
                for (ushort index = 0; index < advancedNetworkList.networkListSetting.Count; index++)
                {
                    getDeviceIndexList.Add(advancedNetworkList.networkListSetting[index].indexFromDevice);
                }
                // Each existing device slot that no caller entry refers to is overwritten with an
                // empty basic security struct. EntryCount is read again from settings on every
                // pass of this loop.
                for (ushort index = 0; index < settings.Advanced_NetworkList_EntryCount; index++)
                {
                    // For example, with device slots 0, 1 and 2, and caller entries from slots 0
                    // and 2 plus one new entry, only slot 1 is written here.
                    if (getDeviceIndexList.Contains(index) == false)
                    {
                        OlyAudComLib.OA_NETWORK_SECURITY_BASIC nullInfo = new OlyAudComLib.OA_NETWORK_SECURITY_BASIC();
                        nullInfo.securityType = 0; // これはコンパイラからの入力要求をクリアするだけのデータ。削除を示すためにオーバーロードする。
                        settings.set_Advanced_NetworkList_SecurityBasic(index, nullInfo);
                    }
                }

                // setList collects every slot SetNetworkToSDK writes, so the new-entry pass below
                // can avoid those slots.
                List<ushort> setList = new List<ushort>();

                // 値を更新しているもの、またはDVRに合致項目が存在しなかったものを処理する
                for (ushort netDataIndex = 0; netDataIndex < advancedNetworkList.networkListSetting.Count; netDataIndex++)
                {
                    // First pass: entries that came from the device are written back to their own
                    // slot, whether or not the caller changed them.
                    if (getDeviceIndexList[netDataIndex] != 0xFFFF)
                    {
                        SetNetworkToSDK(settings, advancedNetworkList.networkListSetting[netDataIndex], setList, getDeviceIndexList[netDataIndex]);
                    }
                }
                if (settings.Advanced_NetworkList_EntryCount != 0)
                {
                    ushort count = settings.Advanced_NetworkList_EntryCount;
                    // The loop counts down from count - 1. It ends when index-- on 0 wraps to
                    // 65535 in the default unchecked context, which fails index < count; with a
                    // count of 3 it visits 2, 1, 0. Every slot no caller entry refers to also gets
                    // an empty network name.
                    for (ushort index = (ushort)(count - 1);index < count; index--)
                    {
                        if (getDeviceIndexList.Contains(index) == false)
                        {
                            // 消す
                            settings.set_Advanced_NetworkList_NetworkName(index, String.Empty);
                        }
                    }
                }
                // DVRに必要項目が無い場合の処理（最終ネットワークリストの新規追加する場合の処理）
                for (ushort netDataIndex = 0; netDataIndex < advancedNetworkList.networkListSetting.Count; netDataIndex++)
                {

                    // New entries (indexFromDevice 0xFFFF) are written at their position in the
                    // caller's list, or the next slot not already written, rather than at a device
                    // index. For example, the third entry in the list goes to slot 2 even if slot 2
                    // was just cleared above.
                    if (getDeviceIndexList[netDataIndex] == 0xffff)
                    {
                        // For a list of [new, slot 0], the first pass writes slot 0 and records it
                        // in setList. The new entry starts at 0, finds it taken, and moves to slot
                        // 1. SetNetworkToSDK then adds slot 1 to setList, so a later new entry
                        // skips it too.
                        ushort newSlotIndex = netDataIndex;
                        while (setList.Contains(newSlotIndex))
                        {
                            newSlotIndex++;
                        }
                        SetNetworkToSDK(settings, advancedNetworkList.networkListSetting[netDataIndex], setList, newSlotIndex);

                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception in the list section returns false at once, including an
                // InvalidCastException from SetNetworkToSDK. Entries already written are not
                // undone, and the list lock is not set.
                Logger.LogError(memberInfo, exp);
                return false;
            }

            // 全ネットワークのset後に、最後に実行
            try
            {
                // The list lock is written after all entries; if the current read reported it as
                // UnSupport, it is left alone.
                if (supAdvancedNetworkList.networkListLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_NetworkList_Lock = (byte)advancedNetworkList.networkListLockSetting;
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }

            // Only the lock write can set returnResult here, because earlier failures have already
            // returned.
            if (returnResult == true)
            {
                return false;
            }
            #endregion

            // true means every attempted write in the basic, list and lock sections completed
            // without an exception.
            return true;
        }

        /// <summary>
        /// ネットワークの情報をSDKにセットする
        /// </summary>
        /// <param name="settings">SDKのSetteings</param>
        /// <param name="networkInfo">今回設定する情報</param>
        /// <param name="leaveNetworkIndex">設定したネットワークのインデックスリスト</param>
        /// <param name="networkListIndex">セットするインデックス</param>
        private static void SetNetworkToSDK(OlyAudComLib.IOADvrSettings3 settings, AbstractNetworkList networkInfo, List<ushort> leaveNetworkIndex, ushort networkListIndex)
        {
            // 残しIndexに追加
            leaveNetworkIndex.Add(networkListIndex);
            // 名前のセット（一番設定必要ないみたいなので先にセットしちゃう）
            settings.set_Advanced_NetworkList_NetworkName(networkListIndex, networkInfo.networkName);
            // セキュリティータイプのセット
            OlyAudComLib.oaNetworkSecurityType dstType;
            // NetworkSecurityType is mapped to the SDK enum: IEEE802_1X, WEP and WPA2_PSK have
            // their own cases, and any other value is written as oaNST_OpenSystem. The slot has
            // already been added to leaveNetworkIndex and the name already written, so a later
            // failure still leaves the slot recorded as used.
            switch ((NetworkSecurityType)networkInfo.securityType)
            {
                case NetworkSecurityType.IEEE802_1X: dstType = OlyAudComLib.oaNetworkSecurityType.oaNST_8021x; break;
                case NetworkSecurityType.WEP: dstType = OlyAudComLib.oaNetworkSecurityType.oaNST_WEP; break;
                case NetworkSecurityType.WPA2_PSK: dstType = OlyAudComLib.oaNetworkSecurityType.oaNST_WPA2_PSK; break;
                default: dstType = OlyAudComLib.oaNetworkSecurityType.oaNST_OpenSystem; break;
            }

            // 2回目のセット
            // セキュリティー系のセット
            if (dstType != OlyAudComLib.oaNetworkSecurityType.oaNST_8021x)
            {
                // Basic型の設定
                OlyAudComLib.OA_NETWORK_SECURITY_BASIC srcBasic = new OlyAudComLib.OA_NETWORK_SECURITY_BASIC();
                // The entry must be a NetworkListBasic whenever its type is not IEEE802_1X. An
                // enterprise object with another type makes this cast throw, and the caller's
                // catch then turns the whole list into a failure.
                srcBasic.securityKey = ((NetworkListBasic)networkInfo).securityKey;
                // The struct carries the mapped type together with the key, so one call sets both
                // for the slot.
                srcBasic.securityType = dstType;

                settings.set_Advanced_NetworkList_SecurityBasic(networkListIndex, srcBasic);
            }
            else
            {
                // For 802.1x the entry must be a NetworkListEnterprise; MakeSDKEnterpriseData
                // copies only the fields its EAP method uses.
                OlyAudComLib.OA_NETWORK_SECURITY_ENTERPRISE srcEnterPrise = MakeSDKEnterpriseData((NetworkListEnterprise)networkInfo);
                settings.set_Advanced_NetworkList_SecurityEnterprise(networkListIndex, srcEnterPrise);
            }
        }

        /// <summary>
        /// ネットワーク条件確認
        /// </summary>
        /// <param name="networkInfo">networkInfo</param>
        /// <returns>bool</returns>
        private static bool IsModifyEnterprise(AbstractNetworkList networkInfo)
        {
            // 当メソッドの検索条件
            // ①当該モードがEnterpriseであるか
            if (networkInfo.securityType != NetworkSecurityType.IEEE802_1X)
            {
                // Only IEEE802_1X entries can qualify; other entries return before the cast below.
                return false;
            }
            // ②VMインデックスが設定済みであるか
            if(networkInfo.indexFromDevice == 0xffff)
            {
                // An entry with indexFromDevice 0xFFFF did not come from the device and is never
                // reported.
                return false;
            }
            // This cast is reached only for IEEE802_1X entries, so it relies on those entries
            // being NetworkListEnterprise objects.
            NetworkListEnterprise nle = (NetworkListEnterprise)networkInfo;
            // ③EAP-PWDではないか
            if (nle.eapMethod == EAPMethod.EAP_PWD)
            {
                // EAP-PWD entries return false; MakeSDKEnterpriseData copies no certificate fields
                // for EAP_PWD.
                return false;
            }
            // ④上記全条件をクリアした上で入力情報にファイル名、割り振り名が食い違っているか
            if ((nle.caCertificateName != string.Empty && nle.caCertificateFilename == string.Empty)
                || (nle.userCertificateName != string.Empty && nle.userCertificateFilename == string.Empty))
            {
                // True when a CA or user certificate name is present while its filename is empty.
                // A null name also differs from string.Empty and counts as present. For example, a
                // PEAP entry from slot 3 with a CA name but no CA filename returns true.
                return true;
            }

            return false; // 上記をクリアしないものはＮＧ
        }
        
        /// <summary>
        /// EnterpriseモードのSDK用データを作る
        /// </summary>
        /// <param name="enterprise"></param>
        /// <returns></returns>
        private static OlyAudComLib.OA_NETWORK_SECURITY_ENTERPRISE MakeSDKEnterpriseData(NetworkListEnterprise enterprise)
        {
            OlyAudComLib.OA_NETWORK_SECURITY_ENTERPRISE srcEnterPrise = new OlyAudComLib.OA_NETWORK_SECURITY_ENTERPRISE();
            // The nested certificate structs are created explicitly so the per-method assignments
            // below can fill their fields. A method that skips a certificate sends it with the
            // values a new instance has.
            srcEnterPrise.caCertificate = new OlyAudComLib.OA_NETWORK_CA_CERTIFICATE();
            srcEnterPrise.userCertificate = new OlyAudComLib.OA_NETWORK_USER_CERTIFICATE();

            // The security type is fixed to oaNST_8021x because this builder serves only
            // enterprise entries; epaMethod is the EAP method cast to byte.
            srcEnterPrise.securityType = OlyAudComLib.oaNetworkSecurityType.oaNST_8021x;
            srcEnterPrise.epaMethod = (byte)enterprise.eapMethod;
            switch (enterprise.eapMethod)
            {
                // PEAP and TTLS copy the same set: phase 2 method, CA certificate, identity,
                // anonymous identity and password.
                case EAPMethod.EAP_PEAP:
                    srcEnterPrise.phase2Auth = (byte)enterprise.phase2Auth;
                    srcEnterPrise.caCertificate.certificateFileName = enterprise.caCertificateFilename;
                    srcEnterPrise.caCertificate.certificateName = enterprise.caCertificateName;
                    srcEnterPrise.id = enterprise.id;
                    srcEnterPrise.anonymousId = enterprise.anonymousId;
                    srcEnterPrise.password = enterprise.password;
                    break;
                // TLS copies the CA certificate, the user certificate with its password, and the
                // identity, but no phase 2 method, anonymous identity or account password.
                case EAPMethod.EAP_TLS:
                    srcEnterPrise.caCertificate.certificateFileName = enterprise.caCertificateFilename;
                    srcEnterPrise.caCertificate.certificateName = enterprise.caCertificateName;
                    srcEnterPrise.userCertificate.certificateFileName = enterprise.userCertificateFilename;
                    srcEnterPrise.userCertificate.certificateName = enterprise.userCertificateName;
                    srcEnterPrise.userCertificate.certificatePassword = enterprise.userCertificatePassword;
                    srcEnterPrise.id = enterprise.id;
                    break;
                case EAPMethod.EAP_TTLS:
                    srcEnterPrise.phase2Auth = (byte)enterprise.phase2Auth;
                    srcEnterPrise.caCertificate.certificateFileName = enterprise.caCertificateFilename;
                    srcEnterPrise.caCertificate.certificateName = enterprise.caCertificateName;
                    srcEnterPrise.id = enterprise.id;
                    srcEnterPrise.anonymousId = enterprise.anonymousId;
                    srcEnterPrise.password = enterprise.password;
                    break;
                // PWD sends only identity and password. An EAP method not listed here leaves
                // everything except type and method at default values.
                case EAPMethod.EAP_PWD:
                    srcEnterPrise.id = enterprise.id;
                    srcEnterPrise.password = enterprise.password;
                    break;
            }

            return srcEnterPrise;
        }

        /// <summary>
        /// Get "Advanced Wireless Download" values From DVR
        /// GA9000無線編集ソフトで必要とされるデータのうち、
        /// VR-Mobile接続情報取得以外の、触れる（呼び出すことが可能な）すべてのデータを取得する
        /// 例外：VR-MobileのauthTokenは公開されないので取れない
        /// </summary>
        /// <param name="advancedDownload">Advanced Wireless Download</param>
        /// <returns>Return code</returns>
        public ResultCode GetAdvancedWirelessDownload(out AdvancedWirelessDownload advancedDownload)
        {
            // As in GetAdvancedNetworkList, the out value is null only on the early return; after
            // a caught exception it holds the partly filled object.
            advancedDownload = null;

            MethodBase memberInfo = MethodBase.GetCurrentMethod();

            if (dvrSettingsForGet == null)
            {
                Logger.LogError(memberInfo, "dvrSettingsForGet == null");
                return ResultCode.ErrorNullReferenceException;
            }
            try
            {
                advancedDownload = new AdvancedWirelessDownload();

                #region "Wireless Download Setting" Discription
                // The value returned through CatchAudioSdkReturnCode is cast to OnOffSetting, and
                // SetAdvancedWirelessDownloadData compares that value with UnSupport.
                Func<bool> funcReadProper = () => this.dvrSettingsForGet.Advanced_Download_EnableWirelessDownload;
                advancedDownload.wirelessDownloadSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(funcReadProper);

                Func<byte> func = () => (byte)this.dvrSettingsForGet.Advanced_Download_EnableWirelessDownload_Lock;
                advancedDownload.wirelessDownloadLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func);

                try
                {
                    // Host name and port come from one struct read in its own try; if that read
                    // fails, both keep the values the new AdvancedWirelessDownload gave them.
                    OlyAudComLib.OA_DOWNLOAD_WIRELESS_COMMUNICATION_SERVICE communicationService = this.dvrSettingsForGet.Advanced_Download_WirelessCommunicationService;
                    advancedDownload.hostName = communicationService.hostName;
                    advancedDownload.port = communicationService.port;
                }
                catch (Exception ex)
                {
                    Logger.LogError(memberInfo, ex);
                }

                // The seven folders A to G are listed explicitly. The same list is built again in
                // SetAdvancedWirelessDownloadData, and the two lists must stay in step.
                List<DeviceVoiceFolderNo> folderList = new List<DeviceVoiceFolderNo>();

                folderList.Add(DeviceVoiceFolderNo.FolderA);
                folderList.Add(DeviceVoiceFolderNo.FolderB);
                folderList.Add(DeviceVoiceFolderNo.FolderC);
                folderList.Add(DeviceVoiceFolderNo.FolderD);
                folderList.Add(DeviceVoiceFolderNo.FolderE);
                folderList.Add(DeviceVoiceFolderNo.FolderF);
                folderList.Add(DeviceVoiceFolderNo.FolderG);

                // Declaring the loop variable as oaDeviceFolder makes foreach cast each
                // DeviceVoiceFolderNo to the SDK enum, and the value is cast back for the key. The
                // two enums must therefore share numeric values for folders A to G.
                foreach (OlyAudComLib.oaDeviceFolder folder in folderList)
                {
                    try
                    {
                        // Each folder has its own try. A failed read leaves that folder out of
                        // downloadPath, and the set side then logs a failure when its lookup for
                        // that folder throws.
                        advancedDownload.downloadPath.Add((DeviceVoiceFolderNo)folder, this.dvrSettingsForGet.get_Advanced_Download_DownloadPath(folder));
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(memberInfo, ex);
                    }
                }

                #region "Wireless Download Setting:Optional Setting" Discription
                // The optional settings below are read one by one through the same wrapper, each
                // into its own field.
                Func<bool> func2 = () => this.dvrSettingsForGet.Advanced_Download_ClockSynchronization;
                advancedDownload.clockSynchronizatiionSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(func2);

                Func<ushort> funcX = () => this.dvrSettingsForGet.Advanced_Download_Delete_Condition;
                advancedDownload.deleteCondition = (DownloadDeleteCondition)Device.CatchAudioSdkReturnCode(funcX);

                // Purge days is stored as the raw ushort, with no enum cast.
                Func<ushort> funcy = () => this.dvrSettingsForGet.Advanced_Download_Delete_PurgeDays;
                advancedDownload.deletePurgeDays = Device.CatchAudioSdkReturnCode(funcy);

                Func<bool> func3 = () => this.dvrSettingsForGet.Advanced_Download_Rename;
                advancedDownload.renameDownload = (OnOffSetting)Device.CatchAudioSdkReturnCode(func3);

                Func<bool> func4 = () => this.dvrSettingsForGet.Advanced_Download_WAVConversion;
                advancedDownload.wavConversion = (OnOffSetting)Device.CatchAudioSdkReturnCode(func4);

                Func<ushort> funcA = () => this.dvrSettingsForGet.Advanced_Download_WAVConversionSoundQuality;
                advancedDownload.wavConversionSoundQuality = (WAVConversionSoundQuality)Device.CatchAudioSdkReturnCode(funcA);

                try
                {
                    // The rename element fields are copied one for one from a single struct read;
                    // if that read throws, all of them keep their initial values.
                    OlyAudComLib.OA_DOWNLOAD_RENAME_ELEMENT renaneM = this.dvrSettingsForGet.Advanced_Download_RenameElement;
                    advancedDownload.ren_authorId = renaneM.ren_authorId;
                    advancedDownload.ren_completedDate = renaneM.ren_completedDate;
                    advancedDownload.ren_createdDate = renaneM.ren_createdDate;
                    advancedDownload.ren_downloadedDate = renaneM.ren_downloadedDate;
                    advancedDownload.ren_fileName = renaneM.ren_fileName;
                    advancedDownload.ren_jobNumber = renaneM.ren_jobNumber;
                    advancedDownload.ren_optionItem1 = renaneM.ren_optionItem1;
                    advancedDownload.ren_optionItem2 = renaneM.ren_optionItem2;
                    advancedDownload.ren_optionItem3 = renaneM.ren_optionItem3;
                    advancedDownload.ren_optionItem4 = renaneM.ren_optionItem4;
                    advancedDownload.ren_optionItem5 = renaneM.ren_optionItem5;
                    advancedDownload.ren_optionItem6 = renaneM.ren_optionItem6;
                    advancedDownload.ren_optionItem7 = renaneM.ren_optionItem7;
                    advancedDownload.ren_optionItem8 = renaneM.ren_optionItem8;
                    advancedDownload.ren_optionItem9 = renaneM.ren_optionItem9;
                    advancedDownload.ren_optionItem10 = renaneM.ren_optionItem10;
                    advancedDownload.ren_priority = renaneM.ren_priority;
                    advancedDownload.ren_priorityLevel = renaneM.ren_priorityLevel;
                    advancedDownload.ren_workTypeId = renaneM.ren_workTypeId;
                }
                catch (Exception ex)
                {
                    Logger.LogError(memberInfo, ex);
                }

                Func<ushort> funcASD = () => this.dvrSettingsForGet.Advanced_Download_RenameSeparator;
                // The separator is read as ushort and cast to RenameSeparator; the set side casts
                // it back to ushort.
                advancedDownload.renameSeparator = (RenameSeparator)Device.CatchAudioSdkReturnCode(funcASD);


                #endregion
                #endregion

            }
            catch (Exception exp)
            {
                // Exceptions not caught by the inner try blocks end the read here and return
                // ErrorSystemInformationGetAdvancedDownload.
                Logger.LogError(memberInfo, exp);
                return ResultCode.ErrorSystemInformationGetAdvancedDownload;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Set "Advanced Download" values From DVR
        /// </summary>
        /// <param name="advancedDownload">Advanced Wireless Download</param>
        /// <param name="option">whether update immediately</param>
        /// <returns>Return code</returns>
        public ResultCode SetAdvancedWirelessDownload(AdvancedWirelessDownload advancedDownload, UpdateOption option)
        {
            MethodBase memberInfo = MethodBase.GetCurrentMethod();

            // A null argument is rejected before any settings are touched.
            if (advancedDownload == null)
            {
                Logger.LogError(memberInfo, "advancedDownload == null");
                return ResultCode.ErrorSystemInformationSetAdvancedDownloadArgument;
            }

            // This shares dvrSettingsForSet with SetAdvancedNetworkList; whichever setter runs
            // first creates it.
            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(memberInfo, "this.dvrSettingsForSet == null");
                    return ResultCode.ErrorNullReferenceException;
                }
            }

            // Same order as SetAdvancedNetworkList: write the data, return on SetOnly, update,
            // then report a data failure.
            bool setData = this.SetAdvancedWirelessDownloadData(this.dvrSettingsForSet, advancedDownload);

            // SetOnly returns Success regardless of setData, without calling UpdateDvrSettings.
            if (option == UpdateOption.SetOnly)
            {
                return ResultCode.Success;
            }

            try
            {
                // An exception from the update takes precedence over a data failure in the
                // returned code.
                this.UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(memberInfo, ex);
                return ResultCode.ErrorSystemInformationUpdateDvrSettings;
            }

            // This is reached only after a successful UpdateDvrSettings call.
            if (setData == false)
            {
                Logger.LogError(memberInfo, "setData == false");
                return ResultCode.ErrorSystemInformationSetAdvancedDownload;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// SetAdvancedDownload
        /// </summary>
        /// <param name="settings">セットする設定情報</param>
        /// <param name="advancedDownload">セットするダウンロード設定情報</param>
        /// <returns>値のセットに成功したか</returns>
        private bool SetAdvancedWirelessDownloadData(OlyAudComLib.IOADvrSettings3 settings, AdvancedWirelessDownload advancedDownload)
        {
            MethodBase memberInfo = MethodBase.GetCurrentMethod();
            // As in SetAdvancedNetworkListData, returnResult set to true means a write failed.
            bool returnResult = false;

            AdvancedWirelessDownload info;
            // Current values are read through dvrSettingsForGet only to find UnSupport properties;
            // if that read fails, nothing is written.
            ResultCode resultCode = this.GetAdvancedWirelessDownload(out info);
            if (resultCode != ResultCode.Success)
            {
                Logger.LogError(memberInfo, "Error SetAdvancedDownload()=[{0}]", resultCode.ToString());
                return false;
            }

            #region "Wireless Download Setting" Discription
            try
            {
                // Unlike the network list, failures here never return early. Every property is
                // attempted, and the combined result is returned at the end.
                if (info.wirelessDownloadSetting != OnOffSetting.UnSupport)
                {
                    settings.Advanced_Download_EnableWirelessDownload = (advancedDownload.wirelessDownloadSetting == OnOffSetting.On);
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (info.wirelessDownloadLockSetting != LockSetting.UnSupport)
                {
                    // The lock value is cast to byte, the inverse of the read.
                    settings.Advanced_Download_EnableWirelessDownload_Lock = (byte)advancedDownload.wirelessDownloadLockSetting;
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }

            try
            {
                // The communication service has no support check: a new struct holding only host
                // name and port is written every time.
                OlyAudComLib.OA_DOWNLOAD_WIRELESS_COMMUNICATION_SERVICE communicationService = new OlyAudComLib.OA_DOWNLOAD_WIRELESS_COMMUNICATION_SERVICE();
                communicationService.hostName = advancedDownload.hostName;
                communicationService.port = advancedDownload.port;
                settings.Advanced_Download_WirelessCommunicationService = communicationService;
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }

            List<DeviceVoiceFolderNo> folderList = new List<DeviceVoiceFolderNo>();

            folderList.Add(DeviceVoiceFolderNo.FolderA);
            folderList.Add(DeviceVoiceFolderNo.FolderB);
            folderList.Add(DeviceVoiceFolderNo.FolderC);
            folderList.Add(DeviceVoiceFolderNo.FolderD);
            folderList.Add(DeviceVoiceFolderNo.FolderE);
            folderList.Add(DeviceVoiceFolderNo.FolderF);
            folderList.Add(DeviceVoiceFolderNo.FolderG);

            // Every folder path is written with no support check. If the lookup for a folder
            // throws, the failure is logged and flagged, and the remaining folders are still
            // written.
            foreach (OlyAudComLib.oaDeviceFolder folder in folderList)
            {
                try
                {
                    settings.set_Advanced_Download_DownloadPath(folder, advancedDownload.downloadPath[(DeviceVoiceFolderNo)folder]);
                }
                catch (Exception exp)
                {
                    Logger.LogError(memberInfo, exp);
                    returnResult = true;
                }
            }
            #region "Wireless Download Setting:Optional Setting" Discription

            try
            {
                if (info.clockSynchronizatiionSetting != OnOffSetting.UnSupport)
                {
                    // Only On maps to true; any other value writes false.
                    settings.Advanced_Download_ClockSynchronization = (advancedDownload.clockSynchronizatiionSetting == OnOffSetting.On);
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (info.deleteCondition != DownloadDeleteCondition.UnSupport)
                {
                    // The delete condition is cast to ushort, the inverse of the read.
                    settings.Advanced_Download_Delete_Condition = (ushort)advancedDownload.deleteCondition;
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                // Purge days has no support check and is written as given.
                settings.Advanced_Download_Delete_PurgeDays = advancedDownload.deletePurgeDays;
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (info.renameDownload != OnOffSetting.UnSupport)
                {
                    settings.Advanced_Download_Rename = (advancedDownload.renameDownload == OnOffSetting.On);
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (info.wavConversion != OnOffSetting.UnSupport)
                {
                    settings.Advanced_Download_WAVConversion = (advancedDownload.wavConversion == OnOffSetting.On);
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (info.wavConversionSoundQuality != WAVConversionSoundQuality.UnSupport)
                {
                    settings.Advanced_Download_WAVConversionSoundQuality = (ushort)advancedDownload.wavConversionSoundQuality;
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                // The rename element is rebuilt from all nineteen fields and written
                // unconditionally; a failure affects the whole element at once.
                OlyAudComLib.OA_DOWNLOAD_RENAME_ELEMENT renameElement = new OlyAudComLib.OA_DOWNLOAD_RENAME_ELEMENT();
                renameElement.ren_authorId = advancedDownload.ren_authorId;
                renameElement.ren_completedDate = advancedDownload.ren_completedDate;
                renameElement.ren_createdDate = advancedDownload.ren_createdDate;
                renameElement.ren_downloadedDate = advancedDownload.ren_downloadedDate;
                renameElement.ren_fileName = advancedDownload.ren_fileName;
                renameElement.ren_jobNumber = advancedDownload.ren_jobNumber;
                renameElement.ren_optionItem1 = advancedDownload.ren_optionItem1;
                renameElement.ren_optionItem2 = advancedDownload.ren_optionItem2;
                renameElement.ren_optionItem3 = advancedDownload.ren_optionItem3;
                renameElement.ren_optionItem4 = advancedDownload.ren_optionItem4;
                renameElement.ren_optionItem5 = advancedDownload.ren_optionItem5;
                renameElement.ren_optionItem6 = advancedDownload.ren_optionItem6;
                renameElement.ren_optionItem7 = advancedDownload.ren_optionItem7;
                renameElement.ren_optionItem8 = advancedDownload.ren_optionItem8;
                renameElement.ren_optionItem9 = advancedDownload.ren_optionItem9;
                renameElement.ren_optionItem10 = advancedDownload.ren_optionItem10;
                renameElement.ren_priority = advancedDownload.ren_priority;
                renameElement.ren_priorityLevel = advancedDownload.ren_priorityLevel;
                renameElement.ren_workTypeId = advancedDownload.ren_workTypeId;
                settings.Advanced_Download_RenameElement = renameElement;
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            try
            {
                if (info.renameSeparator != RenameSeparator.UnSupport)
                {
                    // The separator is cast to ushort only when the current read did not report it
                    // as UnSupport.
                    settings.Advanced_Download_RenameSeparator = (ushort)advancedDownload.renameSeparator;
                }
            }
            catch (Exception exp)
            {
                Logger.LogError(memberInfo, exp);
                returnResult = true;
            }
            #endregion
            #endregion

            // Returns false if any single write above failed, even though the other writes went
            // through.
            if (returnResult == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get "Wireless Download" values(All Items) From DVR
        /// </summary>
        /// <param name="advancedDownloadEx"></param>
        /// <returns></returns>
        public ResultCode GetAdvancedWirelessDownloadEx(out AdvancedWirelessDownloadEx advancedDownloadEx)
        {
            // The out value is null only when dvrSettingsForGet is missing.
            advancedDownloadEx = null;

            MethodBase memberInfo = MethodBase.GetCurrentMethod();

            if (dvrSettingsForGet == null)
            {
                Logger.LogError(memberInfo, "dvrSettingsForGet == null");
                return ResultCode.ErrorNullReferenceException;
            }

            try
            {
                // The object is created before the sub-reads, so a failing
                // GetAdvancedWirelessDownload returns its code together with a partly filled
                // advancedDownloadEx.
                advancedDownloadEx = new AdvancedWirelessDownloadEx();

                // 1) まずは対象値の取得　解析処理上ないと困る値なのでtry-catchで失敗したら終もうかな
                ResultCode result = this.GetAdvancedWirelessDownload(out advancedDownloadEx.advancedWirelessDownload);
                // Only this sub-read is required; its failure code is passed back unchanged.
                if (result != ResultCode.Success)
                {
                    return result;
                }

                // 2) とりあえず1回目が取れる前提が崩れてないなら今の情報で戻しちゃう。2, 3がcatch食らう分にはそっちの情報は使わないので問題なし。
                // ひとまず1時点ダメだと死ぬかもなので、そうでなければ続行
                // folder password group ここから ========================================
                FolderPropertyList folderPasswordList = null;
                // Folder passwords are optional: on failure they keep their initial values and
                // only a log entry is written.
                result = this.GetFolderPropertyList(out folderPasswordList);
                if (result == ResultCode.Success)
                {
                    // Positions 0 to 6 of encryptionPasswardList map to folders A to G in order,
                    // so the list needs at least seven elements. A shorter list throws and ends up
                    // in the catch below.
                    advancedDownloadEx.folderPassword.folderA = folderPasswordList.encryptionPasswardList[0];
                    advancedDownloadEx.folderPassword.folderB = folderPasswordList.encryptionPasswardList[1];
                    advancedDownloadEx.folderPassword.folderC = folderPasswordList.encryptionPasswardList[2];
                    advancedDownloadEx.folderPassword.folderD = folderPasswordList.encryptionPasswardList[3];
                    advancedDownloadEx.folderPassword.folderE = folderPasswordList.encryptionPasswardList[4];
                    advancedDownloadEx.folderPassword.folderF = folderPasswordList.encryptionPasswardList[5];
                    advancedDownloadEx.folderPassword.folderG = folderPasswordList.encryptionPasswardList[6];
                }
                else
                {
                    Logger.LogError(memberInfo, "パスワード情報なしで継続");
                }
                // folder password group ここまで ========================================
                // Download File Types group ここから ============================
                DictationSetting dictation = null;
                // The download file type comes from the dictation settings rather than from the
                // download settings.
                result = GetDictationSetting(out dictation);
                if (result == ResultCode.Success)
                {
                    advancedDownloadEx.downloadFileTypes = dictation.downloadFileSetting;
                }
                else
                {
                    // どうしても取れない場合はデフォルト値で運用する
                    advancedDownloadEx.downloadFileTypes = DownloadSetting.AllFiles;
                    // If GetDictationSetting fails, AllFiles is used, the fallback is logged, and
                    // the method still returns Success.
                    Logger.LogError(memberInfo, "Download File Types を All Filesとして継続");
                }
                // Download File Types group ここまで ============================
            }
            catch (Exception excep)
            {
                // Exceptions such as an out-of-range password index return
                // ErrorSystemInformationGetAdvancedDownload.
                Logger.LogError(memberInfo, excep);
                return ResultCode.ErrorSystemInformationGetAdvancedDownload;
            }

            // Success here can also mean the folder passwords were missing or the file type was
            // defaulted.
            return ResultCode.Success;
        }
    }
}
