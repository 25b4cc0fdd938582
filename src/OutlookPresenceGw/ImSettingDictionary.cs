/*
 * Supplies two COM-visible data holders for contact changes.
 * BTBCContactInformationChangedEventData reports a fixed list of presence fields as changed unless
 * a caller assigns a different array. BTBCContactSettingDictionary is a dictionary keyed by
 * ContactSetting, seeded so that the source, access-level and default-endpoint settings all hold
 * the contact itself. Its indexed access is built from fresh key and value arrays on each call.
 * Every dictionary member logs its class and member name before answering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
     [ComVisible(true)]
    public class BTBCContactInformationChangedEventData : ContactInformationChangedEventData, IContactInformationChangedEventData
    {
        /// <summary>
        /// Default list of 19 entries reported as changed. The getter hands out this array itself,
        /// so edits a caller makes through it change what later readers see.
        /// </summary>
        public ContactInformationType[] ctype = new ContactInformationType[19] {ContactInformationType.ucPresenceAvailability,
                                                                                ContactInformationType.ucPresenceActivityId,
                                                                                ContactInformationType.ucPresenceActivity,
                                                                                ContactInformationType.ucPresenceDisplayName,
                                                                                ContactInformationType.ucPresenceEmailAddresses,
                                                                                ContactInformationType.ucPresenceCapabilities,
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
                                                                                ContactInformationType.ucPresenceCompany};
        public BTBCContactInformationChangedEventData()
        {

        }
        public ContactInformationType[] ChangedContactInformation
        {
            get
            {
                return ctype;
            }
            // The setter stores the caller's array without copying, and a null is stored as given.
            set
            {
                ctype = value;
            }
        }
    }
    [ComVisible(true)]
    public class BTBCContactSettingDictionary : ContactSettingDictionary, IContactSettingDictionary
    {
        /// <summary>
        /// Starts with three entries; the indexer setter can add more or replace them.
        /// </summary>
        Dictionary<ContactSetting, object> m_ContactSettings = new Dictionary<ContactSetting, object>();
        public BTBCContactSettingDictionary(BTBCContact _contact)
        {
            // All three settings map to the same BTBCContact object, so a reader gets the contact
            // itself rather than a separate value per setting.
            m_ContactSettings[ContactSetting.ucContactSource] = _contact;
            m_ContactSettings[ContactSetting.ucContactAccessLevel] = _contact;
            m_ContactSettings[ContactSetting.ucContactDefaultContactEndpoint] = _contact;
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
        }
        public int Count
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_ContactSettings.Count;
            }
        }

        public ContactSetting[] Keys
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // A new array is built on every read. Keys and Values enumerate the same
                // dictionary, so index i in each refers to one entry as long as nothing changes in
                // between.
                List<ContactSetting> list = new List<ContactSetting>(m_ContactSettings.Keys);
                return list.ToArray();
            }
        }

        public object[] Values
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                List<object> list = new List<object>(m_ContactSettings.Values);
                return list.ToArray();
            }
        }

        public object this[ContactSetting _key]
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // A key that is not present throws KeyNotFoundException; TryGetValue probes
                // without throwing.
                return m_ContactSettings[_key];
            }
            set
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Adds the key if it is missing, otherwise replaces its value.
                m_ContactSettings[_key] = value;
            }
        }

        public bool ContainsKey(ContactSetting _key)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return m_ContactSettings.ContainsKey(_key);
        }

        public ContactSetting GetKeyAt(int _index)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Keys is rebuilt once for the check and again for the read. An out-of-range index,
            // such as 3 with the three seeded entries, returns ucContactDefaultContactEndpoint
            // instead of throwing.
            if (_index >= 0 && _index < Keys.Length)
                return Keys[_index];

            return ContactSetting.ucContactDefaultContactEndpoint;
        }

        public object GetValueAt(int _index)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // An out-of-range index returns the boxed enum value ucContactDefaultContactEndpoint
            // rather than a stored value, so a miss does not show up as null.
            if (_index >= 0 && _index < Values.Length)
                return Values[_index];

            return ContactSetting.ucContactDefaultContactEndpoint;
        }

        public bool TryGetValue(ContactSetting _key, out object _value)
        {
            // Logs at DEBUG, unlike the TRACE level used by the other members.
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);

            _value = null;

            // A missing key leaves _value null and returns false; a present key is looked up a
            // second time to fill _value.
            if (m_ContactSettings.ContainsKey(_key) == false)
                return false;

            _value = m_ContactSettings[_key];

            return true;
        }
    }
}
