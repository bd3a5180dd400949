using System;
using System.Collections.Generic;

using DSS.CommonGUILib;
using OptionManagement;

namespace DSS.FolderLib
{
    /// <summary>A folder as the folder settings keep it: its option entry, path, kind and subfolder ids.</summary>
    public class FolderManageInfo
    {
        public CfgFdFolder Folder { get; set; }

        public string FolderPath { get; set; }

        public FolderType InnerType { get; set; }

        public List<uint> SubFolders { get; set; } = new List<uint>();
    }
}
