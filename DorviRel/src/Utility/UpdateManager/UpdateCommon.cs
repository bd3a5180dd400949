/*
 * Holds the package and module name constants of the desktop app for the update code.
 */
using System.Windows.Forms;
using OlyAudComLib;

namespace DorviRel.Utility.UpdateManager
{
    public class UpdateCommon
    {
        public const string DESKTOPAPP_PACKAGE_NAME = "DORVETRO Cloud";
        public const string DESKTOPAPP_MODULE_NAME = "DORVETRO Cloud Desktop App";

        public UpdateCommon()
        {
        }
    }
}
