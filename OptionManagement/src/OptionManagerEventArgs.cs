using System;

namespace OptionManagement
{
    /// <summary>
    /// Tells listeners which option data changed and how.
    /// </summary>
    public class OptionManagerEventArgs : EventArgs
    {
        /// <summary>Operation (see Operation).</summary>
        public uint uiOperation;

        /// <summary>Changed data (see DataType).</summary>
        public uint uiDataType;

        /// <summary>Data before the change (null for an add).</summary>
        public object clsPreObj;

        /// <summary>Data after the change (null for a delete).</summary>
        public object clsPostObj;
    }
}
