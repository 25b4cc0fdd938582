/*
 * Represents one of the communicator's contacts to Outlook. A contact manager builds it through
 * the nested factory. The constructor derives presence from the incoming status string, and every
 * read is answered from the current attribute object. setContactAttribute changes a single field
 * and SetContactAttributes swaps the whole object; both then call ContactInformationChanged. That
 * method raises OnContactInformationChanged only while the gateway reports Outlook as running, and
 * otherwise drops every subscriber. BatchGetContactInformation builds its dictionary by calling
 * GetContactInformation once per requested type and skipping null answers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    /// <summary>
    /// One of the communicator's contacts as Outlook sees it; every answer is read from its
    /// attributes, and every change is announced through OnContactInformationChanged.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class BTBCContact : Contact
    {
        /// <summary>
        /// The constructor is private, so this factory is the only way other classes can create a
        /// contact.
        /// </summary>
        public static class BTBCContactFactory
        {
            public static BTBCContact createBTBCContact(BTBCContactManager _contactManager, BTBCContactAttributes _contactAttr)
            {
                return new BTBCContact(_contactManager, _contactAttr);
            }
        }

        /// <summary>
        /// The current attributes. SetContactAttributes replaces the whole object rather than
        /// copying fields into it.
        /// </summary>
        public BTBCContactAttributes _contactAttributes;
        private BTBCContactManager m_contactManager;

        public event _IContactEvents_OnContactInformationChangedEventHandler OnContactInformationChanged;

        /// <summary>
        /// Overwrites whatever _PresenceState the caller's attributes held with the value converted
        /// from _strPresenceStatus, then stores that same object; the caller's object itself is
        /// changed.
        /// </summary>
        private BTBCContact(BTBCContactManager _contactManager, BTBCContactAttributes _contactAttr)
        {
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name + " for " + _contactAttr._ContactUri, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            m_contactManager = _contactManager;
            // As on an update, the incoming status string is the source of truth for presence.
            _contactAttr._PresenceState = BTBCHelper.convertStringTo_ContactAvailability(_contactAttr._strPresenceStatus);
            _contactAttributes = _contactAttr;
        }

        public string Uri
        {
            get { return _contactAttributes._ContactUri; }
        }

        public ContactManager ContactManager
        {
            get { return m_contactManager; }
        }

        /// <summary>
        /// Each read returns a new dictionary wrapping this contact.
        /// </summary>
        public ContactSettingDictionary Settings
        {
            get { return new BTBCContactSettingDictionary(this); }
        }

        /// <summary>
        /// Only PresenceState and CommunicationCapabilities are stored. _value is unboxed to the
        /// field's type, so a value of another type throws InvalidCastException before any change
        /// is announced. Any other enum value changes nothing but still raises the change event.
        /// </summary>
        public void setContactAttribute(BTBCContactAttributesType _type, object _value)
        {
            switch (_type)
            {
                case BTBCContactAttributesType.PresenceState:
                    _contactAttributes._PresenceState = (ContactAvailability)_value;
                    break;
                case BTBCContactAttributesType.CommunicationCapabilities:
                    _contactAttributes._CommunicationCapabilities = (int)_value;
                    break;
            }
            ContactInformationChanged();
        }

        public void SetContactAttributes(BTBCContactAttributes _contactAttr)
        {
            // The caller's object is stored as it is, with its _PresenceState taken as given
            // rather than derived from the status string as in the constructor.
            _contactAttributes = _contactAttr;
            ContactInformationChanged();
        }

        public void ContactInformationChanged()
        {
            // When Outlook is not running, every handler is dropped. A later change reaches no one
            // until Outlook subscribes again.
            if (BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnContactInformationChanged = null;
                return;
            }
            LOG.LogMsg(GetType().Name + "::" + MethodBase.GetCurrentMethod().Name + " for " + Uri, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (OnContactInformationChanged != null)
                OnContactInformationChanged(this, new BTBCContactInformationChangedEventData());
        }

        /// <summary>
        /// Answers the types of the contact manager's subscription, and home phone; any other type
        /// gives null.
        /// </summary>
        public object GetContactInformation(ContactInformationType _contactInformationType)
        {
            // A local reference makes every field read in this call come from one attributes
            // object, even if SetContactAttributes swaps it in the meantime.
            BTBCContactAttributes attr = _contactAttributes;
            switch (_contactInformationType)
            {
                case ContactInformationType.ucPresenceAvailability:
                    // Availability is returned as an int, not as the enum.
                    return (int)attr._PresenceState;
                case ContactInformationType.ucPresenceActivityId:
                case ContactInformationType.ucPresenceActivity:
                    // Both the activity id and the activity are answered with the text form of the
                    // presence state.
                    return BTBCHelper.convertContactAvailability_toString(attr._PresenceState);
                case ContactInformationType.ucPresenceLocationName:
                    return attr._Location;
                case ContactInformationType.ucPresenceDisplayName:
                    return attr._DisplayName;
                case ContactInformationType.ucPresenceFirstName:
                    return attr._FirstName;
                case ContactInformationType.ucPresenceLastName:
                    return attr._LastName;
                case ContactInformationType.ucPresencePrimaryEmailAddress:
                    return attr._Email;
                case ContactInformationType.ucPresenceEmailAddresses:
                    // Both address types give a one-element array, even when the single address is
                    // null.
                    return new string[] { attr._Email };
                case ContactInformationType.ucPresenceInstantMessageAddresses:
                    return new string[] { attr._IMAddress };
                case ContactInformationType.ucPresenceWorkPhoneNumber:
                    return attr._WorkPhone;
                case ContactInformationType.ucPresenceCellPhoneNumber:
                    return attr._MobilePhone;
                case ContactInformationType.ucPresenceHomePhoneNumber:
                    return attr._PersonalPhone;
                case ContactInformationType.ucPresenceTitle:
                    return attr._Title;
                case ContactInformationType.ucPresenceCompany:
                    return attr._CompanyName;
                case ContactInformationType.ucPresenceDepartment:
                    return attr._Department;
                case ContactInformationType.ucPresenceHomePageUrl:
                    return attr._WebAddress;
                case ContactInformationType.ucPresenceDescription:
                    return String.Empty;
                case ContactInformationType.ucPresenceCapabilities:
                    // Maps the communicator's capability bits to ContactCapabilities. In
                    // ClientTests, voice plus video call bits come back as ucCapsPcToPcAudio plus
                    // ucCapsVideo.
                    return BTBCHelper.getMSFTPresenceCapsFromBTBCCaps(attr._CommunicationCapabilities);
                case ContactInformationType.ucPresenceCapabilityDetails:
                    return BTBCHelper.getPresenceCaps((int)attr._PresenceState, attr._CommunicationCapabilities);
                case ContactInformationType.ucPresenceContactEndpoints:
                    return getContactEndpoints();
            }
            // Types not listed give null, and BatchGetContactInformation leaves them out.
            return null;
        }

        /// <summary>
        /// Lists endpoints in a fixed order: work, mobile, home, then IM. Empty or null numbers are
        /// skipped, so a contact with only a work phone and an IM address gives two endpoints.
        /// </summary>
        private BTBCContactEndpoint[] getContactEndpoints()
        {
            List<BTBCContactEndpoint> endpoints = new List<BTBCContactEndpoint>();
            addContactEndpoint(endpoints, _contactAttributes._WorkPhone, ContactEndpointType.ucContactEndpointTypeWorkPhone);
            addContactEndpoint(endpoints, _contactAttributes._MobilePhone, ContactEndpointType.ucContactEndpointTypeMobilePhone);
            addContactEndpoint(endpoints, _contactAttributes._PersonalPhone, ContactEndpointType.ucContactEndpointTypeHomePhone);
            addContactEndpoint(endpoints, _contactAttributes._IMAddress, ContactEndpointType.ucContactEndpointTypeLync);
            return endpoints.ToArray();
        }

        private void addContactEndpoint(List<BTBCContactEndpoint> _endpoints, string _uri, ContactEndpointType _type)
        {
            if (!String.IsNullOrEmpty(_uri))
                _endpoints.Add(new BTBCContactEndpoint(_contactAttributes._DisplayName, _uri, _type, _contactAttributes._CommunicationCapabilities));
        }

        /// <summary>
        /// A type whose answer is null gets no key, so TryGetValue fails for it. A type requested
        /// twice is read twice and writes the same key.
        /// </summary>
        public ContactInformationDictionary BatchGetContactInformation(ContactInformationType[] _contactInformationTypes)
        {
            BTBCClientContactInformationDictionary infoDictionary = new BTBCClientContactInformationDictionary();
            foreach (ContactInformationType infoType in _contactInformationTypes)
            {
                object value = GetContactInformation(infoType);
                if (value != null)
                    infoDictionary[infoType] = value;
            }
            return infoDictionary;
        }

        public bool CanStart(ModalityTypes _modalityTypes)
        {
            // Decided only by the capability bits, without regard to presence.
            return BTBCHelper.checkContactCapability(_contactAttributes._CommunicationCapabilities, _modalityTypes);
        }
    }
}
