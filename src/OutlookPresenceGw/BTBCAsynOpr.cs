/*
 * Presents COM callers with an asynchronous operation result that is already finished: completion,
 * success and cancelability are fixed to true, and only the async state and status code are
 * stored. Each getter writes a trace log line with the class and accessor name before returning.
 */
using System.Runtime.InteropServices;
using System.Reflection;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Operation result that always reports completed and succeeded; cancelling only logs.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class BTBCAsynOpr : AsynchronousOperation, IAsynchronousOperation
    {
        /// <summary>
        /// Leaves the status code at 0 and the async state null until they are set.
        /// </summary>
        public BTBCAsynOpr ()
	    {
                LOG.LogMsg(" BTBCAsynOpr " + GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name,LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                
	    }
        /// <summary>
        /// Set only through the internal StatusCode setter; DiagnosticCode does not read it.
        /// </summary>
        int m_statusCode;
        object m_asynState;

        #region IAsynchronousOperation Members

        /// <summary>
        /// Because the class re-lists IAsynchronousOperation, calls through that interface bind to
        /// these hiding members, while code holding the base AsynchronousOperation type reaches the
        /// inherited ones.
        /// </summary>
        public new object AsyncState
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_asynState;
            }
            set
            {
                // The value is concatenated into the message, so a null value adds nothing to the
                // text.
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "setting " + value, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                m_asynState = value;
            }
        }

        public new int DiagnosticCode
        {
            get 
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Always 1, whatever the status code.
                return 1; 
            }
        }

        public new bool IsCancelable
        {
            get 
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return true; 
            }
        }

        public new bool IsCompleted
        {
            get 
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Reported true at once, so a caller polling this sees the operation finished on
                // its first read.
                return true; 
            }
        }

        public new bool IsSucceeded
        {
            get 
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return true; 
            }
        }

        /// <summary>
        /// Status code is only settable from within this assembly.
        /// </summary>
        public new int StatusCode
        {
            get 
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name,LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_statusCode; 
            }
            // Unlike the other accessors, this setter writes no log line.
            internal set 
            {
                m_statusCode = value;
            }
        }

        /// <summary>
        /// Nothing is cancelled here: completion and success stay true afterwards.
        /// </summary>
        public new void CancelOperation()
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name,LOG.BTBCOLLogLevel.BTBCOL_TRACE);
        }

        #endregion
    }
}
