/*
 * Writes a small DeviceConfig XML with a plain folder password, then loads, saves and loads it
 * again to check that the password and sections survive the round trip. It also checks that a
 * config saved without its Device section still loads.
 */
using System;
using System.IO;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.Options
{
    /// <summary>
    /// 013's DeviceConfig file: what Save writes (folder passwords encrypted) Load reads back.
    /// </summary>
    public class DeviceConfigTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "DeviceConfig" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(path);
            // Save leaves a .bak copy beside the file, and File.Delete does nothing when a file is
            // missing.
            File.Delete(path + ".bak");
        }

        [Fact]
        public void SavedConfigLoadsBackWithItsPasswordAndSections()
        {
            File.WriteAllText(path, "<DeviceConfig version=\"6.3.0.0\" type=\"DCP\"><Device name=\"DS-9500\"><ElementList><Element id=\"9\" type=\"9\">"
                + "<FolderDesign><FolderList><Folder><Password>1234</Password></Folder></FolderList></FolderDesign></Element></ElementList></Device>"
                + "<Author><Name>DR SMITH</Name></Author><Worktype /></DeviceConfig>");
            DeviceConfig config = new DeviceConfig();
            Assert.True(config.Load(path));
            config.Save(path);
            Assert.True(config.Load(path));
            // The password read after Save and Load is again 1234, so Load undoes the encryption
            // that Save applied.
            Assert.Equal("1234", config.CfgDvDevice.getValue("/Device/ElementList/Element/FolderDesign/FolderList/Folder/Password"));
            Assert.Equal("DS-9500", config.CfgDvDevice.strName);

            // Without its Device section the config still loads, with the other sections.
            config.CfgDvDevice = null;
            config.Save(path);
            Assert.True(config.Load(path));
            Assert.Null(config.CfgDvDevice);
            Assert.Equal("DR SMITH", config.CfgWfAuthor.getValue("/Author/Name"));
            Assert.NotNull(config.CfgWfWorktype);
            // The root's type="DCP" attribute maps to AppliType.Dcp.
            Assert.Equal(DeviceConfig.AppliType.Dcp, config.ApplicationType);
        }
    }
}
