/*
 * Static conversion helpers between the gateway's own presence data and the BroadsoftCollabLib
 * enums. Availability converts between strings and ContactAvailability in both directions, and an
 * integer status code converts one way to ContactAvailability. A capability int mask of
 * CommunicationCapabilities bits is turned into a presence capability array, ContactCapabilities,
 * LyncClientCapabilityTypes and a CanStart answer, each through checkBitNums.
 * getContactPropertiesFromDictionary builds BTBCContactAttributes from a string dictionary with
 * fallbacks for missing fields, and setImProviderUpAndRunValue writes IM provider values under
 * HKEY_CURRENT_USER.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Microsoft.Win32;
using System.Windows.Forms;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    public class BTBCHelper
    {
        /// <summary>
        /// Bit flags combined into one int mask. The helpers below test CapIM, CapVoiceCall and
        /// CapVideoCall.
        /// </summary>
        public enum CommunicationCapabilities
        {
            CapIM = (1 << 0),
            CapFileTransfer = (1 << 1),
            CapVoiceCall = (1 << 2),
            CapVideoCall = (1 << 3),
            CapSMS = (1 << 4),
            CapWebCollab = (1 << 5),
            CapGroupChat = (1 << 6),
            CapContacts = (1 << 7)
        }

        public static BroadsoftCollabLib.ContactAvailability convertStringTo_ContactAvailability(string _value)
        {
            // Any string not matched below, including null and the empty string, falls through the
            // switch and returns ucAvailabilityNone. Matching is case-sensitive, so "free" gives
            // None, not Free.
            BroadsoftCollabLib.ContactAvailability avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityNone;
            switch (_value)
            {
                // "UnKnown" is also the string convertContactAvailability_toString emits for None,
                // so that value survives a round trip.
                case "None":
                case "UnKnown":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityNone;
                    break;
                // Both spellings map to Free, but the reverse conversion only ever emits "Free".
                case "Available":
                case "Free":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityFree;
                    break;
                case "FreeIdle":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityFreeIdle;
                    break;
                case "Busy":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityBusy;
                    break;
                case "BusyIdle":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityBusyIdle;
                    break;
                case "DoNotDisturb":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityDoNotDisturb;
                    break;
                case "TempAway":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityTemporarilyAway;
                    break;
                case "Away":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityAway;
                    break;
                case "Offline":
                    avail = BroadsoftCollabLib.ContactAvailability.ucAvailabilityOffline;
                    break;
            }
            return avail;
        }

        public static string convertContactAvailability_toString(BroadsoftCollabLib.ContactAvailability _value)
        {
            // Enum values without a case keep "UnKnown". Every string produced here is accepted by
            // convertStringTo_ContactAvailability and maps back to the same enum value.
            string avail = "UnKnown";
            switch (_value)
            {
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityNone:
                    avail = "UnKnown";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityFree:
                    avail = "Free";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityFreeIdle:
                    avail = "FreeIdle";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityBusy:
                    avail = "Busy";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityBusyIdle:
                    avail = "BusyIdle";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityDoNotDisturb:
                    avail = "DoNotDisturb";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityTemporarilyAway:
                    avail = "TempAway";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityAway:
                    avail = "Away";
                    break;
                case BroadsoftCollabLib.ContactAvailability.ucAvailabilityOffline:
                    avail = "Offline";
                    break;
            }
            return avail;
        }

        /// <summary>
        /// Codes 0 to 7 map as listed; several codes share a result. Examples: 4 gives Away, 6
        /// gives Busy, and -1 or 8 fall to the default and give None.
        /// </summary>
        public static BroadsoftCollabLib.ContactAvailability BTBCStatusTo_MSFT_PresenceStatus(int statusCode)
        {
            switch (statusCode)
            {
                case 0:
                    return BroadsoftCollabLib.ContactAvailability.ucAvailabilityOffline;
                case 1:
                    return BroadsoftCollabLib.ContactAvailability.ucAvailabilityFree;
                case 2:
                    return BroadsoftCollabLib.ContactAvailability.ucAvailabilityBusy;
                case 3:
                case 4:
                    return BroadsoftCollabLib.ContactAvailability.ucAvailabilityAway;
                case 5:
                case 6:
                case 7:
                    return BroadsoftCollabLib.ContactAvailability.ucAvailabilityBusy;
                default:
                    return BroadsoftCollabLib.ContactAvailability.ucAvailabilityNone;
            }
        }

        /// <summary>
        /// Every field whose key is absent becomes string.Empty, never null. Identity fields are
        /// filled with fallbacks, so the order of the assignments and checks below matters.
        /// </summary>
        public static BTBCContactAttributes getContactPropertiesFromDictionary(Dictionary<string, string> props)
        {
            BTBCContactAttributes contactProperties = new BTBCContactAttributes();
            contactProperties._DisplayName = props.ContainsKey("Displayname") ? props["Displayname"] : string.Empty;
            contactProperties._Email = props.ContainsKey("Email") ? props["Email"] : string.Empty;
            contactProperties._FirstName = props.ContainsKey("FirstName") ? props["FirstName"] : string.Empty;
            // Lowercasing first means "SIP:" is removed as well as "sip:"; Replace removes every
            // occurrence, not only a leading one. Example: Jid "SIP:Ab" gives "ab".
            contactProperties._IMAddress = props.ContainsKey("Jid") ? props["Jid"].ToLower().Replace("sip:", string.Empty) : string.Empty;
            contactProperties._ContactUri = props.ContainsKey("Jid") ? props["Jid"].ToLower().Replace("sip:", string.Empty) : string.Empty;
            contactProperties._Jid = props.ContainsKey("Jid") ? props["Jid"] : string.Empty;
            // When a Jid is given, the IM address is overwritten with the raw Jid, case and prefix
            // kept. So _IMAddress ends up as the raw Jid if present, otherwise the Email.
            if (contactProperties._Jid != String.Empty)
            {
                contactProperties._IMAddress = contactProperties._Jid;
            }
            if (contactProperties._IMAddress == String.Empty)
            {
                contactProperties._IMAddress = contactProperties._Email;
            }
            // Without a Jid the contact URI falls back to the IM address, which is then the Email.
            // Example: Jid "SIP:Ab" gives URI "ab" and IM address "SIP:Ab"; no Jid and Email "e1"
            // gives "e1" for both.
            if (contactProperties._ContactUri == String.Empty)
            {
                contactProperties._ContactUri = contactProperties._IMAddress;
            }
            contactProperties._LastName = props.ContainsKey("LastName") ? props["LastName"] : string.Empty;
            contactProperties._MobilePhone = props.ContainsKey("MobilePhone") ? props["MobilePhone"] : string.Empty;
            contactProperties._WorkPhone = props.ContainsKey("WorkPhone") ? props["WorkPhone"] : string.Empty;
            // This key is looked up in lower case, unlike the other keys, so the producer of the
            // dictionary must use the same spelling.
            contactProperties._Address = props.ContainsKey("address") ? props["address"] : string.Empty;
            contactProperties._City = props.ContainsKey("City") ? props["City"] : string.Empty;
            contactProperties._Country = props.ContainsKey("Country") ? props["Country"] : string.Empty;
            contactProperties._PersonalPhone = props.ContainsKey("PersonalPhone") ? props["PersonalPhone"] : string.Empty;
            contactProperties._WorkExt = props.ContainsKey("WorkExt") ? props["WorkExt"] : string.Empty;
            contactProperties._PostalCode = props.ContainsKey("PostalCode") ? props["PostalCode"] : string.Empty;
            contactProperties._strPresenceStatus = props.ContainsKey("Presence") ? props["Presence"] : string.Empty;
            contactProperties._WebAddress = props.ContainsKey("WebAddress") ? props["WebAddress"] : string.Empty;
            contactProperties._CompanyName = props.ContainsKey("CompanyName") ? props["CompanyName"] : string.Empty;
            // The department comes from the "OrgUnit" key.
            contactProperties._Department = props.ContainsKey("OrgUnit") ? props["OrgUnit"] : string.Empty;
            contactProperties._Title = props.ContainsKey("Title") ? props["Title"] : string.Empty;
            contactProperties._Location = props.ContainsKey("Location") ? props["Location"] : string.Empty;
            // An empty display name falls back to FirstName, then to the contact URI, which may
            // itself be the Email or empty. LastName is not used here.
            if (contactProperties._DisplayName == string.Empty)
            {
                contactProperties._DisplayName = (contactProperties._FirstName != string.Empty ? contactProperties._FirstName : contactProperties._ContactUri);
            }
            return contactProperties;
        }

        /// <summary>
        /// Bit 0 is the lowest bit; e.g. b = 8 and bitpos = 3 gives true. Because b has 8 bits,
        /// positions 8 to 31 give false.
        /// </summary>
        public static bool checkBitPos(byte b, int bitpos)
        {
            return ((b & (1 << bitpos)) != 0);
        }

        /// <summary>
        /// True when the two masks share at least one bit; argument order does not matter. Example:
        /// CapVoiceCall (4) against caps 12 gives 4 &amp; 12 = 4, so true; against caps 3 it gives
        /// 0, so false.
        /// </summary>
        public static bool checkBitNums(int num1, int num2)
        {
            return ((num1 & num2) != 0);
        }

        /// <summary>
        /// Returns exactly three entries in fixed order: audio, instant messaging, video. Each
        /// entry gets the same _avail, and the same bit test is passed for both boolean arguments.
        /// </summary>
        public static BTBCPresenceCapability[] getPresenceCaps(int _avail, int _caps)
        {
            return new BTBCPresenceCapability[] { new BTBCPresenceCapability(BroadsoftCollabLib.PresenceCapabilityType.ucPresenceCapabilityAudio, _avail, checkBitNums((int)CommunicationCapabilities.CapVoiceCall, _caps), checkBitNums((int)CommunicationCapabilities.CapVoiceCall, _caps)),
                                                new BTBCPresenceCapability(BroadsoftCollabLib.PresenceCapabilityType.ucPresenceCapabilityInstantMessaging, _avail, checkBitNums((int)CommunicationCapabilities.CapIM, _caps), checkBitNums((int)CommunicationCapabilities.CapIM, _caps)),
                                                new BTBCPresenceCapability(BroadsoftCollabLib.PresenceCapabilityType.ucPresenceCapabilityVideo, _avail, checkBitNums((int)CommunicationCapabilities.CapVideoCall, _caps), checkBitNums((int)CommunicationCapabilities.CapVideoCall, _caps))};
        }

        public static ContactCapabilities getMSFTPresenceCapsFromBTBCCaps(int _caps)
        {
            // Only the IM, video and voice bits are read; other bits are ignored. Example: caps 5
            // (IM and voice) gives ucCapsInstantMessage | ucCapsPcToPcAudio, and caps 0 gives 0.
            return ((checkBitNums((int)CommunicationCapabilities.CapIM, _caps) ? ContactCapabilities.ucCapsInstantMessage : 0) |
                    (checkBitNums((int)CommunicationCapabilities.CapVideoCall, _caps) ? ContactCapabilities.ucCapsVideo : 0) |
                    (checkBitNums((int)CommunicationCapabilities.CapVoiceCall, _caps) ? ContactCapabilities.ucCapsPcToPcAudio : 0));
        }

        public static LyncClientCapabilityTypes getLyncClientCapabilityTypesFromBTBCCaps(int _caps)
        {
            // The trailing term ORs InstantMessaging in unconditionally, so even caps 0 yields
            // ucLyncClientCapabilityInstantMessaging.
            return ((checkBitNums((int)CommunicationCapabilities.CapIM, _caps) ? LyncClientCapabilityTypes.ucLyncClientCapabilityInstantMessaging : 0) |
                    (checkBitNums((int)CommunicationCapabilities.CapVideoCall, _caps) ? LyncClientCapabilityTypes.ucLyncClientCapabilityRealTimeMediaVideo : 0) |
                    (checkBitNums((int)CommunicationCapabilities.CapVoiceCall, _caps) ? LyncClientCapabilityTypes.ucLyncClientCapabilityRealTimeMediaAudio : 0) |
                    LyncClientCapabilityTypes.ucLyncClientCapabilityInstantMessaging);
        }

        public static bool checkContactCapability(int _caps, BroadsoftCollabLib.ModalityTypes modalityType)
        {
            bool retval = false;
            // IM is true whatever the mask. AudioVideo needs the voice bit; the video bit alone is
            // not enough, so caps 8 gives false. Any other modality gives false.
            switch (modalityType)
            {
                case ModalityTypes.ucModalityInstantMessage:
                    retval = true;
                    break;
                case ModalityTypes.ucModalityAudioVideo:
                    retval = checkBitNums((int)CommunicationCapabilities.CapVoiceCall, _caps);
                    break;
            }
            return retval;
        }

        /// <summary>
        /// CreateSubKey opens the key if it exists or creates it. DefaultIMApp is set to
        /// "Communicator" first, then the DWORD UpAndRunning under the Communicator subkey.
        /// </summary>
        public static void setImProviderUpAndRunValue(int value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\IM Providers\\");
                key.SetValue("DefaultIMApp", "Communicator", RegistryValueKind.String);
                key.Close();
                RegistryKey communicatorKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\IM Providers\\Communicator\\");
                communicatorKey.SetValue("UpAndRunning", value, RegistryValueKind.DWord);
                communicatorKey.Close();
            }
            catch (Exception ex)
            {
                // Registry failures are logged at error level and swallowed, so the caller gets no
                // sign that the values were not written.
                LOG.LogMsg("Exception: Unable to modify registry values : " + ex.ToString(), LOG.BTBCOLLogLevel.BTBCOL_ERROR);
            }
        }

    }
} // OutlookPresenceGw
