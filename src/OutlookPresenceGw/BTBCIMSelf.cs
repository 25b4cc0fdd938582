/*
 * Represents the signed-in user to COM clients: it wraps the contact passed at construction, keeps
 * locally created phones, and answers the self interface's queries and publish requests. Event
 * raising is gated on the shared gateway object's m_bIsOutlookrunning flag, read afresh at each
 * call. Phones made through CreatePhone are kept as keys of m_phone and come back from Phones,
 * while the asynchronous methods do no work of their own and all return the same operation object.
 */
using BroadsoftCollabLib;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class BTBCIMSelf : Self, BroadsoftCollabLib.ISelf, BroadsoftCollabLib._ISelfEvents_Event
    {
        public event _ISelfEvents_OnPhonesChangedEventHandler OnPhonesChanged;
        public event _ISelfEvents_OnResiliencyModeChangedEventHandler OnResiliencyModeChanged;
        /// <summary>
        /// Contact supplied by the caller; Contact returns it, and CreatePhone reads its display
        /// name and communication capabilities, so a null contact makes CreatePhone throw.
        /// </summary>
        private BTBCContact m_selfContact;
        /// <summary>
        /// One operation object shared by every asynchronous call on this instance.
        /// </summary>
        private BTBCAsynOpr m_asynthOpr = new BTBCAsynOpr();
        /// <summary>
        /// Used as a set: only the keys matter, and each value is just this instance.
        /// </summary>
        private Dictionary<Phone, Object> m_phone = new Dictionary<Phone, Object>();
        private Dictionary<AccessPermission, Object> m_Accessperm = new Dictionary<AccessPermission, Object>();
        public BTBCIMSelf(BTBCContact tmpContact)
        {
            m_selfContact = tmpContact;
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
        }

        /**********Events**********/
        public void PhonesChanged()
        {
            // When the flag is false the handler list is wiped rather than skipped, so subscribers
            // stay dropped until they attach again, even after the flag turns true.
            if(BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == true)
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                if (OnPhonesChanged != null)
                {
                    // Handlers receive a null sender and null arguments, so they must not read
                    // either.
                    OnPhonesChanged(null, null);
                }
            }
            else
            {
                OnPhonesChanged = null;
            }
        }

        public void ResiliencyModeChanged()
        {
            // Same gating as PhonesChanged: a false flag clears every OnResiliencyModeChanged
            // subscriber.
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == true)
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                if (OnResiliencyModeChanged != null)
                {
                    OnResiliencyModeChanged(null, null);
                }
            }
            else
            {
                OnResiliencyModeChanged = null;
            }
        }

        /**********Collections**********/
        public Contact Contact
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_selfContact;
            }
        }
        public bool IsInResiliencyMode
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Reports true regardless of any state held by this object.
                return (true);
            }
        }
        public BroadsoftCollabLib.AccessPermission[] Permissions
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Copies the keys into a new array, so callers cannot alter the stored set; the
                // order follows the dictionary and is not guaranteed.
                List<AccessPermission> permissions = new List<AccessPermission>(m_Accessperm.Keys);
                return permissions.ToArray();
            }
        }
        public BroadsoftCollabLib.Phone[] Phones
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Snapshot of the phones added by CreatePhone, copied so later additions do not
                // change an array already handed out.
                List<Phone> phones = new List<Phone>(m_phone.Keys);
                return phones.ToArray();
            }
        }
        public bool PhotoDisplayed
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return (true);
            }
        }
        public BroadsoftCollabLib.ContactEndpoint TestCallEndpoint
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return null;
            }
        }
        /// <summary>
        /// Answers true for every endpoint type.
        /// </summary>
        public bool CanSetPhone(BroadsoftCollabLib.ContactEndpointType _phoneType)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return true;
        }
        public BroadsoftCollabLib.Phone CreatePhone(BroadsoftCollabLib.ContactEndpointType _phoneType, string _phoneUri, bool _toBePublished)
        {
                LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // The endpoint borrows the self contact's display name and capabilities and takes
                // only the URI and type from the caller.
                BroadsoftCollabLib.Phone tempPhone = new BTBCphone(new BTBCContactEndpoint(m_selfContact._contactAttributes._DisplayName, _phoneUri, _phoneType, m_selfContact._contactAttributes._CommunicationCapabilities), _toBePublished);
                // Storing the phone makes it visible through Phones; each call adds a new phone
                // object, and RemovePhone does not take entries out.
                m_phone[tempPhone] = this;
                return (tempPhone);
        }
        public BroadsoftCollabLib.Phone GetPhone(BroadsoftCollabLib.ContactEndpointType _phoneType)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Returns null for every type, including types already created through CreatePhone.
            return null;
        }
        public BroadsoftCollabLib.CustomAvailabilityState[] GetPublishableCustomAvailabilityStates(int _localeId)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }
        public Object GetSettingInternal(BroadsoftCollabLib.SettingItemTypeInternal _settingItem)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }
        public BroadsoftCollabLib.AsynchronousOperation PublishContactInformation(BroadsoftCollabLib.PublishableContactInformationType[] _publishablePresenceItemTypes, Object[] _publishablePresenceItemValues, object _selfCallback, object _state)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Hands back the shared operation without reading the arguments or invoking
            // _selfCallback.
            return m_asynthOpr;
        }
        public BroadsoftCollabLib.AsynchronousOperation RemovePhone(BroadsoftCollabLib.ContactEndpointType _phoneType, object _selfCallback, object _state)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return m_asynthOpr;
        }
        public BroadsoftCollabLib.AsynchronousOperation SetPhone(BroadsoftCollabLib.ContactEndpointType _phoneType, string _phoneUri, bool _toBePublished, object _selfCallback, object _state)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Also returns the shared operation; no phone is stored, so Phones does not reflect
            // this call.
            return m_asynthOpr;
        }
        public BroadsoftCollabLib.AsynchronousOperation SetPhones(BroadsoftCollabLib.Phone[] _phones, object _selfCallback, object _state)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return m_asynthOpr;
        }
    }
}
