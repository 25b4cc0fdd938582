/*
 * Implements the COM class the host creates through the class factory to reach presence
 * integration, backed by a single lazily created instance. GetAuthenticationInfo answers a version
 * handshake. For the newer version, it also starts a thread that waits for the OUTLOOK process to
 * exit and then clears m_bIsOutlookrunning. shuttingDownEvent reads that flag to decide whether to
 * raise OnShuttingDown before ending the process. GetInterface hands out the shared IM client or
 * the static automation object depending on the interface requested, and GetSupportedFeatures
 * reports a fixed feature mask. Register and Unregister run when the assembly is registered or
 * unregistered for COM.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;
namespace OutlookPresenceGw
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    [ComSourceInterfaces(typeof(_IUCOfficeIntegrationEvents))]
    public class BTBCPresenceGwInterface : UCOfficeIntegration, IUCOfficeIntegration
    {
        #region Private Data Members
        /// <summary>
        /// Static, so every interface instance returns the same automation object from
        /// GetInterface.
        /// </summary>
        private static BTBCAutomation m_AutomationObj = new BTBCAutomation();
        #endregion


        #region Private Functions
        /// <summary>
        /// Used by the Guid attribute, by the class factory when matching riid, and by the COM
        /// server when registering, so changing it here changes all of them.
        /// </summary>
        internal const string ClassId = "E3D1613A-93B2-4237-B4B8-B50595462C25";
        [ComRegisterFunction]
        public static void Register(Type t)
        {
            try 
            {
                BTBCCOMHelper.RegasmRegisterLocalServer(t);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                // Rethrows after printing, so a registration failure still fails the registration
                // call.
                throw ex;
            }
        
        }
        [ComUnregisterFunction]
        public static void Unregister(Type t)
        {
            try
            {
                BTBCCOMHelper.RegasmUnregisterLocalServer(t);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw ex;
            }
        }
        private static BTBCPresenceGwInterface m_BTBCPresenceGwInterfaceObj = null;
        /// <summary>
        /// Creates the instance on first call, with no locking. The class factory returns this same
        /// object for every activation, so all clients share its state.
        /// </summary>
        public static BTBCPresenceGwInterface getBTBCPresenceGwInterfaceObj()
        {
            if (null == m_BTBCPresenceGwInterfaceObj) 
            {
                m_BTBCPresenceGwInterfaceObj = new BTBCPresenceGwInterface();
            }
            return m_BTBCPresenceGwInterfaceObj;
        }
        public event _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler OnShuttingDown;
        /// <summary>
        /// Private, so getBTBCPresenceGwInterfaceObj is the only way to obtain an instance.
        /// </summary>
        private BTBCPresenceGwInterface() : base()
        {
                LOG.LogMsg(" Constructor for BTBCPresenceGwInterface",LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
        }

        #region Process related
        /// <summary>
        /// Win32 process access rights for OpenProcess. Only Synchronize is used; it is the right
        /// needed to wait on a process handle.
        /// </summary>
        public enum ProcessAccessFlags : uint
        {
            All = 0x001F0FFF,
            Terminate = 0x00000001,
            CreateThread = 0x00000002,
            VirtualMemoryOperation = 0x00000008,
            VirtualMemoryRead = 0x00000010,
            VirtualMemoryWrite = 0x00000020,
            DuplicateHandle = 0x00000040,
            CreateProcess = 0x000000080,
            SetQuota = 0x00000100,
            SetInformation = 0x00000200,
            QueryInformation = 0x00000400,
            QueryLimitedInformation = 0x00001000,
            Synchronize = 0x00100000
        }

                [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);
        const UInt32 INFINITE = 0xFFFFFFFF;
        const UInt32 WAIT_ABANDONED = 0x00000080;
        const UInt32 WAIT_OBJECT_0 = 0x00000000;
        const UInt32 WAIT_TIMEOUT = 0x00000102;

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        private static extern IntPtr OpenProcess(ProcessAccessFlags processAccess, bool bInheritHandle, int processId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Set true by the newer-version handshake and false once the watched process exits;
        /// shuttingDownEvent reads it.
        /// </summary>
        public bool m_bIsOutlookrunning = false;

        /// <summary>
        /// Blocks until the watched process exits, so it runs on its own thread and must not be
        /// called on the message-loop thread.
        /// </summary>
        public void checkOutlookProcess()
        {
            try
            {
                // Uses only the first match when several processes share the name. If none is
                // found, the flag keeps its current value.
                Process[] localByName = Process.GetProcessesByName("OUTLOOK");
                if (localByName.Length > 0)
                {                    
                    IntPtr ptr = OpenProcess(ProcessAccessFlags.Synchronize, false, localByName[0].Id);
                    if (ptr != IntPtr.Zero)
                    {

                        // INFINITE waits with no timeout. WAIT_OBJECT_0 means the process handle
                        // was signalled, i.e. the process ended; any other result leaves the flag
                        // unchanged.
                        uint res = WaitForSingleObject(ptr, INFINITE);
                        if (res == WAIT_OBJECT_0)
                        {
                            LOG.LogMsg("Outlook is not running now", LOG.BTBCOLLogLevel.BTBCOL_INFO);
                            m_bIsOutlookrunning = false;
                        }
                        // The handle is closed whatever the wait returned, once OpenProcess
                        // succeeded.
                        CloseHandle(ptr);
                    }
                }
            }
            catch (Exception e)
            {
                LOG.LogMsg(e.Message, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            }
        }
        #endregion
        #endregion

        #region BroadSoft Interface Implementation

        public string GetAuthenticationInfo(string _version)
        {
                string versionSupported = "15.0.0.0";
                LOG.LogMsg(" GetAuthenticationInfo Called with param " + _version, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                // Exact string match only. Each call that takes this branch starts another watcher
                // thread.
                if (versionSupported == _version)
                {
                    LOG.LogMsg(" GetAuthenticationInfo Returning <autheticationinfo>" + _version, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                    // The guide states you must also use the authenticationinfo element when 15.0.0.0 is used
                    // to state outlook is running
                    m_bIsOutlookrunning = true;
                    // The watcher is a foreground thread because IsBackground is not set, but
                    // Environment.Exit in shuttingDownEvent ends the process regardless.
                    Thread t = new Thread(new ThreadStart(checkOutlookProcess));
                    t.Start();
                    return "<authenticationinfo>";
                }
                else if (_version == "14.0.0.0")
                {
                    LOG.LogMsg(" GetAuthenticationInfo Returning <authenticationinfo><protocol>sip_kerberos</protocol></authenticationinfo>" + _version, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                    return "<authenticationinfo><protocol>sip_kerberos</protocol></authenticationinfo>";
                }
            else
                return "null value";
        }
        public object GetInterface(string _version, OIInterface _interface)
        {
            LOG.LogMsg(" GetInterface Called with param " + _version, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            // Any interface other than these two raises NotImplementedException, which COM interop
            // returns to the caller as E_NOTIMPL.
            switch (_interface)
            {
                case OIInterface.oiInterfaceILyncClient:
                {
                    {
                        LOG.LogMsg(" GetInterface RETURNING m_IMClient " + _version, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                        return BTBCIMClient.getIMClient();
                    }
                }
                case OIInterface.oiInterfaceIAutomation:
                    {
                        LOG.LogMsg(" GetInterface oiInterfaceIAutomation: RETURNING AUTOMATION " + _version, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                        return m_AutomationObj;
                    }
                default:
                    {
                        LOG.LogMsg(" GetInterface     : " + _version, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                        throw new NotImplementedException();
                    }
            }

            
        }
        public OIFeature GetSupportedFeatures(string _version)
        {

                // A fixed flag set, returned for every version string.
                OIFeature features = (OIFeature)3829;
                LOG.LogMsg(" GetSupportedFeatures Called with param " + _version + " return " +
                    features, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                return features;
            

        }
        /// <summary>
        /// Every path ends the process with Environment.Exit(0) after flushing the log cache. If
        /// the watched process is already gone, subscribers are dropped and the event is never
        /// raised. Otherwise OnShuttingDown is raised first, and any exception from a handler is
        /// logged so the exit still happens.
        /// </summary>
        public void shuttingDownEvent()
        {
            if (false == m_bIsOutlookrunning)
            {
                OnShuttingDown = null;
                LOG.WriteAllCacheToFile();
                Environment.Exit(0);
            }
            else if (OnShuttingDown != null)
            {
                try
                {
                    OnShuttingDown();
                }
                catch (Exception e)
                {
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception : " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
                }
            }
            LOG.LogMsg(" OnShuttingDown Called  ", LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            LOG.WriteAllCacheToFile();
            Environment.Exit(0);
        }        
        #endregion

    }
}
