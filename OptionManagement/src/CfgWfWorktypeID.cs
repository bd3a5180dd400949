using System.Collections.Generic;

namespace OptionManagement
{
    /// <summary>
    /// Workflow: one worktype and its option items.
    /// </summary>
    public class CfgWfWorktypeID
    {
        /// <summary>Worktype ID.</summary>
        public string strId;

        /// <summary>External barcode (1 on, 2 off).</summary>
        public uint uiBarcode;

        /// <summary>Option items of the worktype.</summary>
        public List<CfgWfOptionItem> arrOptionItemList = new List<CfgWfOptionItem>();
    }
}
