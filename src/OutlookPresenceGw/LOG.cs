/*
 * Static file logger shared across the gateway. InitLogFile reads the level and cache settings
 * from HKEY_CURRENT_USER, chooses the log folder (retrying in a temp folder if anything throws)
 * and writes a dated header. LogMsg then filters by level, timestamps each line and appends it to
 * an in-memory cache, which is flushed through createtracefile once it exceeds LOGCACHE_SIZE
 * characters or whenever caching is off. createtracefile rotates the log to a single ".1" backup
 * once it reaches maxFileSize bytes. All state is static; LogMsg serializes its appends and
 * flushes with logLock, and the other methods take no lock.
 */
using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

namespace OutlookPresenceGw
{
    public class LOG
    {
        /// <summary>
        /// LogMsg compares levels with &lt;=, so a higher value means more verbose. The values also
        /// index gdebugInfo.
        /// </summary>
        public enum BTBCOLLogLevel
        {
            BTBCOL_NOLOG,
            BTBCOL_ERROR,
            BTBCOL_WARNING,
            BTBCOL_INFO,
            BTBCOL_DEBUG,
            BTBCOL_TRACE
        }

        /// <summary>
        /// Measured in characters of glogCacheString, not bytes.
        /// </summary>
        public const long LOGCACHE_SIZE = 51200;

        public static string oldLogFilePath = "";
        public static string logFilePath = "";
        public static string debugInfoPath = "";
        /// <summary>
        /// True by default, so every message is written at once until InitLogFile reads
        /// DisableCache = 0.
        /// </summary>
        public static bool bDisableLogCache = true;
        /// <summary>
        /// 10 * 1024 * 1024 bytes; a file at or above this size is rotated on the next open.
        /// </summary>
        public static long maxFileSize = 10485760;
        public static string glogCacheString = "";
        public static BTBCOLLogLevel gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;
        /// <summary>
        /// Indexed by (int)level, so it must keep six entries in the enum's order.
        /// </summary>
        public static string[] gdebugInfo = {	"",
                                            "ERROR: ",
                                            "WARNING: ",
                                            "INFO: ",
                                            "DEBUG: ",
                                            "TRACE: "
                                        };

        // This locks the log
        private static Object logLock = new Object();


        public static void LogMsg(string msg, BTBCOLLogLevel level = BTBCOLLogLevel.BTBCOL_TRACE)
        {
            // Example: with the current level INFO (3), DEBUG (4) is dropped and ERROR (1) is
            // kept. The second test rejects out-of-range values cast from int, which would
            // otherwise index past gdebugInfo.
            if (level <= gCurrentDebugLevel 
                && level <= BTBCOLLogLevel.BTBCOL_TRACE)
            {
                lock (logLock)
                {
                    // "hh" is a 12-hour clock with no AM/PM marker.
                    msg = System.DateTime.Now.ToString("hh.mm.ss.fff: ") + gdebugInfo[(int)level] + msg + "\n";

                    // Write the buffer to a log-cache, to reduce access to the disk.
                    glogCacheString += msg;

                    // Write the buffer to the file once the buffer is exceeded or caching is disabled.
                    if (glogCacheString.Length > LOGCACHE_SIZE || bDisableLogCache == true)
                    {
                        // Write the cache-string to the log file.
                        WriteAllCacheToFile();
                    }
                }
            }
        }

        public static void WriteAllCacheToFile()
        {
            // When createtracefile returns null (level NOLOG), the cache is left as it is and not
            // cleared.
            StreamWriter writer = createtracefile(false);
            if (writer != null)
            {
                writer.Write(glogCacheString);
                glogCacheString = "";
                writer.Close();
            }
        }

        public static StreamWriter createtracefile(bool addDate)
        {
            // addDate forces a dated header. With FileMode.Append the file is created if it does
            // not exist.
            if (gCurrentDebugLevel == BTBCOLLogLevel.BTBCOL_NOLOG)
            {
                return null;
            }
            FileStream stream = new FileStream(logFilePath, FileMode.Append);
            if (stream == null)
            {
                return null;
            }
            bool switchedFile = false;

            stream.Seek(0, System.IO.SeekOrigin.End);
            long pos = stream.Length;
            // Rotation deletes the old backup, renames the current log to it and reopens a fresh
            // file. Example: a 10,485,760-byte log is rotated, the new file has length 0, and the
            // header is written without a leading newline.
            if (pos >= maxFileSize)
            {
                stream.Close();
                File.Delete(oldLogFilePath);
                File.Move(logFilePath, oldLogFilePath);
                stream = new FileStream(logFilePath, FileMode.Append);
                if (stream == null) 
                {
                    return null;
                }
                stream.Seek(0, System.IO.SeekOrigin.End);
                pos = stream.Length;
                switchedFile = true;
            }
            StreamWriter writer = new StreamWriter(stream);

            if (switchedFile || addDate)
            {
                // A newline separates the header from earlier content only when the file is not
                // empty.
                if (pos > 0)
                {
                    writer.Write("\n");
                }
                string logConfigParams = "************* Logging date:" + DateTime.Now.ToString("MM:dd:yyyy") + " *************\n\n";
                writer.Write(logConfigParams);
            }
            return writer;
        }

