/*
 * Carries one work item and the style, device drive, password and save flag needed to edit its job
 * data. The receiver edits the work item in place and reports back through Result.
 */
using System;

using DSS.CommonGUILib;
using DSS.DictationLib;

namespace DSS.UploadLib
{
    public class EditJobEventArgs : EventArgs
    {
        public WorkItemProperties WorkItem { get; private set; }

        public EditJobDataCommonDialog.StyleType StyleType { get; private set; }

        public string DeviceDrive { get; private set; }

        public string Password { get; private set; }

        public bool IsSave { get; private set; }

        /// <summary>
        /// Starts as Cancel. Only a handler that reaches the end of its edit path sets Success, so
        /// an early return reads as a cancel.
        /// </summary>
        public ResultCode Result { get; set; } = ResultCode.Cancel;

        public EditJobEventArgs(WorkItemProperties workItem,
            EditJobDataCommonDialog.StyleType styleType, string deviceDrive, string password, bool save)
        {
            WorkItem = workItem;
            StyleType = styleType;
            DeviceDrive = deviceDrive;
            Password = password;
            IsSave = save;

        }
    }//class
}
