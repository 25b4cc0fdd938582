/*
 * Thin wrapper that owns one BTBCApi built around the given observer and forwards each call to it
 * unchanged. The only renaming is communicatorRunningStatus, which returns the API's
 * isConnectedWithMessenger result.
 */
using CommunicatorApi;

namespace OutlookPresenceGw
{
    public class BtbcAPIConnector
    {
        private BTBCApi m_BTBCApi;
        public BtbcAPIConnector(BTBCApiObserverWrapper observer)
        {
            m_BTBCApi = new BTBCApi(observer);
        }
        public void Init()
        {
            m_BTBCApi.Init();
        }
        public void CommXsiCall(string participants)
        {
            m_BTBCApi.CommXsiCall(participants);
        }
        public void CommIM(string participants)
        {
            m_BTBCApi.CommIM(participants);
        }
        public void CommVoIPCall(string participants)
        {
            m_BTBCApi.CommVoIPCall(participants);
        }
        public void CommVideoCall(string participants)
        {
            m_BTBCApi.CommVideoCall(participants);
        }
        public bool communicatorRunningStatus()
        {
            return m_BTBCApi.isConnectedWithMessenger();
        }
    }
}
