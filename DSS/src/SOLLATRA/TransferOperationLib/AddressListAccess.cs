/*
 * Builds an address book list from the email profile that the option manager marks as default.
 * GetAddressList asks GetEmailDefaultProfile for that profile, then GetMailServerConfig fills a
 * MailConnect with its send-side settings. When the profile's protocol is 6, the list is fetched
 * from the mail server by a SOLLATRAMail connect, Addrlist and disconnect sequence. For any other
 * protocol it is read from the option manager's POP/SMTP address settings. Both paths copy name
 * and address pairs into an AddressList and report the outcome as an AddressBookResult, logging
 * each failure.
 */
using DSS.Mail;
using SOLLATRA.Mail;
using DSS.TransferOperationLib;
using OptionManagement;
using System;
using System.Collections;

namespace SOLLATRA.TransferOperationLib
{
	 /// <summary>
	 /// Keeps only the option manager given at construction; every call to GetAddressList queries
	 /// it again and nothing is cached between calls.
	 /// </summary>
	 public class AddressListAccess
	 {
		 /// <summary>
		 /// オプションマネージャのオブジェクト（コンストラクタ引数）
		 /// </summary>
		 private OptionManager optionManagerObject = null;

		 /// <summary>
		 /// コンストラクタ
		 /// </summary>
		 /// <param name="optionManager">OptionManagerオブジェクト</param>
		 public AddressListAccess(OptionManager optionManager)
		 {
			 // Stored as given; a null here only shows up later, as a NullReferenceException when
			 // GetAddressList first calls into it.
			 this.optionManagerObject = optionManager;
		 }

