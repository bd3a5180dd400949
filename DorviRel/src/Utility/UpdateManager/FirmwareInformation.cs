/*
 * Describes one firmware package read from update-manager XML. Its files live in a directory named
 * by the package hash under a base directory. BeginUpdate and EndUpdate set the flag that
 * IsExecuting reports; FirmwareUpdater calls them from its Begin and End callbacks. Save writes
 * status back to the XML.
 */
using System.IO;
using System.Xml;

using DSS.UpdateManagerLibrary;

namespace DorviRel.Utility.UpdateManager
{
    /// <summary>
    /// ファームウェア情報
    /// </summary>
    public class FirmwareInformation : ModuleInformation
    {
        #region コンストラクタ・デストラクタ

        public FirmwareInformation(XmlDocument xmlDoc, string pathBase) : base(xmlDoc)
        {
            // Must be set before Initialize, because ModuleDir combines it with Hash and
            // Path.Combine throws on a null part.
            baseDir_ = pathBase;
            Initialize(ModuleDir);

            // Status comes from the manager section of the XML, the same path Save writes back to.
            this._status = GetStatus("//package/manager/status");
        }

        #endregion コンストラクタ・デストラクタ

        #region パブリック

        public string ModuleDir
        {
            get { return Path.Combine(this.baseDir_, Hash); }
        }

        public string FirmwarePath
        {
            get { return Path.Combine(ModuleDir, FileName); }
        }

        public string DescriptonPath
        {
            get { return Path.Combine(ModuleDir, Description); }
        }

        public string moduleInfoXML
        {
            get
            {
                XmlNode manager = _xml.SelectSingleNode("//package");
                // Returns the inner XML of the first package element, or null when the document
                // has none.
                return manager?.InnerXml;
            }
        }

        public override bool IsFirmwareUpdata
        {
            get { return true; }
        }

        public void BeginUpdate()
        {
            this.isUpdating_ = true;
        }

        public void EndUpdate()
        {
            isUpdating_ = false;
        }

        public override bool IsExecuting
        {
            get { return this.isUpdating_; }
        }

        public override bool IsExecutable
        {
            get { return false; }
        }

        public override string BaseUrl
        {
            get
            {
                return GetSiteUrl(_destination);
            }
        }

        public override void Save(string dir)
        {
            // 状態を保存
            setValue("//package/manager/status", Status.ToString());
            // Status and total size are written back first; only a Finished status goes on to
            // delete files.
            setValue("//package/manager/total_size", TotalSize.ToString());

            // ダウンロードした、ファームウェアは削除する
            if (Status == ModuleStatus.Finished)
            {
                CleanupFiles();
            }
        }

        public override void Copy(ModuleInformation src)
        {
            base.Copy(src);
            // Points _dir at this object's own ModuleDir after the base copy, so files resolve
            // under this instance's base directory.
            this._dir = ModuleDir;
        }

        #endregion パブリック

        #region privateメンバ

        private string baseDir_;
        private bool isUpdating_;

        #endregion privateメンバ
    }
}
