using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Diagnostics;
using TimerCallbackTask;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Represents an executable COM server that exports a single class (CoClass).
    /// </summary>
    public class BTBCPresenceGwCOMServer
    {
        /// <summary>
        /// Created with the singleton, so it lives as long as the process.
        /// </summary>
        TimerCb timerInstanceCb = new TimerCb();

        /// <summary>
        /// Gets the singleton instance of the BTBCPresenceGwCOMServer class.
        /// </summary>
        public static BTBCPresenceGwCOMServer Instance { get { return instance; } }

        /// <summary>
        /// Runs the COM Server.
        /// </summary>
        [MTAThread]
        public void Run()
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // The class object must be registered before the message loop starts, or activation
            // requests from the email client find no server.
            classFactory.RegisterClassObject();
            ApplicationDataPersistenceMgr.getApplicationDataPersistenceMgrObj().loadConnectorDataFrmRegistryPseudoApi();
            // Blocks until Shutdown calls ExitThread; only then is the class object revoked.
            Application.Run();
            LOG.LogMsg("Unregistering the classfactory\n", LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            classFactory.RevokeClassObject();
        }

        public void Shutdown()
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Ends Application.Run only when called on the thread running Run.
            Application.ExitThread();
        }

        #region Private implementation
        private BTBCPresenceGwCOMServer()
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);

            // Full path of this executable, passed to the factory, which does not use it.
            string applicationName = Process.GetCurrentProcess().MainModule.FileName;
            classFactory = ClassFactory.Create<BTBCPresenceGw>(applicationName);
        }

        /// <summary>
        /// Static initialiser builds the class factory once, before Instance is first read.
        /// </summary>
        private static readonly BTBCPresenceGwCOMServer instance = new BTBCPresenceGwCOMServer();
        private IClassFactory classFactory;
        #endregion
    }
}