		 /// <summary>
		 /// アドレス帳リスト取得
		 /// </summary>
		 /// <param name="moduleType"></param>
		 /// <param name="arrayAddressList"></param>
		 /// <returns></returns>
		 public AddressBookResult GetAddressList(ModuleType moduleType, out AddressList arrayAddressList)
		 {
			 TransferOperationExec.myInstance.LogObject.Info("AddressListAccess", "GetAddressList", "Method_Start");
			 // Starts as Error and is overwritten by each step, so every early return hands back
			 // the code of the step that failed.
			 AddressBookResult retAddressList = AddressBookResult.Error;
			 // An out parameter must be assigned before any return; callers get null on every
			 // failure and also on a Success with no entries.
			 arrayAddressList = null;

			 CfgMfEmailProfile optionEmailProfile = null;   // メールサーバー情報を格納する

			 AddressList returnData = new AddressList();

			 // デフォルトメールプロファイル情報取得
			 retAddressList = GetEmailDefaultProfile(optionManagerObject, out optionEmailProfile);
			 // Codes from the profile lookup (list read failed, list empty, no default) reach the
			 // caller unchanged.
			 if (retAddressList != AddressBookResult.Success)
			 {
				 return retAddressList;
			 }

			 // Created here and then filled in place by GetMailServerConfig with the profile's
			 // Send (SMTP) side settings.
			 MailConnect mailConnection = new MailConnect();

			 // メールサーバー接続情報を取得する
			 GetMailServerConfig(optionEmailProfile, SendReceiveType.Send, ref mailConnection);
			 mailConnection.userName = optionEmailProfile.strAccountName;
			 mailConnection.password = optionEmailProfile.strPassword;

			 // DSSクラウドであるか判断
			 if (optionEmailProfile.uiProtocol.Equals(6u))
			 {
				 // For protocol 6 the host, port and SSL type are reset to blank, the default port
				 // and no SSL, so no server fields stored in the profile are used for this
				 // connection.
				 mailConnection.hostName = string.Empty;
				 mailConnection.port = StaticValues.PORT_DEFAULT;
				 mailConnection.SetSSLType(enumSSLType.SSLNoUse);

				 SOLLATRAMail sollatraMailObject = new SOLLATRAMail();

				 // DSSクラウドの情報で接続を行いアドレス帳を取得する
				 EnumMailType enumMailType = EnumMailType.SMTPAUTH;

				 if (optionEmailProfile.uiProtocol == 6u)
				 {
					 enumMailType = EnumMailType.POP3BEFORESMTP;
				 }

				 // A failed Connect returns before the try block is entered, so the finally block
				 // and its Disconnect run only after a successful Connect.
				 if (sollatraMailObject.Connect(enumMailType, mailConnection) != EnumSOLLATRAMailResult.Success)
				 {
					 retAddressList = AddressBookResult.E_Invalid_Mail_Connect;
					 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetAddressList", "メールサーバへのConnectに失敗");
					 return retAddressList;
				 }

				 MailAddresses addressList = new MailAddresses();

				 try
				 {
					 // Addrlist fills addressList through ref; if it fails, the finally block
					 // still runs before E_Invalid_Mail_AddrList reaches the caller.
					 if (sollatraMailObject.Addrlist(ref addressList) != EnumSOLLATRAMailResult.Success)
					 {
						 retAddressList = AddressBookResult.E_Invalid_Mail_AddrList;
						 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetAddressList", "メールアドレス一覧の取得処理失敗");
						 return retAddressList;
					 }
				 }
				 catch (Exception ex)
				 {
					 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetAddressList", "メールサーバ接続時の例外");
					 TransferOperationExec.myInstance.LogObject.Fatal("AddressListAccess", "GetAddressList", "メールサーバ接続時：", ex);
					 // After an exception the method returns E_Invalid; the finally block still
					 // calls Disconnect.
					 retAddressList = AddressBookResult.E_Invalid;
					 return retAddressList;
				 }
				 finally
				 {
					 if (sollatraMailObject.Disconnect() != EnumSOLLATRAMailResult.Success)
					 {
						 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetAddressList", "メールサーバ接続の切断処理失敗");
					 }
				 }

				 AddressData addressData = new AddressData();

				 // アドレス帳リストが存在した場合データテーブルへ格納して返却する
				 foreach (MailAddress item in addressList)
				 {
					 // A fresh AddressData is made for each entry, so every element added to
					 // returnData is a separate object.
					 addressData = new AddressData();
					 addressData.Name = item.Name;
					 addressData.Address = item.Address;

					 returnData.Add(addressData);
				 }

				 // データが存在した場合
				 if (returnData.Count > 0)
				 {
					 // With zero entries the result is still Success but arrayAddressList stays
					 // null, so callers must treat null as an empty address book.
					 arrayAddressList = returnData;
				 }

				 retAddressList = AddressBookResult.Success;
			 }
			 else
			 {
				 // Option Managerのアドレス帳リストを取得する
				 CfgMfPopSmtpAddress cfgMfPopSmtpAddress = null;
				 // Any return other than NORMAL is reported as E_Invalid_Mail_AddrList, the same
				 // code used when the server-side Addrlist fails.
				 if (optionManagerObject.GetCfgMfPopSmtpAddress(ref cfgMfPopSmtpAddress) != Return.NORMAL)
				 {
					 retAddressList = AddressBookResult.E_Invalid_Mail_AddrList;
					 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetAddressList", "OptionManagerのPopSmtpAddress取得処理失敗");
					 return retAddressList;
				 }

				 ArrayList arrayAddrList = new ArrayList();
				 arrayAddrList = cfgMfPopSmtpAddress.arrMailAddress;

				 AddressData addressData = new AddressData();
				 // foreach casts each element of arrMailAddress to CfgMfMailAddress; an element of
				 // any other type would throw InvalidCastException, which this method does not
				 // catch.
				 foreach (CfgMfMailAddress item in arrayAddrList)
				 {
					 addressData = new AddressData();
					 addressData.Name = item.strName;
					 addressData.Address = item.strAddress;

					 returnData.Add(addressData);
				 }

				 // データが存在した場合
				 if (returnData.Count > 0)
				 {
					 arrayAddressList = returnData;
				 }

				 retAddressList = AddressBookResult.Success;
			 }

			 TransferOperationExec.myInstance.LogObject.Info("AddressListAccess", "GetAddressList", "Method_End");
			 return retAddressList;
		 }

