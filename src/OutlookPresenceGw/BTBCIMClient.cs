/*
 * Presents a presence service to a COM host as a client object. A lazily created singleton owns a
 * contact manager, a conversation manager and an API connector, and the connector's observer
 * wrapper turns service callbacks into contact updates, sign-in and sign-out. When the service
 * reports contact 0 it becomes the self contact, which signs the client in; a service sign-out
 * clears the contacts and signs the client out, and each transition raises StateChanged. Every
 * public event is forwarded only while the gateway interface's m_bIsOutlookrunning is true;
 * otherwise that event's handler list is dropped. A second COM class keeps a contact list together
 * with the last subscription settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    #region Definition
    /// <summary>
    /// COM callers reach the class through a dispatch interface and sink its events through
    /// _ILyncClientEvents; the interop layer pairs the events declared below with that interface's
    /// methods by name, so renaming an event breaks the pairing.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute(typeof(BroadsoftCollabLib._ILyncClientEvents))]
    public class BTBCIMClient : BroadsoftCollabLib.LyncClient
    #endregion
    {
        /// <summary>
        /// Raw capability bits from the service's sessionCapabilities callback. SignIn only logs
        /// them, and the Capabilities property does not read them; that property returns
        /// m_sessCapabilities.
        /// </summary>
        private int m_sessionCapabilities = 0;
        /// <summary>
        /// The single instance built by getIMClient; BTBCEventsWrapper reaches the client only
        /// through this field, so it must be assigned before any callback arrives.
        /// </summary>
        private static BTBCIMClient m_btbcImClient = null;
        private static readonly object m_btbcImClientLock = new object();

        private BroadsoftCollabLib.ClientType m_clientType = BroadsoftCollabLib.ClientType.ucClientTypeUC;
        /// <summary>
        /// Starts as a fixed flag combination, and only the Capabilities setter changes it.
        /// </summary>
        private BroadsoftCollabLib.LyncClientCapabilityTypes m_sessCapabilities = (BroadsoftCollabLib.LyncClientCapabilityTypes)179;

        private BroadsoftCollabLib.ConversationManager m_converSationMgr;
        private BroadsoftCollabLib.Self m_Self;
        /// <summary>
        /// The same instance is handed to BTBCEventsWrapper in the constructor, so contacts added
        /// by service callbacks appear through the ContactManager property.
        /// </summary>
        private BTBCContactManager m_ContactMgr;
        private BTBCContact m_BTBCSelfContact;
        private BroadsoftCollabLib.ClientState m_clientState;
        private BroadsoftCollabLib.ConferenceScheduler m_conferenceScheduler;
        private BroadsoftCollabLib.SignInConfiguration m_signInConfiguration;
        private BroadsoftCollabLib.DeviceManager m_deviceManager;
        private BroadsoftCollabLib.DelegatorClient[] m_delegatorClients;
        private BroadsoftCollabLib.Utilities m_utilities;
        private bool m_inSuppressedMode = false;
        /// <summary>
        /// Static guard that lets m_BTBCApi.Init run only once, however many times initImClient is
        /// called.
        /// </summary>
        private static bool m_inited = false;
        /// <summary>
        /// Makes SignIn and SignOut one-shot: a repeated call returns an operation without raising
        /// StateChanged again.
        /// </summary>
        private bool m_signedIn = false;
        /// <summary>
        /// Static, assigned in the private constructor, so getBTBCApi returns null until
        /// getIMClient has run once.
        /// </summary>
        private static BtbcAPIConnector m_BTBCApi;
        
        public static BtbcAPIConnector getBTBCApi()
        {
            return m_BTBCApi;
        }

        #region Client cosntructors
        /// <summary>
        /// The lock means concurrent first callers build only one client, and later callers wait
        /// until Init has returned. The instance is stored before initImClient runs, so callbacks
        /// raised during Init that use m_btbcImClient find it set.
        /// </summary>
        public static BTBCIMClient getIMClient()
        {
            lock (m_btbcImClientLock)
            {
                if (m_btbcImClient == null)
                {
                    m_btbcImClient = new BTBCIMClient();
                    m_btbcImClient.initImClient();
                }
                return m_btbcImClient;
            }
        }

        /// <summary>
        /// Public, so a later call is possible; the m_inited check turns it into logging only.
        /// </summary>
        public void initImClient()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            if (m_inited)
            {
                return;
            }
            m_BTBCApi.Init();
            m_inited = true;
        }
        
        /// <summary>
        /// Called by contactProperties for contact 0. The manager gets the self contact first and
        /// the Self wrapper is built next, so StateChanged handlers raised inside SignIn already
        /// see the new Self and Uri. The empty arguments have no effect because SignIn ignores its
        /// parameters. If contact 0 arrives again, Self is replaced but the second SignIn raises no
        /// event, because m_signedIn is already true.
        /// </summary>
        public void initSelfContact(BTBCContact tmpContact)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            m_BTBCSelfContact = tmpContact;
            m_ContactMgr.setSelfContact(m_BTBCSelfContact);
            m_Self = new BTBCIMSelf(m_BTBCSelfContact);
            SignIn("","","",null,null);
        }

        /// <summary>
        /// Private so that getIMClient is the only way to construct the client.
        /// </summary>
        private BTBCIMClient()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            m_ContactMgr = new BTBCContactManager();
            m_converSationMgr = new BTBCConversationMgr();
            // The contact manager is created first because the events wrapper keeps a reference to
            // it.
            m_BTBCApi = new BtbcAPIConnector(new BTBCEventsWrapper(m_ContactMgr));
            // The provider value goes 1 here, 2 after SignIn and back to 1 after SignOut.
            BTBCHelper.setImProviderUpAndRunValue(1);
        }
        #endregion

        #region Publich methods from Client

        public  BroadsoftCollabLib.ContactManager ContactManager
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_ContactMgr; 
            }
        }

        public BroadsoftCollabLib.ConversationManager ConversationManager
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  " + m_converSationMgr.ToString(), LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_converSationMgr; 
            }
        }

        public  BroadsoftCollabLib.Self Self
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_Self; 
            }
        }

        public string Uri
        {
            get 
            {
                // The self contact is set only after the service has sent contact 0; until then
                // there is no Uri.
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " for " + m_BTBCSelfContact?.Uri, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                return m_BTBCSelfContact?.Uri;
            }
        }

        public  BroadsoftCollabLib.ClientType Type
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  " + m_clientType.ToString(), LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_clientType; 
            }
        }

        /// <summary>
        /// Holds the state set by the last SignIn, SignOut or Shutdown.
        /// </summary>
        public  BroadsoftCollabLib.ClientState State
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  " + m_clientState.ToString(), LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                return m_clientState; 
            }
        }
        public  BroadsoftCollabLib.ConferenceScheduler ConferenceScheduler
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_conferenceScheduler; 
            }
        }

        public  BroadsoftCollabLib.SignInConfiguration SignInConfiguration
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_signInConfiguration; 
            }
        }

        /// <summary>
        /// The setter replaces the whole flag set; it raises no event and does not touch
        /// m_sessionCapabilities.
        /// </summary>
        public  BroadsoftCollabLib.LyncClientCapabilityTypes Capabilities
        {
            get
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  " + m_sessCapabilities.ToString(), LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_sessCapabilities;
            }
            set
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  " + value.ToString(), LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                m_sessCapabilities = value;
            }
        }

        public BroadsoftCollabLib.DeviceManager DeviceManager
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_deviceManager;
            }
        }

        public BroadsoftCollabLib.DelegatorClient[] DelegatorClients
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_delegatorClients;
            }
        }
        
        public  BroadsoftCollabLib.Utilities Utilities
        {
            get
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_utilities;
            }
        }

        public  bool InSuppressedMode
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_inSuppressedMode;
            }
        }
        #endregion

        #region State change methods

        /// <summary>
        /// The parameters are ignored; sign-in is driven by the self contact's arrival. Trace: if
        /// the state is ucClientStateSignedOut, it becomes ucClientStateSignedIn, StateChanged is
        /// raised with (SignedOut, SignedIn), and StatusCode becomes 0. If the client is already
        /// signed in, StatusCode is left unchanged. AsyncState is always the client, not _state.
        /// </summary>
        public  BroadsoftCollabLib.AsynchronousOperation SignIn(string _userUri, string _domainAndUser, string _password, object _IMClientCallback,object _state)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);

            BTBCAsynOpr asyncOpr = new BTBCAsynOpr();
            asyncOpr.AsyncState = this;

            if (m_signedIn == false)
            {
                m_signedIn = true;
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " With capabilities " + m_sessionCapabilities, LOG.BTBCOLLogLevel.BTBCOL_INFO);
                // The old state is captured before being overwritten so that the event can report
                // both ends of the transition.
                BroadsoftCollabLib.ClientState tmpState = m_clientState;
                m_clientState = BroadsoftCollabLib.ClientState.ucClientStateSignedIn;
                // Raises the event and sets the status only when the state actually changes.
                if (tmpState != m_clientState)
                {
                    this.StateChanged(this, new BTBCClientStateChanged(tmpState, m_clientState));
                    asyncOpr.StatusCode = 0;
                }
            }
            // Runs on every call, including repeated ones that change nothing else.
            BTBCHelper.setImProviderUpAndRunValue(2);
            return asyncOpr;
        }

        /// <summary>
        /// Reached from the service's signedOut callback. It runs only once after each sign-in;
        /// otherwise the returned operation keeps its default StatusCode.
        /// </summary>
        public  BroadsoftCollabLib.AsynchronousOperation SignOut(object _IMClientCallback, object _state)
        {
            BTBCAsynOpr asyncOpr = new BTBCAsynOpr();
            asyncOpr.AsyncState = this;

            if (m_signedIn)
            {
                m_signedIn = false;
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                // Contacts are cleared before the event is raised, so StateChanged handlers
                // already see an empty contact manager.
                m_ContactMgr.resetContactManager();
                BroadsoftCollabLib.ClientState tmpState = m_clientState;
                m_clientState = BroadsoftCollabLib.ClientState.ucClientStateSignedOut;
                asyncOpr.StatusCode = 0;
                this.StateChanged(this, new BTBCClientStateChanged(tmpState, m_clientState));
                BTBCHelper.setImProviderUpAndRunValue(1);
                // The gateway is told about the shutdown last, after listeners have seen the
                // signed-out state.
                BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().shuttingDownEvent();
            }
            return asyncOpr;
        }

        public  BroadsoftCollabLib.ApplicationRegistration CreateApplicationRegistration(string _appGuid, string _appName)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);

            return null;
        }

        public  BroadsoftCollabLib.AsynchronousOperation Initialize(string _appName, string _serverAddress, string _serverTransport, string _userAgent, string _sipUserDomain, 
            BroadsoftCollabLib.SupportedFeatures _features, object _IMClientCallback, object _state)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Initialisation happens through getIMClient and the service callbacks, so this entry
            // point always returns null.
            return null;
        }

        /// <summary>
        /// Runs unconditionally. It raises StateChanged even if the state is already
        /// ucClientStateShuttingDown, in which case the old and new states are equal. It leaves
        /// m_signedIn set, so a later signedOut from the service still runs SignOut.
        /// </summary>
        public  BroadsoftCollabLib.AsynchronousOperation Shutdown(object _IMClientCallback, object _state)
        {
            BroadsoftCollabLib.ClientState tmpState = m_clientState;
            m_clientState = BroadsoftCollabLib.ClientState.ucClientStateShuttingDown;
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            
            BTBCAsynOpr asyncOpr = new BTBCAsynOpr();
            asyncOpr.AsyncState = this;
            asyncOpr.StatusCode = 0;
            this.StateChanged(this, new BTBCClientStateChanged(tmpState, m_clientState));
            return asyncOpr;
        }
        #endregion
        #region Event_methods
        /// <summary>
        /// Each raising method below sets its event to null while m_bIsOutlookrunning is false, so
        /// subscribers must add their handlers again afterwards.
        /// </summary>
        public event BroadsoftCollabLib._ILyncClientEvents_OnCapabilitiesChangedEventHandler OnCapabilitiesChanged;
        public event BroadsoftCollabLib._ILyncClientEvents_OnCredentialRequestedEventHandler OnCredentialRequested;
        public event BroadsoftCollabLib._ILyncClientEvents_OnDelegatorClientAddedEventHandler OnDelegatorClientAdded;
        public event BroadsoftCollabLib._ILyncClientEvents_OnDelegatorClientRemovedEventHandler OnDelegatorClientRemoved;
        public event BroadsoftCollabLib._ILyncClientEvents_OnNotificationReceivedEventHandler OnNotificationReceived;
        public event BroadsoftCollabLib._ILyncClientEvents_OnSignInDelayedEventHandler OnSignInDelayed;
        public event BroadsoftCollabLib._ILyncClientEvents_OnStateChangedEventHandler OnStateChanged;

        /// <summary>
        /// Called from sessionCapabilities. The try covers the handler call, so a handler's
        /// exception is logged instead of reaching the service callback.
        /// </summary>
        public  void CapabilitiesChanged(BroadsoftCollabLib.LyncClient _eventSource, BroadsoftCollabLib.PreferredCapabilitiesChangedEventData _eventData)
        {
            // The whole handler list is discarded, not just skipped for this one event.
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnCapabilitiesChanged = null;
                return;

            }
            try
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                if (this.OnCapabilitiesChanged != null)
                    this.OnCapabilitiesChanged(_eventSource, _eventData);
            }
            catch (Exception e)
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " ERROR : " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
            }
        }

        /// <summary>
        /// There is no try here, so an exception thrown by a handler goes back to the caller; the
        /// same holds for the other raisers below, except StateChanged.
        /// </summary>
        public  void CredentialRequested(BroadsoftCollabLib.LyncClient _eventSource, BroadsoftCollabLib.CredentialRequestedEventData _eventData)
        {
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnCredentialRequested = null;
                return;

            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnCredentialRequested != null)
                this.OnCredentialRequested(_eventSource, _eventData);
        }

        public  void DelegatorClientAdded(BroadsoftCollabLib.LyncClient _eventSource, BroadsoftCollabLib.DelegatorClientCollectionEventData _eventData)
        {
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnDelegatorClientAdded = null;
                return;

            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnDelegatorClientAdded != null)
                this.OnDelegatorClientAdded(_eventSource, _eventData);
        }

        public  void DelegatorClientRemoved(BroadsoftCollabLib.LyncClient _eventSource, BroadsoftCollabLib.DelegatorClientCollectionEventData _eventData)
        {
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnDelegatorClientRemoved = null;
                return;

            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnDelegatorClientRemoved != null)
                this.OnDelegatorClientRemoved(_eventSource, _eventData);
        }

        public  void NotificationReceived(BroadsoftCollabLib.LyncClient _eventSource, BroadsoftCollabLib.LyncClientNotificationReceivedEventData _eventData)
        {
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnNotificationReceived = null;
                return;

            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnNotificationReceived != null)
                this.OnNotificationReceived(_eventSource, _eventData);
        }
        
        public  void SignInDelayed(BroadsoftCollabLib.LyncClient _eventSource, BroadsoftCollabLib.SignInDelayedEventData _eventData)
        {
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnSignInDelayed = null;
                return;

            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnSignInDelayed != null)
                this.OnSignInDelayed(_eventSource, _eventData);
        }

        /// <summary>
        /// Called from SignIn, SignOut and Shutdown. Only the handler call is wrapped, so a failing
        /// handler is logged and SignOut still goes on to update the provider value and notify the
        /// gateway.
        /// </summary>
        public  void StateChanged(BroadsoftCollabLib.Client _eventSource, BroadsoftCollabLib.ClientStateChangedEventData _eventData)
        {
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnStateChanged = null;
                return;
            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnStateChanged != null)
            {
                try
                {
                    this.OnStateChanged(_eventSource, _eventData);
                }
                catch (Exception e)
                {
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception : " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
                }
            }
        }
        #endregion
        /* Internal class to avoid the clash of method names of C# event model and called by */
        internal class BTBCEventsWrapper : CommunicatorApi.BTBCApiObserverWrapper
        {
            /// <summary>
            /// The client's contact manager, passed in by the constructor; contact callbacks act on
            /// it directly.
            /// </summary>
            private BTBCContactManager m_contactManager;
            public BTBCEventsWrapper(BTBCContactManager contactManager)
            {
                m_contactManager = contactManager;
            }
            /// <summary>
            /// Only logs; the client state changes through the signedOut callback, not through
            /// connection state.
            /// </summary>
            public override void connectionStateChange(int connState)
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " connState " + connState, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            }

            /// <summary>
            /// The service presence code is converted with BTBCHelper before it is stored, so the
            /// contact manager only ever holds converted values.
            /// </summary>
            public override void contactPresence(int contactID, int presenceState)
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " contactID " + contactID + 
                    "  presenceState " + presenceState, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                m_contactManager.modifyContactAttribute(contactID, BTBCContactAttributesType.PresenceState, BTBCHelper.BTBCStatusTo_MSFT_PresenceStatus(presenceState));
            }

            /// <summary>
            /// Everything, including building the log text, is inside the try, so bad input such as
            /// a null props is logged instead of being thrown back to the service. Example: props
            /// {a=1, b=2} gives a log text of "\na = 1\nb = 2".
            /// </summary>
            public override void contactProperties(int contactId, Dictionary<string, string> props, int communicationCapabilities)
            {
                String nameKeyVal = String.Empty;
                try
                {
                    foreach (KeyValuePair<string, string> entry in props)
                    {
                        nameKeyVal = nameKeyVal + "\n" + entry.Key + " = " + entry.Value;
                    }
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " contact with props " + nameKeyVal + " \n communicationCapabilities " + communicationCapabilities, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);

                    BTBCContactAttributes tmpContAttr = BTBCHelper.getContactPropertiesFromDictionary(props);
                    // The id and capabilities come from the callback arguments and are set after
                    // the dictionary has been converted.
                    tmpContAttr._ContactID = contactId;
                    tmpContAttr._CommunicationCapabilities = communicationCapabilities;
                    BTBCContact tmpContact = m_contactManager.AddContactFromCommunicator(tmpContAttr);
                    if (contactId == 0)
                    {
                        // This reaches the client through the static instance, so it relies on
                        // getIMClient having assigned m_btbcImClient before the service starts
                        // sending callbacks.
                        m_btbcImClient.initSelfContact(tmpContact);
                    }
                }
                catch (Exception e)
                {
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception while adding the contact " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
                }
            }

            /// <summary>
            /// Removes by the service's numeric id, not by Uri.
            /// </summary>
            public override void contactRemoved(int contactId)
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                m_contactManager.RemoveContactFromCommunicatorByContactID(contactId);
            }

            public override void disconnectReason(int disConnReason)
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            }

            /// <summary>
            /// The raw bits are always kept. The self contact is updated and CapabilitiesChanged is
            /// raised only once contact 0 has been set. Bits that arrive earlier are only logged
            /// later by SignIn; the self contact takes its capabilities from the
            /// communicationCapabilities of its own contactProperties call.
            /// </summary>
            public override void sessionCapabilities(int caps)
            {
                m_btbcImClient.m_sessionCapabilities = caps;
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " value is : " + caps, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                if (m_btbcImClient.m_BTBCSelfContact != null)
                {
                    m_btbcImClient.m_BTBCSelfContact.setContactAttribute(BTBCContactAttributesType.CommunicationCapabilities, caps);
                    // The event carries capability types converted by BTBCHelper, not the raw
                    // caps.
                    m_btbcImClient.CapabilitiesChanged(m_btbcImClient, new BTBCCCapabilitiesInfo(BTBCHelper.getLyncClientCapabilityTypesFromBTBCCaps(caps)));
                }
            }

            /// <summary>
            /// Routes the service's sign-out through SignOut, which clears the contacts and raises
            /// StateChanged only if the client is signed in.
            /// </summary>
            public override void signedOut()
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                m_btbcImClient.SignOut(null,null);
            }
        }
    }

    #region Definition
    /// <summary>
    /// Keeps the contacts a caller has added, along with the settings given to its last Subscribe
    /// call.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BTBCContactSubcription : BroadsoftCollabLib.ContactSubscription
    #endregion
    {
        /// <summary>
        /// Keeps insertion order and allows duplicates; no add method checks for existing entries.
        /// </summary>
        private List<BroadsoftCollabLib.Contact> m_subscribedContacts;
        /// <summary>
        /// These defaults are what LastSubscribedContactInformation reports until Subscribe is
        /// called.
        /// </summary>
        private BroadsoftCollabLib.ContactInformationType[] m_lastContInfoTypes = { BroadsoftCollabLib.ContactInformationType.ucPresenceOffice, BroadsoftCollabLib.ContactInformationType.ucPresenceDisplayName,
                                                                            BroadsoftCollabLib.ContactInformationType.ucPresenceWorkPhoneNumber, BroadsoftCollabLib.ContactInformationType.ucPresenceCellPhoneNumber};
        private BroadsoftCollabLib.ContactSubscriptionRefreshRate m_lastSybRefRate = BroadsoftCollabLib.ContactSubscriptionRefreshRate.ucSubscriptionFreshnessHigh;

        public BTBCContactSubcription()
        {
            m_subscribedContacts = new List<BroadsoftCollabLib.Contact>();
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
        }

        /// <summary>
        /// ToArray returns a new array each call, so callers cannot change the internal list
        /// through it.
        /// </summary>
        public BroadsoftCollabLib.Contact[] Contacts
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_subscribedContacts.ToArray();
            }
        }

        public BroadsoftCollabLib.ContactInformationType[] LastSubscribedContactInformation
        {
            get
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_lastContInfoTypes;
            }
            // Stores the caller's array reference, so the getter hands back that same array.
            internal set
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                m_lastContInfoTypes = value;
            }
        }

        public BroadsoftCollabLib.ContactSubscriptionRefreshRate LastSubscribedRefreshRate
        {
            get 
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_lastSybRefRate;
            }
            set
            {
                m_lastSybRefRate = value;
            }
        }

        /// <summary>
        /// The exception handler logs at trace level, so a failed add is easy to miss in the logs.
        /// </summary>
        public void AddContact(BroadsoftCollabLib.Contact _contact)
        {
            try
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " for " + _contact.Uri, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                m_subscribedContacts.Add(_contact);
            }
            catch(Exception e)
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception " + _contact.Uri + "  " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            }
        }

        public void AddContactByUri(string _contactUri)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
        }

        /// <summary>
        /// Appends every element as given, including any that are already in the list.
        /// </summary>
        public void AddContacts(BroadsoftCollabLib.Contact[] _contacts)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            m_subscribedContacts.AddRange(_contacts);
        }

        /// <summary>
        /// List.Remove drops only the first equal element and does nothing if the contact is
        /// absent.
        /// </summary>
        public  void RemoveContact(BroadsoftCollabLib.Contact _contact)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  Uri " + _contact.Uri, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            m_subscribedContacts.Remove(_contact);
        }

        /// <summary>
        /// Only records the refresh rate and the information types through the property setters;
        /// the list of contacts is left unchanged.
        /// </summary>
        public void Subscribe(BroadsoftCollabLib.ContactSubscriptionRefreshRate _subscriptionFreshness,
                              BroadsoftCollabLib.ContactInformationType[] _contactInformationTypes)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            LastSubscribedContactInformation = _contactInformationTypes;
            LastSubscribedRefreshRate = _subscriptionFreshness;
        }

        public void Unsubscribe()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
        }
    }
}
