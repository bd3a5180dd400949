/*
 * Reads the service URLs the app needs from an encrypted XML settings file shipped in the
 * package's install folder. ConfigureFile keeps a single instance whose ConfigureInformation
 * property decrypts and parses that file on first access, then caches the result.
 * ConfigureInformation answers each URL by looking up a fixed element path through its
 * XMLDataReader base, and derives the API and dictation-list URLs by appending to the login URL.
 */
using System;
using System.IO;
using System.Xml;
using Windows.ApplicationModel;

namespace DorviRel.Utility
{
    public class ConfigureInformation : DSS.GUIControlLib.XMLDataReader
    {
        #region XML項目
        //クラウド生成情報
        private const string cSOFTWARE_ACTIVATION_INFO_URL = "services/dss_service_info/software_activation_info/url";
        /// <summary>
        /// Element paths inside the decrypted XML; each property looks its value up again on every
        /// access, and nothing is cached per value.
        /// </summary>
        private const string cSOFTWARE_UPDATE_INFO_URL = "services/dss_service_info/software_update_info/url";
        private const string cFIRMWARE_UPDATE_INFO_URL = "services/dss_service_info/firmware_update_info/url";
        private const string cDEVICE_MANUAL_INFO_URL = "services/dss_service_info/device_manual_info/url";
        private const string cDORVETRO_CLOUD_INFO_URL = "services/dss_service_info/dorvetro_cloud_login/url";
        #endregion

        #region プロパティ

        /// <summary> ソフトウェア有効化情報URL </summary>
        public string SoftwareActivateInfoURL
        {
            get
            {
                return base.getValue(cSOFTWARE_ACTIVATION_INFO_URL);
            }
        }

        /// <summary> ソフトウェアアップデート情報URL </summary>
        public string SoftwareUpdateInfoURL
        {
            get
            {
                return base.getValue(cSOFTWARE_UPDATE_INFO_URL);
            }
        }

        /// <summary> ファームウェアアップデート情報URL </summary>
        public string FirmwareUpdateInfoURL
        {
            get
            {
                return base.getValue(cFIRMWARE_UPDATE_INFO_URL);
            }
        }

        /// <summary> 取扱説明書情報URL </summary>
        public string DeviceManualInfoURL
        {
            get
            {
                return base.getValue(cDEVICE_MANUAL_INFO_URL);
            }
        }

        /// <summary> DORVETRO CloudアカウントリンクURL </summary>
        public string DORVETROCloudLoginURL
        {
            get
            {
                return base.getValue(cDORVETRO_CLOUD_INFO_URL);
            }
        }

        /// <summary> DORVETRO Stagingアカウント判定 </summary>
        public bool IsStaging
        {
            // True when the login URL contains the staging marker; the URL is read again on each
            // call.
            get
            {
                //DORVETRO CloudアカウントリンクURL
                return DORVETROCloudLoginURL.Contains("odmscloud-stg");
            }
        }

        /// <summary> DORVETRO Cloud APIベースURL </summary>
        public string DORVETROCloudApiBaseURL
        {
            // Plain concatenation with no separator handling, so the login URL must end in a slash
            // for this and the dictation-list URL to form valid paths.
            get
            {
                //DORVETRO CloudアカウントリンクURL
                return this.DORVETROCloudLoginURL + "dictation/api/";
            }
        }

        /// <summary> DORVETRO Cloud 音声データ一覧画面URL </summary>
        public string DORVETROCloudDictationListURL
        {
            get
            {
                return this.DORVETROCloudLoginURL + "dictations";
            }
        }
        #endregion

        /// <summary>
        /// Wraps an already parsed document; ConfigureFile passes it the decrypted settings.
        /// </summary>
        public ConfigureInformation(XmlDocument xmlDoc) : base(xmlDoc)
        {
        }
    }

    /// <summary>
    /// XML取り扱いクラス
    /// </summary>
    class ConfigureFile
    {
        /// <summary>
        /// Relative to the package install folder, to which LoadConfigFile joins it.
        /// </summary>
        private const string cCONFIGFILE_PATH = "DorviRel\\UpdateService\\olservice.dat";

        private ConfigureInformation _objConfigureInformation = null;

        //コンストラクタ
        private ConfigureFile()
        {
        }

        /// <summary>
        /// インスタンス取得処理
        /// </summary>
        /// <returns>シングルトンオブジェクト</returns>
        public static ConfigureFile GetInstance()
        {
            // Created on the first call and returned for every later call.
            if (_instance == null)
            {
                _instance = new ConfigureFile();
            }

            return _instance;
        }

        /// <summary> クラウド生成設定情報 </summary>
        public ConfigureInformation ConfigureInformation
        {
            get
            {
                ConfigureInformation objConfigureInformation;
                //初回設定
                if (_objConfigureInformation == null)
                {
                    // A missing file leaves the cache null, so the getter returns null and tries
                    // the load again on the next access; exceptions from decryption or XML parsing
                    // reach the caller and also leave the cache empty.
                    LoadConfigFile(out objConfigureInformation);
                    _objConfigureInformation = objConfigureInformation;
                }
                return _objConfigureInformation;
            }
        }

        /// <summary>
        /// configファイルの読み込み
        /// </summary>
        /// <param name="objConfigureInformation"></param>
        private void LoadConfigFile(out ConfigureInformation objConfigureInformation)
        {
            objConfigureInformation = null;
            // Package.Current needs package identity; in an unpackaged process it throws
            // InvalidOperationException.
            var configFilePath = System.IO.Path.Combine(global::Windows.ApplicationModel.Package.Current.InstalledLocation.Path, cCONFIGFILE_PATH);
            if (!File.Exists(configFilePath))
            {
                return;
            }

            com.pelnotia.Service.Communication comumnication = new com.pelnotia.Service.Communication();
            string strConfig = comumnication.ConfigLoad(configFilePath);  //暗号解除

            //XML作成
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws XmlException when the decrypted text is not well-formed XML.
            xmlDoc.LoadXml(strConfig);
            objConfigureInformation = new ConfigureInformation(xmlDoc); //Cloud設定
        }

        //自分自身のインスタンス保有
        private static ConfigureFile _instance;
    }
}