		 /// <summary>
		 /// デフォルトEマールプロファイル情報を取得する
		 /// </summary>
		 /// <param name="optionManagerObject">OptionManagerオブジェクト</param>
		 /// <param name="optionEmailProfile">Email Profile情報オブジェクト</param>
		 /// <returns></returns>
		 private AddressBookResult GetEmailDefaultProfile(OptionManager optionManagerObject, out CfgMfEmailProfile optionEmailProfile)
		 {
			 TransferOperationExec.myInstance.LogObject.Info("AddressListAccess", "GetEmailDefaultProfile", "Method_Start");
			 AddressBookResult retDefaultEmailProfile = AddressBookResult.Error;
			 // Filled by GetCfgMfEmailProfileList through ref.
			 ArrayList emailProifileList = new ArrayList();
			 optionEmailProfile = null;

			 // OptionManagerのGetCfgMfEmailProfileListよりEmailProfileList情報取得する
			 if (optionManagerObject.GetCfgMfEmailProfileList(ref emailProifileList) != OptionManagement.Return.NORMAL)
			 {
				 retDefaultEmailProfile = AddressBookResult.E_Invalid_OptionManager_EmailProfileList;
				 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetEmailDefaultProfile", "OptionManagerのEmailProfileList情報取得処理失敗");
				 return retDefaultEmailProfile;
			 }

			 // EmailProfileList情報のが存在しなかった場合
			 if (emailProifileList.Count == 0)
			 {
				 // An empty list gets its own code, separate from a list that has entries but none
				 // marked as default.
				 retDefaultEmailProfile = AddressBookResult.E_Invalid_EmptyEmailProfile;
				 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetEmailDefaultProfile", "OptionManagerのEmailProfileList情報のデータが存在しない");
				 return retDefaultEmailProfile;
			 }

			 // EmailProfileListのデフォルト設定されているプロファイルを取得する
			 foreach (CfgMfEmailProfile emailProfile in emailProifileList)
			 {
				 // The first profile whose uiProfileDefault equals 1 is chosen and any later
				 // flagged ones are ignored; with flags 0, 1, 1 the second profile is returned.
				 // This early return skips the Method_End log.
				 if (emailProfile.uiProfileDefault.Equals(1u))
				 {
					 optionEmailProfile = emailProfile;
					 retDefaultEmailProfile = AddressBookResult.Success;
					 return retDefaultEmailProfile;
				 }
			 }

			 // Reached only when no profile carries the default flag, so optionEmailProfile stays
			 // null and E_Invalid_EmptyDefaultEmailProfile is returned.
			 if (retDefaultEmailProfile == AddressBookResult.Error)
			 {
				 retDefaultEmailProfile = AddressBookResult.E_Invalid_EmptyDefaultEmailProfile;
				 TransferOperationExec.myInstance.LogObject.Error("AddressListAccess", "GetEmailDefaultProfile", "デフォルト設定されているプロファイルが存在しない");
			 }

			 TransferOperationExec.myInstance.LogObject.Info("AddressListAccess", "GetEmailDefaultProfile", "Method_End");
			 return retDefaultEmailProfile;
		 }

