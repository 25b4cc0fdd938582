/*
 * COM-visible event data reporting which client capabilities are preferred. The value is fixed at
 * construction and exposed read-only through PreferredCapabilities, with a dispatch class
 * interface generated for late-bound callers.
 */
using System.Runtime.InteropServices;
using BroadsoftCollabLib;

namespace OutlookPresenceGw {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class BTBCCCapabilitiesInfo : PreferredCapabilitiesChangedEventData, IPreferredCapabilitiesChangedEventData {

        private LyncClientCapabilityTypes m_ClientCapabilities;
        public BTBCCCapabilitiesInfo(LyncClientCapabilityTypes clientCapabilities) {
            m_ClientCapabilities = clientCapabilities;
        }
        public LyncClientCapabilityTypes PreferredCapabilities {
            get {
                return m_ClientCapabilities;
            }
        }
    }
}
