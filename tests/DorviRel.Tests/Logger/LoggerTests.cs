/*
 * Writes one line through the application's logger into a temporary folder and reads it back from
 * the dated component file. It also builds dated log folders and checks which ones the old-folder
 * clean-up removes. Each test uses its own GUID-named folder under the temp path and deletes it
 * afterwards.
 */
using System;
using System.IO;
using DSS.DSSLogger;
using Xunit;
using AppLogger = DorviRel.Utility.Logger;

namespace DorviRel.Tests.Logger
{
    /// <summary>
    /// The log as Program.Main sets it up, and the daily clean-up of old log folders.
    /// </summary>
    public class LoggerTests
    {
        [Fact]
        public void OutputLandsInTheComponentFileUnderTheGivenFolder()
        {
            string logFolder = Path.Combine(Path.GetTempPath(), "DorviRelLog" + Guid.NewGuid().ToString("N"));
            string text = "line " + Guid.NewGuid().ToString("N");
            try
            {
                // A fresh process has no logger yet.
                LogManager.ReleaseLogger();
                // Both LoggingEnable and UpdateOutputPath get the folder before CreateInstance
                // runs, which is the order this test keeps.
                AppLogger.LoggingEnable(logFolder);
                AppLogger.UpdateOutputPath(logFolder);
                AppLogger.CreateInstance(ComponentType.DAP);

                AppLogger.Output(AppLogger.LogType.Info, "LoggerTests", "Output", text);

                // The path is the folder, then today's date as yyyy-MM-dd, then the component name
                // with .log, e.g. <folder>/2026-12-01/DAP.log.
                string logFile = Path.Combine(logFolder, DateTime.Now.ToString("yyyy-MM-dd"), ComponentType.DAP + ".log");
                Assert.Contains("LoggerTests.Output - " + text, File.ReadAllText(logFile));
            }
            finally
            {
                // Releasing again leaves no logger behind for the next test, which also releases
                // first.
                LogManager.ReleaseLogger();
                Directory.Delete(logFolder, true);
            }
        }

        [Fact]
        public void CleanUpDeletesOnlyDateFoldersOlderThanTheLimit()
        {
            string logFolder = Path.Combine(Path.GetTempPath(), "DorviRelLog" + Guid.NewGuid().ToString("N"));
            Func<int, string> dated = days => Path.Combine(logFolder, DateTime.Today.AddDays(-days).ToString("yyyy-MM-dd"));
            // Each folder gets a small file, so a removed folder shows that deletion goes through
            // non-empty folders. The name "old" is not a date.
            foreach (string folder in new[] { dated(31), dated(30), dated(0), Path.Combine(logFolder, "old") })
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "DorviRel.log"), "x");
            }
            try
            {
                // HideForm.LogFolderDelete: base date today, limit 30 days.
                AppLogger.DeleteLogFolders(AppLogger.GetLogFoldersForDelete(logFolder, DateTime.Today, 30));

                // With limit 30, the folder 31 days old goes. The one exactly 30 days old stays,
                // as do today's folder and the non-date folder.
                Assert.False(Directory.Exists(dated(31)));
                Assert.True(Directory.Exists(dated(30)));
                Assert.True(Directory.Exists(dated(0)));
                Assert.True(Directory.Exists(Path.Combine(logFolder, "old")));
                // A log folder that does not exist gives an empty list rather than an exception.
                Assert.Empty(AppLogger.GetLogFoldersForDelete(Path.Combine(logFolder, "missing"), DateTime.Today, 30));
            }
            finally
            {
                Directory.Delete(logFolder, true);
            }
        }
    }
}