        /// <summary>
        /// Sets logFilePath and oldLogFilePath, which createtracefile needs. With the initial empty
        /// path, the FileStream constructor throws.
        /// </summary>
        public static void InitLogFile()
        {
            glogCacheString="";

            string companyName = Globals.ApplicationGlobals.getCompanyName();
            string productName = Globals.ApplicationGlobals.getProductName();
            string logcomment = string.Empty;

            try
            {
                string rootPath = "HKEY_CURRENT_USER\\Software\\" + companyName + "\\" + productName + "\\OutlookPlugin";
                // Null means the key itself is missing. If the key exists but LoggingLevel does
                // not, the default -1 comes back and logging is turned off.
                if (Registry.GetValue(rootPath, "LoggingLevel", -1) != null)
                {
                    int val = (int) Registry.GetValue(rootPath, "LoggingLevel", -1);
                    if (val != -1)
                    {
                        gCurrentDebugLevel = (BTBCOLLogLevel)val;
                    }
                    else
                    {
                        gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
                    }

                    // If DisableCache is absent, bDisableLogCache keeps its current value. Any
                    // exception in this try block, including from these int casts, leads to the
                    // temp-folder path below.
                    int value = (int) Registry.GetValue(rootPath, "DisableCache", -1);
                    if (value != -1)
                    {
                        if (value == 1)
                        {
                            bDisableLogCache = true;
                        }
                        else
                        {
                            bDisableLogCache = false;
                        }
                    }

                    logcomment = "Found logging values: \"" + gCurrentDebugLevel + "\" and \"" + bDisableLogCache.ToString() + "\"";
                }
                else
                {
                    logcomment = "Could not read \"" + rootPath +  "\"";
                    gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
                }

                // Resolves to the user's AppData\Local\<company>\<product>\logs folder.
                string logPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + "\\AppData\\Local\\" + companyName + "\\" + productName + "\\logs";

                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }

                logFilePath = Path.Combine(logPath, "OutlookPluginGW.log");
                oldLogFilePath = Path.Combine(logPath, "OutlookPluginGW.log.1");

                // write log to file
                StreamWriter writer = createtracefile(true);
                // Opening with addDate writes the dated session header. The writer is closed at
                // once because nothing else is written through it.
                if (writer != null)
                {
                    writer.Close();
                }

                // Since we are creating a new log i.e. new session we are printing a common info line
                bool tempbDisableLogCache = bDisableLogCache;
                bDisableLogCache = true; // disable cache to make sure both lines are written in log
                // Written at INFO level, so it only appears when the current level is INFO or more
                // verbose.
                LogMsg(logcomment, BTBCOLLogLevel.BTBCOL_INFO);
                // Restores the configured cache setting, so later messages go through the cache
                // again when it is enabled.
                bDisableLogCache = tempbDisableLogCache;
            }
            catch (Exception e)
            {

                // The failure is reported as a warning in the Application event log under the
                // source "PresenceGW".
                using (EventLog eventLog = new EventLog("Application"))
                {
                    eventLog.Source = "PresenceGW";
                    eventLog.WriteEntry("Initializing/creating log file failed and now log file will be created in $TEMP/BTBC_Outlook_Plugin folder",
                        System.Diagnostics.EventLogEntryType.Warning);
                }

                // Retry from temp folder
                string tempPath = System.IO.Path.GetTempPath() + "\\" + "BTBC_Outlook_Plugin";

                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                // The level and cache flags keep whatever values were set before the exception.
                logFilePath = Path.Combine(tempPath, "OutlookPluginGW.log");
                oldLogFilePath = Path.Combine(tempPath, "OutlookPluginGW.log.1");

                // write log to file
                StreamWriter writer = createtracefile(true);
                // Nothing catches an exception here, so a failure in the temp folder propagates to
                // the caller of InitLogFile.
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
    }
}
