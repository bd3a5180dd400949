/*
 * Loads a device configuration XML file and keeps three parts of it as separate objects: the
 * current device, the author and the worktype. The file is either one given by path, or
 * DefaultDevice.xml in the install folder that the registry records. Load must run first: it
 * decrypts folder passwords in the loaded document and then reads the version, application type,
 * device list and the three parts, in that order. GetCfgDvDevice switches the current device by
 * name, searching the list that Load kept. Save rebuilds a root element from the version, the type
 * and the three current parts, encrypts the non-empty folder passwords in that copy only, and
 * writes it compactly. Get8DigitVersion packs a dotted version string into one number.
 */
using Common;
using OptionXML;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace OptionManagement
{
	/// <summary>
	/// クラス：DeviceConfig
	/// 概要：外部ファイル（DeviceConfig.xml）を管理するクラス。
	/// </summary>
	public class DeviceConfig
	{
		/// <summary>
		/// DCPレジストリにインストールフォルダのキー.
		/// </summary>
		private const string DcpInstallPathKey = @"SOFTWARE\Minoza\DeviceCustomizationProgram3\Install";

		/// <summary>
		/// DCPレジストリにインストールフォルダのパスの名前.
		/// </summary>
		private const string DcpInstallPathName = @"Path";

		/// <summary>
		/// デフォルトデバイスXMLファイルの名称.
		/// </summary>
		private const string DefaultDeviceXmlFileName = @"DefaultDevice.xml";

		/// <summary>
		/// Application名:DCP.
		/// </summary>
		private const string AppliNameDcp = "DCP";

		/// <summary>
		/// ルートの先頭行.
		/// </summary>
		private const string ElementRootTop = "<DeviceConfig version=\"{0}\" type=\"{1}\">";

		/// <summary>
		/// ルートの終了行.
		/// </summary>
		private const string ElementRootEnd = "</DeviceConfig>";

		/// <summary>
		/// externalファイルのバージョン：6.0.0.0.
		/// </summary>
		private const string Version_6_0_0_0 = "6.0.0.0";

		/// <summary>
		/// externalファイルのバージョン：6.2.0.0.
		/// </summary>
		private const string Version_6_2_0_0 = "6.2.0.0";

		/// <summary>
		/// externalファイルのバージョン：6.3.0.0.
		/// </summary>
		private const string Version_6_3_0_0 = "6.3.0.0";

		#region for XPath
		/// <summary>
		/// XPath:externalファイルのバージョン.
		/// </summary>
		private const string XPathVersion = "/DeviceConfig/@version";

		/// <summary>
		/// XPath:AppliType.
		/// </summary>
		private const string XPathAppliType = "/DeviceConfig/@type";

		/// <summary>
		/// XPath:"Author".
		/// </summary>
		private const string XPathAuthor = "/DeviceConfig/Author";

		/// <summary>
		/// XPath:"Worktype".
		/// </summary>
		private const string XPathWorktype = "/DeviceConfig/Worktype";

		/// <summary>
		/// XPath:"Device".
		/// </summary>
		private const string XPathDevice = "/DeviceConfig/Device";

		/// <summary>
		/// XPath:"Device[@name={0}]".
		/// </summary>
		private const string XPathDeviceName = @"/DeviceConfig/Device[@name=""{0}""]";

		/// <summary>
		/// XPath:"Device/ElementList/Element[@id=9]/FolderDesign/FolderList/Folder/Password".
		/// </summary>
		private const string XPathDeviceFolderPassword = @"/DeviceConfig/Device/ElementList/Element[@id=9]/FolderDesign/FolderList/Folder/Password";

		/// <summary>
		/// XPath:"/DeviceConfig/Device[@name={0}]/ElementList/Element[@type={1}]".
		/// </summary>
		private const string XPathDeviceElement = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element[@type=""{1}""]";

		/// <summary>
		/// XPath:"/DeviceConfig/Device[@name={0}]/ElementList/Element/FunctionButton"
		/// </summary>
		private const string XPathDeviceFunctionButton = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FunctionButton";

		/// <summary>
		/// XPath:"/DeviceConfig/Device[@name={0}]/ElementList/Element/FunctionButton/FunctionButtonList2"
		/// </summary>
		private const string XPathDevieFunctionButtonList2 = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FunctionButton/FunctionButtonList2";

		/// <summary>
		/// XPath: "/DeviceConfig/Device[@name={0}]/ElementList/Element/FunctionButton/FunctionButtonList/{1}/{2}".
		/// </summary>
		private const string XPathDeviceFunctionButtonListValue = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FunctionButton/FunctionButtonList/{1}/{2}";

		/// <summary>
		/// XPath: "/DeviceConfig/Device[@name={0}]/ElementList/Element/FunctionButton/FunctionButtonList2/{1}/{2}/Value".
		/// </summary>
		private const string XPathDeviceFunctionButtonList2Value = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FunctionButton/FunctionButtonList2/{1}/{2}/Value";

		/// <summary>
		/// XPath: "/DeviceConfig/Device[@name={0}]/ElementList/Element/FunctionButton/FunctionButtonList/{1}/{2}/@transferValue".
		/// </summary>
		private const string XPathDeviceFunctionButtonListTransfer = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FunctionButton/FunctionButtonList/{1}/{2}/@transferValue";
		
		/// <summary>
		/// XPath: "/DeviceConfig/Device[@name={0}]/ElementList/Element/FunctionButton/FunctionButtonList2/{1}/{2}/@transferValue".
		/// </summary>
		private const string XPathDeviceFunctionButtonList2Transfer = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FunctionButton/FunctionButtonList2/{1}/{2}/@transferValue";

		/// <summary>
		/// XPath: "/DeviceConfig/Device[@name={0}]/ElementList/Element/FolderDesign/FolderList/Folder".
		/// </summary>
		private const string XPathDeviceFolderDesignFolder = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FolderDesign/FolderList/Folder";

		/// <summary>
		/// XPath: "/DeviceConfig/Device[@name={0}]/ElementList/Element/FolderDesign/FolderList/Folder/VoiceRecognition".
		/// </summary>
		private const string XPathDeviceFolderDesignFolderVR = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element/FolderDesign/FolderList/Folder/VoiceRecognition";

		/// <summary>
		/// XPath: データ流失防止.
		/// </summary>
		private const string XPathDataLossPrevention = @"/DeviceConfig/Device[@name=""{0}""]/ElementList/Element[@type=""{1}""]/DataLossPrevention";
		#endregion

		#region for Element ID

		/// <summary>
		/// ID：セキュリティ.
		/// </summary>
		private const string SecurityElementType = "106";

		#endregion

		/// <summary>
		/// XMLのProto.
		/// <para>externalファイルのロード時に使う.</para>
		/// </summary>
		private XmlData deviceConfigXml;

		/// <summary>
		/// XMLのデフォルト値.
		/// <para>外部ファイルが無い場合にデフォルト値として使う.</para>
		/// </summary>
		private XmlData defaultDeviceConfigXml;

		/// <summary>
		/// アプリケーションタイプ
		/// </summary>
		private AppliType appliType;

		/// <summary>
		/// 機器リスト.
		/// </summary>
		private XmlNodeList cfgDvDeviceXNodeList;

		/// <summary>
		/// 現在対象となっている機器の情報.
		/// </summary>
		private CfgDvDevice cfgDvDevice;

		/// <summary>
		/// プロダクト情報.
		/// </summary>
		private CfgWfAuthor cfgWfAuthor;

		/// <summary>
		/// ワークタイプ情報.
		/// </summary>
		private CfgWfWorktype cfgWfWorktype;

		/// <summary>
		/// プロダクトバージョン.
		/// <para>本メンバ変数はプロパティで管理することとし、プロパティによるgetのみ使用すること。</para>
		/// <para>直接参照・設定は禁止する。</para>
		/// </summary>
		private string profileVersion = string.Empty;

		/// <summary>
		/// Product Version Property.
		/// </summary>
		public string ProfileVersion
		{
			// Empty when the loaded file has no version attribute, and Get8DigitVersion then
			// yields 0.
			get { return this.profileVersion; }

			// Only LoadProfileVersion sets this. Save writes it unchanged into the root's version
			// attribute.
			private set { this.profileVersion = value; }
		}

		/// <summary>
		/// Proeprty:AppliType.
		/// </summary>
		public AppliType ApplicationType
		{
			get { return this.appliType; }

			// Save maps this back to the type attribute. Any value other than Dcp is written as an
			// empty string, which a later Load reads back as Unknown.
			set { this.appliType = value; }
		}

		/// <summary>
		/// 機器リスト.
		/// </summary>
		public CfgDvDevice CfgDvDevice
		{
			get { return this.cfgDvDevice; }

			// Load replaces this with the first device in the file, and GetCfgDvDevice replaces it
			// with the device that matches. Save writes only this one device, not the whole list
			// kept from the file.
			set { this.cfgDvDevice = value; }
		}

		/// <summary>
		/// プロダクト情報.
		/// </summary>
		public CfgWfAuthor CfgWfAuthor
		{
			get { return this.cfgWfAuthor; }

			set { this.cfgWfAuthor = value; }
		}

		/// <summary>
		/// ワークタイプ情報.
		/// </summary>
		public CfgWfWorktype CfgWfWorktype
		{
			get { return this.cfgWfWorktype; }

			set { this.cfgWfWorktype = value; }
		}

		/// <summary>
		/// アプリケーションの指定.
		/// </summary>
		public enum AppliType
		{
			/// <summary>
			/// 不明.
			/// </summary>
			Unknown = 0,

			/// <summary>
			/// DCP
			/// </summary>
			Dcp = 1,
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public DeviceConfig()
		{
		}

		/// <summary>
		/// deviceConfigFilePathが渡された場合は、外部ファイルをパス先よりロードする.
		/// deviceConfigFilePathに値が設定されていない場合は、DCPのインストールフォルダにある
		/// DefaultDevice.xmlをロードする。<br/>
		/// 条件に合致するデバイス設定情報から該当するデバイス名情報を扱い、ロードを行う <br/>
		/// 例：DSオプションマネージャーの場合、Authorは「Voice Recorder」、型名は「DS-9500」となる
		/// </summary>
		/// <param name="deviceConfigFilePath">外部ファイルのパス</param>
		public bool Load(string deviceConfigFilePath = null)
		{
			// 自動採用するパス＆ファイル名
			// DefaultDeviceのファイル名
			var defaultDeviceXmlPath = this.GetDefaultDeviceXmlPath();

			// DefaultDeviceはアプリのインストール先にあるはずなのでそこから呼ぶ。
			this.defaultDeviceConfigXml = this.GetDeviceConfigXmlData(defaultDeviceXmlPath);
			// The default file is resolved and read even when a path is given, but there is no
			// fallback to it. A missing or unreadable given file makes Load return false.
			if (string.IsNullOrEmpty(deviceConfigFilePath))
			{
				// ファイルの指定がない場合は、デフォルトデバイスの設定を使用する。
				this.deviceConfigXml = this.defaultDeviceConfigXml;
				// Reached when the registry lacks the install path or DefaultDevice.xml cannot be
				// read. Fields filled by an earlier Load stay as they were, though deviceConfigXml
				// is now null.
				if (this.deviceConfigXml == null)
				{
					return false;
				}
			}
			else
			{
				// 指定したデバイスコンフィグファイルを呼び出す。
				this.deviceConfigXml = this.GetDeviceConfigXmlData(deviceConfigFilePath);
				if (this.deviceConfigXml == null)
				{
					return false;
				}
			}

			// Folder passwords are read back as Save writes them: decrypted.
			foreach (XmlNode password in this.deviceConfigXml.getXmlNodes(XPathDeviceFolderPassword))
			{
				string decodeText;
				// Decryption rewrites the nodes of the loaded document itself, so the device,
				// author and worktype parts built below see plain text. A node whose text fails to
				// decrypt is kept as it was. Without a given path this document is the same object
				// as defaultDeviceConfigXml, so that one changes too.
				if (new Cryptogram().ExecDecrypt(password.InnerText, out decodeText))
				{
					password.InnerText = decodeText;
				}
			}

			// ここから各情報の読み込み。
			this.LoadProfileVersion();
			// These run only after the passwords are decrypted. LoadCfgDvDevice stores the device
			// list that GetCfgDvDevice later searches. A missing Author or Worktype leaves that
			// part null, and Load still returns true.
			this.LoadAppliType();
			this.LoadCfgDvDevice();
			this.LoadCfgWfAuthor();
			this.LoadCfgWfWorktype();
			// true only means that a file was read. The version, type or parts may still be empty
			// or null.
			return true;
		}

		/// <summary>
		/// 現在のロード情報をファイルへ保存する.
		/// </summary>
		/// <param name="deviceConfigFilePath">保存パス</param>
		public void Save(string deviceConfigFilePath)
		{
			// Unknown turns into an empty type attribute here.
			var appTypeString = this.GetAppliName(this.ApplicationType);
			var elements = new StringBuilder();

			// ElementRoot：先頭行
			elements.AppendFormat(ElementRootTop, this.ProfileVersion, appTypeString);

			// cfgDvDevice：Device列
			if (this.CfgDvDevice == null)
			{
				// A missing part is left out of the text. A file saved without a current device
				// has no Device element, so a later Load of it finds an empty device list.
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.CfgDvDevice is null.");
			}
			else
			{
				// Only the current device is written, and the other Device nodes of the loaded
				// file are dropped. Saving over the source file therefore keeps a single device.
				elements.Append(this.CfgDvDevice.XML.OuterXml);
			}

			// CfgWfAuthor：Author
			if (this.CfgWfAuthor == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.CfgWfAuthor is null.");
			}
			else
			{
				elements.Append(this.CfgWfAuthor.XML.OuterXml);
			}

			// CfgWfWorktype：Worktype
			if (this.CfgWfWorktype == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.CfgWfWorktype is null.");
			}
			else
			{
				elements.Append(this.CfgWfWorktype.XML.OuterXml);
			}

			// ElementRoot：終了行
			elements.Append(ElementRootEnd);

			var xmlDoc = new XmlDocument();
			// Parsing the assembled text gives a separate document. Encrypting the passwords below
			// changes only what is written, so the parts held in memory keep plain text and can be
			// saved again.
			xmlDoc.LoadXml(elements.ToString());

			//フォルダパスワード暗号化
			XmlNodeList folderPasswords = xmlDoc.SelectNodes(XPathDeviceFolderPassword);
			if (folderPasswords != null)
			{
				foreach (XmlNode password in folderPasswords)
				{
					// Empty passwords are written as empty. When encryption fails, that node keeps
					// its plain text in the written file.
					if (!string.IsNullOrEmpty(password.InnerText))
					{
						var cryptgram = new Cryptogram();
						string encodeText;
						if (cryptgram.ExecEncrypt(password.InnerText, out encodeText))
						{
							password.InnerText = encodeText;
						}
					}
				}
			}

			var option = new OptionXml(deviceConfigFilePath);
			OptionXml.XMLFileSaveOption saveOption = OptionXml.XMLFileSaveOption.Compact;
			option.FileSave(xmlDoc, saveOption);

			return;
		}

		/// <summary>
		/// 引数で渡した対象機器名と合致する機器設定情報を返す
		/// </summary>
		/// <param name="targetDeviceName">対象機器名</param>
		/// <returns>対象機器名と合致する機器設定情報</returns>
		public CfgDvDevice GetCfgDvDevice(string targetDeviceName)
		{
			// This list stays null until a Load has reached LoadCfgDvDevice, so a search needs a
			// prior successful Load.
			if (this.cfgDvDeviceXNodeList == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.cfgDvDeviceXNodeList is null.");
				return null;
			}

			CfgDvDevice matchedDevice = null;
			foreach (XmlNode node in this.cfgDvDeviceXNodeList)
			{
				// Each candidate node is parsed into its own document until one matches. The first
				// node whose strName equals targetDeviceName is taken, so with duplicate names the
				// later ones are never reached.
				var cfgDvDevice = new CfgDvDevice(this.CreateXmlDocument(node.OuterXml));
				if (cfgDvDevice.strName == targetDeviceName)
				{
					this.CfgDvDevice = cfgDvDevice;
					matchedDevice = cfgDvDevice;
					break;
				}
			}

			// When nothing matches, CfgDvDevice keeps its previous value and null is returned.
			if (matchedDevice == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.CfgDvDevice is null.");
			}

			return matchedDevice;
		}

		/// <summary>
		/// Version情報を８桁の数値として返す。
		/// </summary>
		public uint Get8DigitVersion()
		{
			// With an empty ProfileVersion, Split yields one empty part, TryParse fails, and the
			// result is 0.
			return Get8DigitVersion(this.ProfileVersion);
		}

		/// <summary>
		/// バージョン表記（XX.XXXX.XXXX.XXXX）から８桁の数値に変換する
		/// </summary>
		/// <param name="version">バージョン</param>
		public static uint Get8DigitVersion(string version)
		{
			// string.Split()でバージョン表記文字列を文字列配列として取得
			var arr = version.Split('.');
			// A null version throws at Split instead of giving 0.
			uint value = 0;
			uint wait = 1;

			// 各桁を2桁ずつ下位から積み上げる
			for (int i = 3; i >= 0; i--)
			{
				uint num = 0x00;
				if (i < arr.Length)
				{
					// 数値以外が入っている場合は0として扱う。
					uint.TryParse(arr[i], out num);
				}

				value += (num * wait);
				wait *= 100;
			}

			return value;
		}

		/// <summary>
		/// ロードしたデータからプロダクトバージョン情報を取得する.
		/// </summary>
		private void LoadProfileVersion()
		{
			this.ProfileVersion = this.deviceConfigXml.getValue(XPathVersion);
			if (string.IsNullOrEmpty(this.ProfileVersion))
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.ProfileVersion is null or empty.");
				// This turns a null from getValue into string.Empty, so callers such as Save and
				// Get8DigitVersion never see null.
				this.ProfileVersion = string.Empty;
			}
		}

		/// <summary>
		/// ロードしたデータからAppliTypeを取得し設定する.
		/// </summary>
		private void LoadAppliType()
		{
			var appTypeString = this.deviceConfigXml.getValue(XPathAppliType);
			// A whitespace-only type counts as missing. Any other text goes to GetAppliType, where
			// only the exact text "DCP" is recognised.
			if (string.IsNullOrWhiteSpace(appTypeString))
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "appTypeString is null or white space.");
				this.ApplicationType = AppliType.Unknown;
				return;
			}

			// appTypeの登録
			this.ApplicationType = this.GetAppliType(appTypeString);
		}

		/// <summary>
		/// ロードしたデータからCfgWfAuthor情報を取得する.
		/// </summary>
		private void LoadCfgWfAuthor()
		{
			var xmlNode = this.deviceConfigXml.getXmlNode(XPathAuthor);
			if (xmlNode == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "xmlNode is null.");
				// Cleared so that a part from an earlier Load does not survive a file without an
				// Author element.
				this.CfgWfAuthor = null;
				return;
			}

			// XmlNode でCfgWfAuthorを生成する
			var doc = this.CreateXmlDocument(xmlNode.OuterXml);
			// The node's text is parsed into a standalone document, so this part no longer shares
			// nodes with the loaded file.
			this.CfgWfAuthor = new CfgWfAuthor(doc);
			if (this.CfgWfAuthor == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.CfgWfAuthor is null.");
			}
		}

		/// <summary>
		/// ロードしたデータからCfgWfWorktype情報を取得する.
		/// </summary>
		private void LoadCfgWfWorktype()
		{
			var xmlNode = this.deviceConfigXml.getXmlNode(XPathWorktype);
			if (xmlNode == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "xmlNode is null.");
				// Cleared so that a worktype from an earlier Load does not survive a file without
				// a Worktype element.
				this.CfgWfWorktype = null;
				return;
			}

			// XmlNode でCfgWfWorktypeを生成する
			var doc = this.CreateXmlDocument(xmlNode.OuterXml);
			this.CfgWfWorktype = new CfgWfWorktype(doc);
			if (this.CfgWfWorktype == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.CfgWfWorktype is null.");
			}
		}

		/// <summary>
		/// ロードしたデータからCfgDvDevice情報を取得する.
		/// </summary>
		private void LoadCfgDvDevice()
		{
			this.cfgDvDeviceXNodeList = this.deviceConfigXml.getXmlNodes(XPathDevice);
			// With no Device nodes the current device becomes null, but the empty list is still
			// kept. GetCfgDvDevice then finds no match instead of failing its null check.
			if (this.cfgDvDeviceXNodeList.Count == 0)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.cfgDvDeviceXNodeList is null.");
				this.CfgDvDevice = null;
				return;
			}

			// リストの先頭情報を取得して使用する
			var doc = this.CreateXmlDocument(this.cfgDvDeviceXNodeList[0].OuterXml);
			// The first Device node in document order becomes the current device until
			// GetCfgDvDevice picks another.
			this.CfgDvDevice = new CfgDvDevice(doc);

			if (this.CfgDvDevice == null)
			{
				MethodBase method = MethodInfo.GetCurrentMethod();
				Assert(method, "this.CfgDvDevice is null.");
			}
		}

		/// <summary>
		/// 指定した文字列からXmlDocumentを生成する。
		/// </summary>
		/// <param name="outerXml">外部ファイルの文字列</param>
		private XmlDocument CreateXmlDocument(string outerXml)
		{
			var doc = new XmlDocument();
			// LoadXml throws on malformed text. The callers here pass the OuterXml of nodes that
			// were already parsed.
			doc.LoadXml(outerXml);

			return doc;
		}

		/// <summary>
		/// DCPのインストールフォルダのレジストリにアクセスし、インストールしたフォルダを取得する.
		/// </summary>
		/// <returns>installFolderPath：DCPのインストールフォルダのパス.</returns>
		private string GetDcpInstallFolderPath()
		{
			// The key is read under HKEY_LOCAL_MACHINE. A missing key or an empty Path value gives
			// string.Empty, which GetDeviceConfigXmlData then rejects, so a Load without a path
			// returns false.
			var regInstallKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(DcpInstallPathKey);
			if (regInstallKey == null)
			{
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "regInstallKey is null.");
				return string.Empty;
			}

			var installFolderPath = (string)regInstallKey.GetValue(DcpInstallPathName);
			if (string.IsNullOrEmpty(installFolderPath))
			{
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "installFolderPath is null or empty.");
				return string.Empty;
			}

			return installFolderPath;
		}

		/// <summary>
		/// デフォルトデバイスxmlのパスを返す.
		/// </summary>
		/// <returns>defaultXmlPath:デフォルトデバイスxmlのパス.</returns>
		private string GetDefaultDeviceXmlPath()
		{
			// ソフトウェアのインストール場所を取得する
			string installFolderPath = this.GetDcpInstallFolderPath();
			if (string.IsNullOrEmpty(installFolderPath))
			{
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "installFolderPath is null or empty.");
				return string.Empty;
			}

			// For example, an install folder of D:\App gives D:\App\DefaultDevice.xml.
			var defaultXmlPath = Path.Combine(installFolderPath, DefaultDeviceXmlFileName);
			if (string.IsNullOrEmpty(defaultXmlPath))
			{
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "defaultDeviceXmlPath is null or empty.");
				return string.Empty;
			}

			return defaultXmlPath;
		}

		/// <summary>
		/// DeviceConfigのXMLファイルをXmlData型に変換する.
		/// </summary>
		/// <param name="deviceXmlPath">デバイスXmlのパス.</param>
		/// <returns>XmlData</returns>
		private XmlData GetDeviceConfigXmlData(string deviceXmlPath)
		{
			// ファイルパス文字列のチェック
			if (string.IsNullOrWhiteSpace(deviceXmlPath))
			{
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "deviceXmlPath is null or  white space.");
				return null;
			}

			// ファイル存在チェック
			if (!File.Exists(deviceXmlPath))
			{
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "deviceXmlPath is not exist. deviceXmlPath=[{0}]", deviceXmlPath);
				return null;
			}

			XmlDocument xmlDoc;

			var xmlOption = new OptionXml(deviceXmlPath);
			// There are three ways to get null: a blank path, no file at that path, or FileLoad
			// returning false. Load turns each of them into false.
			if (!xmlOption.FileLoad(out xmlDoc))
			{
				// ファイルの読み込みに失敗
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "xmlOption.FileLoad(out xmlDoc) is false.");
				return null;
			}

			// XmlData型に変換
			var xmlData = new XmlData(xmlDoc);
			if (xmlData == null)
			{
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "xmlData is null.");
			}

			return xmlData;
		}

		/// <summary>
		/// 引数であわらされるアプリケーション名をAppliTypeで返す.
		/// </summary>
		/// <returns>appliType:アプリケーションのタイプ</returns>
		private AppliType GetAppliType(string appliName)
		{
			var appliType = AppliType.Unknown;
			// The comparison is exact, so "dcp" or " DCP" gives Unknown.
			if (appliName == AppliNameDcp)
			{
				appliType = AppliType.Dcp;
			}
			else
			{
				appliType = AppliType.Unknown;
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "appTypeString is nuknown. appTypeString=[{0}]", appliName);
			}

			return appliType;
		}

		/// <summary>
		/// アプリケーションの種別をアプリケーション名として返す
		/// </summary>
		/// <param name="appliType">アプリケーション種別</param>
		/// <returns>アプリケーション名</returns>
		private string GetAppliName(AppliType appliType)
		{
			string appliName = string.Empty;
			if (appliType == AppliType.Dcp)
			{
				appliName = AppliNameDcp;
			}
			else
			{
				appliName = string.Empty;
				var methodInfo = MethodInfo.GetCurrentMethod();
				Assert(methodInfo, "appliType is nuknown. appliType=[{0}]", appliType.ToString());
			}

			return appliName;
		}

		/// <summary>
		/// アサートする.
		/// </summary>
		/// <param name="method">メソッド情報</param>
		/// <param name="message">概要</param>
		private static void Assert(MethodBase method, string message)
		{
		}

		/// <summary>
		/// アサートする.
		/// </summary>
		/// <param name="method">MethodInfo</param>
		/// <param name="message">概要</param>
		/// <param name="args">引数</param>
		private static void Assert(MethodBase method, string message, params object[] args)
		{
		}

		/// <summary>
		/// メソッド名を取得する.
		/// </summary>
		/// <param name="method">メソッド情報</param>
		/// <returns>メソッド名</returns>
		private static string GetMethodName(MethodBase method)
		{
			return method.DeclaringType.Name + "." + method.Name;
		}
	} // DeviceConfigクラス: End
} // OptionManagement名前空間: End