		 /// <summary>
		 /// メールサーバ設定：オブジェクトの設定
		 /// </summary>
		 /// <param name="optionEmailProfile">プロファイル設定</param>
		 /// <param name="type">コネクション接続タイプ</param>
		 /// <param name="mailConnectionData">メール接続コネクション</param>
		 private void GetMailServerConfig(CfgMfEmailProfile optionEmailProfile, SendReceiveType type, ref MailConnect mailConnectionData)
		 {
			 TransferOperationExec.myInstance.LogObject.Info("AddressListAccess", "GetMailServerConfig", "Method_Start");

			 // These defaults remain for any protocol other than 1, 2 or 6: empty user and host,
			 // default port, no SSL and POP3 mode.
			 string userName = string.Empty;    // ユーザー名
			 string hostName = string.Empty;    // サーバー名
			 uint port = StaticValues.PORT_DEFAULT;        // ポート番号
			 enumSSLType sslType = enumSSLType.SSLNoUse;  // SSLタイプ
			 enumSSLMode sslMode = enumSSLMode.POP3;   // SSL モード

			 // 送受信プロトコルに応じたインスタンスを作成
			 if (optionEmailProfile.uiProtocol.Equals(1u) || optionEmailProfile.uiProtocol.Equals(2u))
			 {
				 // ユーザー名取得
				 userName = optionEmailProfile.strAccountName;

				 // サーバー名取得
				 hostName = optionEmailProfile.strServerInformationOutgoing;

				 // For protocols 1 and 2, Send takes port, SSL flag and mode from the SMTP fields
				 // of clsDetail and Receive from the POP fields; any other direction keeps the
				 // defaults. The mode is a plain cast of the stored number to enumSSLMode.
				 if (type == SendReceiveType.Send)
				 {
					 // ポート番号取得
					 port = optionEmailProfile.clsDetail.uiPortSettingSMTPPort;

					 // SSLタイプ取得
					 if (optionEmailProfile.clsDetail.uiPortSettingSMTPSSL.Equals(0u))
					 {
						 sslType = enumSSLType.SSLNoUse;
					 }
					 else if (optionEmailProfile.clsDetail.uiPortSettingSMTPSSL.Equals(1u))
					 {
						 // An SSL flag other than 0 or 1 matches neither test and leaves sslType
						 // at SSLNoUse.
						 sslType = enumSSLType.SSLUse;
					 }

					 // SSL モード取得
					 sslMode = (enumSSLMode)optionEmailProfile.clsDetail.uiPortSettingSMTPSSLMode;
				 }
				 else if (type == SendReceiveType.Receive)
				 {
					 // ポート番号取得
					 port = optionEmailProfile.clsDetail.uiPortSettingPOPPort;

					 // SSLタイプ取得
					 if (optionEmailProfile.clsDetail.uiPortSettingPOPSSL.Equals(0u))
					 {
						 sslType = enumSSLType.SSLNoUse;
					 }
					 else if (optionEmailProfile.clsDetail.uiPortSettingPOPSSL.Equals(1u))
					 {
						 sslType = enumSSLType.SSLUse;
					 }

					 // SSL モード取得
					 sslMode = (enumSSLMode)optionEmailProfile.clsDetail.uiPortSettingPOPSSLMode;
				 }
			 }
			 else if (optionEmailProfile.uiProtocol.Equals(6u))
			 {
				 // ユーザー名取得
				 userName = optionEmailProfile.strAccountName;

				 // サーバー名取得(プロトコルがDSSの場合はブランク参照)
				 hostName = string.Empty;

				 // ポート番号取得
				 port = StaticValues.PORT_DEFAULT;

				 // SSLタイプ取得(プロトコルがDSSの場合は0固定）
				 sslType = enumSSLType.SSLNoUse;
			 }

			 // ユーザー名
			 mailConnectionData.userName = userName;

			 // サーバー名
			 mailConnectionData.hostName = hostName;

			 // SSLタイプ・SSLモード
			 mailConnectionData.SetSSLParam(sslType, sslMode);

			 // ポート番号
			 mailConnectionData.port = port;

			 // パスワード
			 mailConnectionData.password = optionEmailProfile.strPassword;

			 // The caller's MailConnect now holds user, host, SSL parameters, port and password;
			 // the password is copied for every protocol, including ones that match no branch
			 // above.
			 TransferOperationExec.myInstance.LogObject.Info("AddressListAccess", "GetMailServerConfig", "Method_End");
		 }
	 }
}
