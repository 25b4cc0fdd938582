/*
 * Keeps the in-memory contact list that the collaboration COM interface reads, indexed by contact
 * id, with side maps from jid and from email to that id. AddContactFromCommunicator creates or
 * updates a contact, registers new contacts with the shared subscription object and keeps the side
 * maps in step. The two Remove methods undo those entries, and resetContactManager clears
 * everything and builds fresh group and subscription objects. URI lookups and the asynchronous
 * Lookup resolve an address first as a jid and then as an email. Group and search-provider events
 * are raised only while the gateway interface reports Outlook running; otherwise their handlers
 * are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;
using System.Windows.Forms;

namespace OutlookPresenceGw
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(BroadsoftCollabLib._IContactManagerEvents))]
    [ComVisible(true)]
    public class BTBCContactManager : BroadsoftCollabLib.ContactManager, BroadsoftCollabLib.IContactManager, BroadsoftCollabLib._IContactManagerEvents_Event
    {
        #region Member variable
        /// <summary>
        /// Primary store; the jid and email maps hold only ids, and a lookup through them indexes
        /// this dictionary directly, so a contact's mappings are removed together with it.
        /// </summary>
        Dictionary<Int64,BTBCContact> m_ContactCollection = new Dictionary<Int64,BTBCContact>();
        /// <summary>
        /// Maps a jid to a contact id. Each jid maps to at most one id, and a later contact with
        /// the same jid replaces the entry.
        /// </summary>
        Dictionary<String, Int64> m_jidToID = new Dictionary<string, Int64>();
        /// <summary>
        /// Entries are added only for non-empty emails; a removed contact's email is removed too.
        /// </summary>
        Dictionary<string, Int64> m_EmailIdToContactID = new Dictionary<string, Int64>();
        /// <summary>
        /// Group collection handed out by Groups. Every reset replaces it with a new instance bound
        /// to this manager.
        /// </summary>
        IMClientGroupCollection m_groupCollections;
        /// <summary>
        /// Set only through setSelfContact, which does not add it to the id, jid or email maps.
        /// Reset clears it to null.
        /// </summary>
        BTBCContact m_selfContact;
        /// <summary>
        /// Shared subscription returned by CreateSubscription. New contacts are added to it and
        /// removed contacts are taken out of it. Reset replaces it.
        /// </summary>
        BTBCContactSubcription m_contactSubCription;
        private BTBCAsynOpr m_asynOpr = new BTBCAsynOpr();
        #endregion
        #region Member Events (_IContactManagerEvents)
        public event _IContactManagerEvents_OnGroupAddedEventHandler OnGroupAdded;

        public event _IContactManagerEvents_OnGroupRemovedEventHandler OnGroupRemoved;

        public event _IContactManagerEvents_OnSearchProviderStateChangedEventHandler OnSearchProviderStateChanged;
        #endregion
        public BTBCContactManager()
        {
            LOG.LogMsg(" BTBCContactManager " + this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name,LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            // The constructor reuses reset to build the group collection and subscription. The
            // contact maps are still empty here, so the presence loop inside reset visits nothing.
            resetContactManager();
        }
        BTBCContact createBTBCContact(BTBCContactAttributes _contactAttr)
        {
            return BTBCContact.BTBCContactFactory.createBTBCContact(this,_contactAttr);
        }
        BTBCContact getBTBCContactByURI(string strUri)
        {
            // Every occurrence of "sip:" is removed before the lookup, so "sip:abc" and "abc"
            // resolve to the same contact. The jid map is tried first and the email map only when
            // no jid matches.
            String strTempUri = strUri.Replace("sip:", String.Empty);
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Tring to get contact from jid " + strUri, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            BTBCContact objContact = null;
            
            if (m_jidToID.ContainsKey(strTempUri))
            {
                objContact = m_ContactCollection[m_jidToID[strTempUri]];
            }
            else
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Contact not found using Jid,  Tring to get contact from emailid " + strUri, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                if (m_EmailIdToContactID.ContainsKey(strTempUri)  )
                {
                    objContact = m_ContactCollection[m_EmailIdToContactID[strTempUri]];
                }
                else
                {
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Contact not found using emailid " + strUri, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                }
            }
            return objContact;
        }
        BTBCContact getBTBCContactByJID(string jidVal)
        {
            BTBCContact objBTBCContact = null;
            
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Tring to get contact from jid " + jidVal, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            // Unlike getBTBCContactByURI, the value is used as given with no "sip:" removed, so a
            // prefixed value matches only if it was stored with the prefix.
            if (m_jidToID.ContainsKey(jidVal))
            {
                objBTBCContact = m_ContactCollection[m_jidToID[jidVal]];
            }
            else
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Contact not found with Jid,  Tring to get contact from emailid " + jidVal, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                if (m_EmailIdToContactID.ContainsKey(jidVal))
                {
                    objBTBCContact = m_ContactCollection[m_EmailIdToContactID[jidVal]];
                }
                else
                {
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Contact not found with emailid " + jidVal, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                }
            }
            return objBTBCContact;
        }
        public BTBCContact getContactByContactID(Int64 _contactID)
        {
            // Returns null for an unknown id instead of throwing. AddContactFromCommunicator
            // relies on this null to choose between creating and updating.
            if (m_ContactCollection.ContainsKey(_contactID))
                return m_ContactCollection[_contactID];
            return null;
        }
        public int getContactCount()
        {
            return m_ContactCollection.Count;
        }
        BTBCContact getBTBCContactByTEL()
        {
            return null;
        }
        /// <summary>
        /// Returns the stored contact, or null when a new contact has no jid. A new id creates and
        /// registers a contact. A known id updates the maps and attributes of the existing object,
        /// so callers keep the same instance across updates.
        /// </summary>
        public BTBCContact AddContactFromCommunicator(BTBCContactAttributes _contactAttr)
        {
            BTBCContact oBTBCContact = getContactByContactID(_contactAttr._ContactID);

            if (oBTBCContact == null)
            {
                //  Ignore processing of any contact which does not have jid information
                //  this mainly is the self contact with which we dont want to poceed 
                //  when its jid is null or empty
                if (String.IsNullOrEmpty(_contactAttr._Jid))
                    return oBTBCContact;

                // The contact is built by the factory with this manager as owner. Adding it under
                // its id cannot hit a duplicate, because getContactByContactID returned null for
                // that id.
                oBTBCContact = createBTBCContact(_contactAttr);

                // Add contact in contact collection on contact id
                m_ContactCollection.Add(_contactAttr._ContactID, oBTBCContact);
                // Add contact in subscription List
                m_contactSubCription.AddContact(oBTBCContact);

                // A jid already mapped to another id is taken over by the new contact; the old
                // contact stays in the collection but can no longer be found by jid, and removing
                // it later leaves the new contact's mapping in place.
                if (m_jidToID.ContainsKey(_contactAttr._Jid))
                    m_jidToID.Remove(_contactAttr._Jid);

                // After the removal above, Add cannot hit a duplicate key. For example, jid X
                // mapped to id 5 and a new contact 9 with jid X leaves X mapped to 9.
                m_jidToID.Add(_contactAttr._Jid, _contactAttr._ContactID);

                // The email is read from the new contact's own attributes. An empty email gets no
                // map entry, matching the rule on the email map.
                if (oBTBCContact._contactAttributes._Email != String.Empty)
                {
                    if(m_EmailIdToContactID.ContainsKey(oBTBCContact._contactAttributes._Email))
                        m_EmailIdToContactID.Remove(oBTBCContact._contactAttributes._Email);

                    m_EmailIdToContactID.Add(oBTBCContact._contactAttributes._Email, _contactAttr._ContactID);
                }

                // Called only after the contact is in the collection, the subscription and the
                // maps, so the contact can already be found by id, jid or email.
                oBTBCContact.ContactInformationChanged();
            }
            else
            {
                // On a jid or email change the old mapping is dropped before the new one is set, so
                // the old address stops resolving.
                if (oBTBCContact._contactAttributes._Jid != _contactAttr._Jid)
                {
                    // Remove plus indexer assignment are used here instead of Add, so a new jid
                    // that already belongs to another contact is taken over without an exception.
                    m_jidToID.Remove(oBTBCContact._contactAttributes._Jid);
                    m_jidToID[_contactAttr._Jid] = _contactAttr._ContactID;
                }
                if (oBTBCContact._contactAttributes._Email != _contactAttr._Email)
                {
                    // An empty new email drops the old mapping without adding one, so the contact
                    // can then no longer be found by email.
                    m_EmailIdToContactID.Remove(oBTBCContact._contactAttributes._Email);
                    if (_contactAttr._Email != String.Empty)
                        m_EmailIdToContactID[_contactAttr._Email] = _contactAttr._ContactID;
                }
                // The presence state is derived from the incoming status string before the
                // attributes are applied, so SetContactAttributes receives both forms in step.
                _contactAttr._PresenceState = BTBCHelper.convertStringTo_ContactAvailability(_contactAttr._strPresenceStatus);
                oBTBCContact.SetContactAttributes(_contactAttr);
            }
            return oBTBCContact;
        }
        public void RemoveContactFromCommunicatorByContactID(Int64 _contactID)
        {
            // Unknown ids are ignored. The contact is taken out of the subscription first, while
            // it is still reachable by id, and then its map entries and collection entry are
            // removed.
            if (m_ContactCollection.ContainsKey(_contactID))
            {
                m_contactSubCription.RemoveContact(m_ContactCollection[_contactID]);

                String jid = m_ContactCollection[_contactID]._contactAttributes._Jid;
                String email = m_ContactCollection[_contactID]._contactAttributes._Email;
                // A jid or email taken over by another contact keeps that contact's mapping.
                if (m_jidToID.ContainsKey(jid) && m_jidToID[jid] == _contactID)
                    m_jidToID.Remove(jid);
                if (m_EmailIdToContactID.ContainsKey(email) && m_EmailIdToContactID[email] == _contactID)
                    m_EmailIdToContactID.Remove(email);
                m_ContactCollection.Remove(_contactID);
            }
        }
        public void RemoveContactFromCommunicatorByJID(string _jid)
        {
            // This looks only in the jid map, so a contact whose jid was taken over by another
            // contact can be removed only by id. The jid entry is removed unconditionally because
            // it points at the id being removed; the email entry is removed only if it still
            // points there.
            if (m_jidToID.ContainsKey(_jid))
            {
                long id = m_jidToID[_jid];
                m_jidToID.Remove(_jid);
                String email = m_ContactCollection[id]._contactAttributes._Email;
                if (m_EmailIdToContactID.ContainsKey(email) && m_EmailIdToContactID[email] == id)
                    m_EmailIdToContactID.Remove(email);
                m_contactSubCription.RemoveContact(m_ContactCollection[id]);
                m_ContactCollection.Remove(id);
            }
        }
        public void modifyContactAttribute(Int64 _contactID, BTBCContactAttributesType _type, object _value)
        {
            // Unknown ids are logged and ignored. A known id has the change applied in place on
            // the stored contact object.
            if (m_ContactCollection.ContainsKey(_contactID))
            {
                LOG.LogMsg(this.GetType().Name + "::" + MethodBase.GetCurrentMethod().Name + " Contact ID found " + _contactID, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                m_ContactCollection[_contactID].setContactAttribute(_type, _value);
            }
            else
            {
                LOG.LogMsg(this.GetType().Name + "::" + MethodBase.GetCurrentMethod().Name + " Contact ID not found " + _contactID, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            }
        }

        public void setSelfContact(BTBCContact tmpContact)
        {
            // The self contact is only held here. GetSelfContact returns it, and reset clears it.
            m_selfContact = tmpContact;
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name+ " For "+tmpContact._contactAttributes._ContactUri, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
        }

        #region Invetory functions
        /// <summary>
        /// Sets each stored contact's presence to ucAvailabilityNone and notifies it. No contact is
        /// removed, so the collection and maps stay as they were.
        /// </summary>
        public void changePresenceForAllContact()
        {
            foreach (KeyValuePair<Int64, BTBCContact> kvp in m_ContactCollection)
            {
                kvp.Value.setContactAttribute(BTBCContactAttributesType.PresenceState,ContactAvailability.ucAvailabilityNone);
                kvp.Value.ContactInformationChanged();
            }
        }
        public void resetContactManager()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            // Presence is cleared and announced before the maps are emptied, so each existing
            // contact gets a final update while it is still held. Clearing first would leave the
            // loop with nothing to visit.
            changePresenceForAllContact();
            m_ContactCollection.Clear();
            m_jidToID.Clear();
            m_EmailIdToContactID.Clear();
            m_selfContact = null;
            m_groupCollections = new OutlookPresenceGw.IMClientGroupCollection(this);
            // The new subscription starts empty, so contacts added before the reset are not
            // carried into it. It is subscribed straight away at high freshness for the presence
            // fields listed.
            m_contactSubCription = new OutlookPresenceGw.BTBCContactSubcription();
            m_contactSubCription.Subscribe(ContactSubscriptionRefreshRate.ucSubscriptionFreshnessHigh, new ContactInformationType[]
            {
                        ContactInformationType.ucPresenceAvailability,
                        ContactInformationType.ucPresenceActivityId,
                        ContactInformationType.ucPresenceLocationName,
                        ContactInformationType.ucPresenceActivity,
                        ContactInformationType.ucPresenceDisplayName,
                        ContactInformationType.ucPresenceEmailAddresses,
                        ContactInformationType.ucPresenceCapabilities,
                        ContactInformationType.ucPresenceFirstName,
                        ContactInformationType.ucPresenceLastName,
                        ContactInformationType.ucPresenceWorkPhoneNumber,
                        ContactInformationType.ucPresenceCellPhoneNumber,
                        ContactInformationType.ucPresenceInstantMessageAddresses,
                        ContactInformationType.ucPresenceCapabilityDetails,
                        ContactInformationType.ucPresencePrimaryEmailAddress,
                        ContactInformationType.ucPresenceWorkPhoneNumber,
                        ContactInformationType.ucPresenceCellPhoneNumber,
                        ContactInformationType.ucPresenceFirstName,
                        ContactInformationType.ucPresenceLastName,
                        ContactInformationType.ucPresenceHomePageUrl,
                        ContactInformationType.ucPresenceContactEndpoints,
                        ContactInformationType.ucPresenceTitle,
                        ContactInformationType.ucPresenceCompany,
                        ContactInformationType.ucPresenceDepartment,
                        ContactInformationType.ucPresenceDescription
            });
        }
        #endregion

        #region IContactManager Member variable

        public GroupCollection Groups
        {
            get {
                    LOG.LogMsg(this.GetType().Name + "::" + this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                    // Returns the instance built by the latest reset.
                    return m_groupCollections;
                }
        }

        /// <summary>
        /// This method and the other group, search and removal operations below return null instead
        /// of an AsynchronousOperation.
        /// </summary>
        public AsynchronousOperation AddCustomGroup(string _customGroupName, object _contactsAndGroupsCallback, object _state)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public AsynchronousOperation AddDistributionGroup(DistributionGroup _distributionGroup, object _contactsAndGroupsCallback, object _state)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public ContactSubscription CreateSubscription()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            // Returns the same shared subscription on every call until the next reset, not a new
            // object.
            return m_contactSubCription;
        }

        public Contact GetContactByTel(string _telUri)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  _telUri " + _telUri + " returning null", LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Tel lookups always return null, whatever URI is passed.
            return null;
        }

        public Contact GetContactByUri(string _contactUri)
        {
            // Uses the jid-then-email lookup with "sip:" removed. Returns null when neither map
            // holds the address.
            BTBCContact objContact = getBTBCContactByURI(_contactUri);
            if (objContact == null)
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  '" + _contactUri + "' Contact Not found", LOG.BTBCOLLogLevel.BTBCOL_INFO);
            }
            else
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  '" + _contactUri + "' Contact found", LOG.BTBCOLLogLevel.BTBCOL_INFO);
            }
            return objContact;
        }

        public string GetExpertSearchQueryString(string _searchString)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  _searchString " + _searchString, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public SearchFields GetSearchFields()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Always reports ucSearchAlias.
            return SearchFields.ucSearchAlias;
        }

        public string GetSearchProviderID(SearchProviders _provider)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public SearchProviderStatusType GetSearchProviderStatus(SearchProviders _provider)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Always reports that credentials were not entered, whatever provider is asked about.
            return SearchProviderStatusType.ucProviderStatusCredentialsNotEntered;
        }

        public Contact GetSelfContact()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Null until setSelfContact runs, and null again after every reset.
            return m_selfContact;
        }

        public AsynchronousOperation Lookup(string _lookupString, object _contactsAndGroupsCallback, object _state)
        {
            // A fresh operation object is made per call. StatusCode 0 means found and 1 means not
            // found, and the same object is both returned and passed to the callback.
            BTBCAsynOpr localAsyOpr = new BTBCAsynOpr();
            localAsyOpr.StatusCode = 0;
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "   _lookupString " + _lookupString+"   _state "+_state, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            // Without a callback that implements _IContactsAndGroupsCallback, no lookup happens
            // and the returned status stays 0.
            if (_contactsAndGroupsCallback != null && _contactsAndGroupsCallback is _IContactsAndGroupsCallback)
            {
                _IContactsAndGroupsCallback callBck = (_IContactsAndGroupsCallback)_contactsAndGroupsCallback;
                BTBCContact localContact;
                //  getBTBCContactByJID also falls back to the email id search
                localContact = getBTBCContactByJID(_lookupString);
                if (localContact == null)
                {
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  '" + _lookupString + "'  contact not found ", LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                    localAsyOpr.StatusCode = 1;
                }
                else
                {
                    LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  '" + _lookupString + "'  contact found ", LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
                }
                // The callback runs on a thread-pool thread, so Lookup may return before OnLookup
                // is called. The contact is captured at lookup time. Exceptions thrown by the
                // callback are logged and do not reach the caller.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(delegate(Object Context)
                {
                    try
                    {
                        callBck.OnLookup(this, localContact, localAsyOpr);
                    }
                    catch (System.Exception e)
                    {
                        LOG.LogMsg(" AsynchronousOperation Lookup : " + e.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
                    }
                }));
            }
            return localAsyOpr;
        }

        public AsynchronousOperation RemoveContactFromAllGroups(Contact _contact, object _contactsAndGroupsCallback, object _state)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public AsynchronousOperation RemoveGroup(Group _group, object _contactsAndGroupsCallback, object _state)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public void ResumeSubscriptions()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
        }

        public AsynchronousOperation Search(string _searchString, SearchProviders _providers, SearchFields _searchFields, SearchOptions _searchOptions, uint _maxResults, object _contactsAndGroupsCallback, object _state)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public void SuspendSubscriptions()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
        }

        public void GroupAdded()
        {
            // While Outlook is not running, all handlers are cleared and nothing is raised, so
            // subscribers must attach again before later events reach them. GroupRemoved and
            // SearchProviderStateChanged use the same gate.
            if (!BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                this.OnGroupAdded = null;
                return;
            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnGroupAdded != null)
            {
                // Handlers receive null for both arguments.
                this.OnGroupAdded.Invoke(null, null);
            }
        }

        public void GroupRemoved()
        {
            if (!BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                this.OnGroupRemoved = null;
                return;
            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnGroupRemoved != null)
            {
                this.OnGroupRemoved.Invoke(null, null);
            }
        }

        public void SearchProviderStateChanged()
        {
            if (!BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                this.OnSearchProviderStateChanged = null;
                return;
            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnSearchProviderStateChanged != null)
            {
                this.OnSearchProviderStateChanged.Invoke(null, null);
            }
        }

        #endregion
    }
}
