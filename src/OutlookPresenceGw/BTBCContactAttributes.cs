using System;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    /// <summary>
    /// The attributes that the communicator sends for one contact; BTBCHelper fills them from the
    /// contact's properties and the contact manager keys the contact on _ContactID.
    /// </summary>
    public class BTBCContactAttributes
    {
        public Int64 _ContactID;
        public int _CommunicationCapabilities;
        public ContactAvailability _PresenceState;
        public string _strPresenceStatus;
        public string _DisplayName;
        public string _FirstName;
        public string _LastName;
        public string _Email;
        public string _IMAddress;
        public string _ContactUri;
        public string _Jid;
        public string _MobilePhone;
        public string _WorkPhone;
        public string _PersonalPhone;
        public string _WorkExt;
        public string _Address;
        public string _City;
        public string _Country;
        public string _PostalCode;
        public string _WebAddress;
        public string _CompanyName;
        public string _Department;
        public string _Title;
        public string _Location;
    }

    /// <summary>
    /// The attributes that change on their own, without the whole contact being sent again.
    /// </summary>
    public enum BTBCContactAttributesType
    {
        PresenceState,
        CommunicationCapabilities
    }
}
