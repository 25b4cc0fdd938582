/*
 * Wraps one contact endpoint, plus a flag saying whether it is to be published, and exposes it to
 * COM as a phone object. Each constructor call and property access writes a trace log line with
 * the type and member name before touching the field. As a result, the log records every read and
 * write made by clients.
 */
using System.Runtime.InteropServices;
using System.Reflection;
using BroadsoftCollabLib;
namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class BTBCphone : Phone, IPhone
    {
        ContactEndpoint m_endpoint;
        bool m_published;

        public BTBCphone(BTBCContactEndpoint _endpoint, bool _toBePublished)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            m_endpoint = _endpoint;
            m_published = _toBePublished;
        }

        /// <summary>
        /// Hides the base Phone member. The setter accepts any ContactEndpoint, whereas the
        /// constructor only takes a BTBCContactEndpoint.
        /// </summary>
        public new ContactEndpoint Endpoint
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_endpoint;
            }
            set
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                m_endpoint = value;
            }
        }

        public bool Published
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_published;
            }
            set
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                m_published = value;
            }
        }
    }
}
