/*
 * Stores contact information values keyed by ContactInformationType in a private Dictionary and
 * exposes them through the COM-visible dictionary interface of the collaboration library. Keyed
 * access, count, key and value arrays, membership tests and positional access all read or write
 * that one map. Every member writes a log entry at trace or debug level before doing its work.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class BTBCClientContactInformationDictionary : BroadsoftCollabLib.ContactInformationDictionary, BroadsoftCollabLib.IContactInformationDictionary
    {
        /// <summary>
        /// Single backing store. Keys are unique, so setting an existing key replaces its value
        /// rather than adding a second entry.
        /// </summary>
        private Dictionary<ContactInformationType, object> m_ContactInfoDetails = new Dictionary<ContactInformationType, object>();
        public BTBCClientContactInformationDictionary()
        {
            LOG.LogMsg(this.GetType().Name + "::" + MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
        }

        #region IContactInformationDictionary Member

        //
        // Summary:
        //     The element with the specified key.
        //
        // Parameters:
        //   _key:
        //     The key of the element to get or set.
        //
        // Returns:
        //     The element with the specified key.
        //
        // Exceptions:
        //   System.Collections.Generic.KeyNotFoundException:
        //     The item with the key specified was not found.
        public object this[ContactInformationType _key]
        {
            get
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Reading a key that was never set throws KeyNotFoundException from the underlying
                // Dictionary; probe with TryGetValue or ContainsKey first.
                return m_ContactInfoDetails[_key];
            }
            set
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // The setter adds or overwrites. It is the only member of this class that puts
                // data into the map.
                m_ContactInfoDetails[_key] = value;
            }
        }
        public int Count
        {
            get
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return m_ContactInfoDetails.Count;
            }
        }
        public ContactInformationType[] Keys
        {
            get
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // A new array is built on each read, so changing it never reaches the map. Order
                // follows the Dictionary's enumeration order, which matches the order of Values
                // while the map is unchanged.
                List<ContactInformationType> keys = new List<ContactInformationType>(m_ContactInfoDetails.Keys);
                return keys.ToArray();
            }
        }
        public object[] Values
        {
            get
            {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                List<object> values = new List<object>(m_ContactInfoDetails.Values);
                return values.ToArray();
            }
        }
        public bool ContainsKey(ContactInformationType _key)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return m_ContactInfoDetails.ContainsKey(_key);
        }
        public ContactInformationType GetKeyAt(int _index)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Positional access rebuilds the key array on each call. An index at or past Count
            // yields ucContactInformationTypeMax instead of throwing. GetKeyAt(i) and
            // GetValueAt(i) refer to the same entry as long as nothing is added or removed between
            // the two calls.
            if (Keys.Length > _index)
                return Keys[_index];
            else
                return ContactInformationType.ucContactInformationTypeMax;
        }
        public object GetValueAt(int _index)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (Values.Length > _index)
                return Values[_index];
            else
                return ContactInformationType.ucContactInformationTypeMax;
        }
        public bool TryGetValue(ContactInformationType _key, out object _value)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            // The out value is set to null before the check, so a missing key leaves the caller
            // with null and a false result.
            _value = null;
            if (!m_ContactInfoDetails.ContainsKey(_key))
            {
                return false;
            }
            _value = m_ContactInfoDetails[_key];
            return true;
        }
        #endregion
    }
}
