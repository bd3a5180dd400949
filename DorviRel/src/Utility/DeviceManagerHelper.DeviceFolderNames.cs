using DSS.CommonGUILib;
using DSS.DeviceOperation;

namespace DorviRel.Utility
{
    /// <summary>
    /// The device folder table's entry type, in a piece of its own so that CriptionInfo (and with
    /// it BackupFolderHelper) builds apart from the rest of DeviceManagerHelper.
    /// </summary>
    public partial class DeviceManagerHelper
    {
        /// <summary>
        /// Device Folder No and Device Folder Name
        /// </summary>
        public struct DEVICE_FOLDER_NAMES
        {
            /// <summary>
            /// Each entry ties one recorder voice folder number to its on-device folder name and
            /// folder type; the table is built in FOLDER_1..FOLDER_7 order.
            /// </summary>
            public DeviceVoiceFolderNo folderNo;
            public string folderName;
            public FolderType folderType;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="folderNo">フォルダ番号</param>
            /// <param name="folderName">フォルダ名</param>
            /// <param name="folderType">フォルダタイプ</param>
            public DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo folderNo, string folderName, FolderType folderType)
            {
                this.folderNo = folderNo;
                this.folderName = folderName;
                this.folderType = folderType;
            }
        }
    }
}
