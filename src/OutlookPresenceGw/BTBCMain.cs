/*
 * Process entry point: with any command-line argument it registers or unregisters the embedded COM
 * library and exits, and with none it runs the COM server. Registration extracts the DLL from the
 * assembly's resources into the executable's folder and hands it to regsvr32 without showing a
 * window.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

using System.Windows.Forms;


namespace OutlookPresenceGw
{
    class BTBCMain
    {
        private static string extractDLLFromResource(string binaryName)
        {
            byte[] bytes;
            // The resource name is the file name prefixed with OutlookPresenceGw.; a missing
            // resource yields a null stream, and the exception from reading its Length is caught
            // and logged by registerDLL.
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("OutlookPresenceGw." + binaryName))
            {
                bytes = new byte[(int)stream.Length];
                stream.Read(bytes, 0, bytes.Length);
            }
            string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            path = path + "\\" + binaryName;
            // FileMode.Create overwrites any existing copy, so unregistering also rewrites the
            // file before regsvr32 reads it.
            using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create)))
            {
                writer.Write(bytes);
            }
            return path;
        }

        private static void registerDLL(bool bReg = true)
        {
            try
            {
                string path = extractDLLFromResource("BroadsoftCollabLib.dll");
                // /s suppresses regsvr32's dialog boxes; /u switches it to unregistration.
                string strArguments = bReg ? " /s  " : "  /u  /s  ";
                Process exeProcess = new Process() { StartInfo = { FileName = "regsvr32.exe", Arguments = strArguments + "\"" + path + "\"", UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true } };
                exeProcess.Start();
                exeProcess.WaitForExit();
                exeProcess.Close();
            }
            catch (Exception e)
            {
                LOG.LogMsg("Unable to register dll : " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
            }
        }

        static void Main(string[] args)
        {   
            // Any argument selects registration mode; an unrecognised one does nothing and still
            // returns without starting the server.
            if(args.Length > 0)
            {
                try
                {
                    if(args[0] == "-register")
                    {
                        registerDLL();
                    }

                    if (args[0] == "-unregister")
                    {
                        registerDLL(false);
                    }
                }
                catch(Exception e)
                {
                    LOG.LogMsg("register dll :" + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
                }
                return;
            }

            try {
                BTBCPresenceGwCOMServer.Instance.Run();
            }
            catch (Exception e)
            {
                LOG.LogMsg("Unable to run the process : " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
            }
        }
    }
}
