/*
 * Base observer whose connection, presence, contact, capability and sign-out callbacks all do
 * nothing. A subclass overrides only the events it handles and inherits silent no-ops for the
 * rest.
 */
using System.Collections.Generic;

namespace OutlookPresenceGw
{
    public  class BTBCApiObserverConnector
    {
        public BTBCApiObserverConnector()
        {
        }
        public virtual void connectionStateChange(int connState)
        {
        }
        public virtual void contactPresence(int contactID, int presenceState)
        {
        }
        public virtual void contactProperties(int contactId, Dictionary<string, string> props, int communicationCapabilities)
        {
        }
        public virtual void contactRemoved(int contactId)
        {
        }
        public virtual void disconnectReason(int disConnReason)
        {
        }
        public virtual void sessionCapabilities(int caps)
        {
        }
        public virtual void signedOut()
        {
        }
    }
}
