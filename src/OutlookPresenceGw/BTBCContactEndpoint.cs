/*
 * Wraps one contact endpoint (display name, URI, endpoint type and a capability bit mask) as a
 * COM-visible object whose properties only return the values given to the constructor. CanStart
 * hands the mask to BTBCHelper.checkContactCapability, so instant messaging is reported as
 * startable for any mask, and audio/video depends on the CapVoiceCall bit.
 */
using System;
using System.Diagnostics.Contracts;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class BTBCContactEndpoint : ContactEndpoint, IContactEndpoint
    {
        private string m_dispName;
        private string m_URI;
        private ContactEndpointType m_ContEndPntType;
        /// <summary>
        /// Int mask of BTBCHelper.CommunicationCapabilities bits; CanStart is its only reader here.
        /// </summary>
        private int m_caps;

        public BTBCContactEndpoint(string _disName, string _uri, ContactEndpointType _endPointType, int _caps)
            : base()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);

            m_dispName = _disName;
            m_URI = _uri;
            m_ContEndPntType = _endPointType;
            m_caps = _caps;
        }
        #region COM logic

        public string DisplayName
        {
            get { return m_dispName; }
        }

        public BroadsoftCollabLib.ContactEndpointType Type
        {
            get { return m_ContEndPntType; }
        }

        public string Uri
        {
            get { return m_URI; }
        }

        public bool CanStart(ModalityTypes _modalityTypes)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);

            return BTBCHelper.checkContactCapability(m_caps, _modalityTypes);
        }

        #endregion COM logic
    } // BTBCContactEndpoint
} // OutlookPresenceGw
