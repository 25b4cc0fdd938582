/*
 * Checks the static LOG's level filter, its cache and its rotation. Every test gets its own
 * temporary folder, with the log and rotated-log paths pointed into it, the level set to WARNING
 * and the cache off. Dispose puts back the level, the maximum size, the cache switch and the cache
 * text, then deletes the folder. The resets matter because LOG is shared by every test in the
 * process.
 */
using System;
using System.IO;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    public class LogTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "gw-log-" + Guid.NewGuid().ToString("N"));

        public LogTests()
        {
            Directory.CreateDirectory(folder);
            LOG.logFilePath = Path.Combine(folder, "OutlookPluginGW.log");
            LOG.oldLogFilePath = Path.Combine(folder, "OutlookPluginGW.log.1");
            LOG.gCurrentDebugLevel = LOG.BTBCOLLogLevel.BTBCOL_WARNING;
            LOG.bDisableLogCache = true;
        }

        public void Dispose()
        {
            LOG.gCurrentDebugLevel = LOG.BTBCOLLogLevel.BTBCOL_NOLOG;
            LOG.maxFileSize = 10485760;
            LOG.bDisableLogCache = true;
            LOG.glogCacheString = "";
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OnlyMessagesUpToTheLevelAreWrittenAndTheCacheHoldsThemBack()
        {
            // At WARNING level, an ERROR message is written and an INFO message is not.
            LOG.LogMsg("kept", LOG.BTBCOLLogLevel.BTBCOL_ERROR);
            LOG.LogMsg("dropped", LOG.BTBCOLLogLevel.BTBCOL_INFO);
            string written = File.ReadAllText(LOG.logFilePath);
            Assert.Contains("ERROR: kept", written);
            Assert.DoesNotContain("dropped", written);

            // With the cache on, a message stays out of the file until WriteAllCacheToFile writes
            // it.
            LOG.bDisableLogCache = false;
            LOG.LogMsg("cached", LOG.BTBCOLLogLevel.BTBCOL_WARNING);
            Assert.DoesNotContain("cached", File.ReadAllText(LOG.logFilePath));
            LOG.WriteAllCacheToFile();
            Assert.Contains("WARNING: cached", File.ReadAllText(LOG.logFilePath));
        }

        [Fact]
        public void AFullLogIsRotatedToLog1()
        {
            LOG.maxFileSize = 100;
            // A message that fills the file exactly to the 100-byte limit does not rotate it yet.
            // The next write does: the full file moves to the rotated path, and the fresh file
            // starts with a "Logging date" header.
            LOG.LogMsg(new string('x', 100), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
            Assert.False(File.Exists(LOG.oldLogFilePath));

            LOG.LogMsg("after", LOG.BTBCOLLogLevel.BTBCOL_ERROR);
            Assert.Contains(new string('x', 100), File.ReadAllText(LOG.oldLogFilePath));
            string current = File.ReadAllText(LOG.logFilePath);
            Assert.StartsWith("************* Logging date:", current);
            Assert.Contains("ERROR: after", current);
            Assert.DoesNotContain("xxx", current);
        }
    }
}
