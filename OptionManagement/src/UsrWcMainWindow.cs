using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Preference: the main window of a module.
    /// </summary>
    public class UsrWcMainWindow : XmlData
    {
        /// <summary>The module whose main window this is.</summary>
        public ModuleType emModuleType { get; private set; }

        public UsrWcMainWindow(XmlDocument xmlDoc, ModuleType moduleType) : base(xmlDoc)
        {
            emModuleType = moduleType;
        }
    }
}
