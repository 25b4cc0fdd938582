/*
 * Immutable event payload for a client state transition: the constructor captures the previous and
 * new state, and the getters hand them back unchanged, each logging a trace line first.
 * AutoDispatch exposes the members to late-bound COM callers through IDispatch.
 */
using BroadsoftCollabLib;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class BTBCClientStateChanged : ClientStateChangedEventData,  BroadsoftCollabLib.IClientStateChangedEventData
    {
        BroadsoftCollabLib.ClientState m_newState;
        BroadsoftCollabLib.ClientState m_oldState;

        public BTBCClientStateChanged(BroadsoftCollabLib.ClientState OldState, BroadsoftCollabLib.ClientState NewState)
        {
            // The trace line names the running type and method via reflection, so the log shows
            // which constructor ran.
            LOG.LogMsg(" BTBCClientStateChanged " + GetType().Name + "::"+ MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            m_oldState = OldState;
            m_newState = NewState;
        }

        // Properties
        public BroadsoftCollabLib.ClientState NewState
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_newState;
            }
        }

        public BroadsoftCollabLib.ClientState OldState
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_oldState;
            }
        }

        /// <summary>
        /// Reports zero for every instance; the value does not depend on the transition that was
        /// captured.
        /// </summary>
        public int StatusCode
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return (0);
            }
        }
    }
}
