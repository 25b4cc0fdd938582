/*
 * Implements the conversation manager COM interface without holding any conversations: its
 * properties and methods log a trace entry and return null or a fixed no-summary state. The only
 * active behaviour is raising the three conversation events. Each event is raised by a method that
 * first checks whether the gateway interface reports Outlook running, and if not, clears that
 * event's handlers instead of raising it.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class BTBCConversationMgr : BroadsoftCollabLib.ConversationManager, BroadsoftCollabLib.IConversationManager, BroadsoftCollabLib._IConversationManagerEvents_Event
    {
        #region Member Events (_IConversationManagerEvents)
        /// <summary>
        /// Field-like events let the raising methods below test them for null and reset them to
        /// null from inside the class.
        /// </summary>
        public event _IConversationManagerEvents_OnConversationAddedEventHandler OnConversationAdded;

        public event _IConversationManagerEvents_OnConversationRemovedEventHandler OnConversationRemoved;

        public event _IConversationManagerEvents_OnSummarizerStatesChangedEventHandler OnSummarizerStatesChanged;
        #endregion


        public void ConversationAdded()
        {
            // With Outlook not running, every handler on OnConversationAdded is dropped and must
            // be attached again. Otherwise handlers get null for both arguments.
            if (!BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                this.OnConversationAdded = null;
                return;
            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnConversationAdded != null)
            {
                this.OnConversationAdded.Invoke(null, null);
            }
        }

        public void ConversationRemoved()
        {
            // Same gate as ConversationAdded: handlers are cleared rather than kept for a later
            // run of Outlook.
            if (!BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                this.OnConversationRemoved = null;
                return;
            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnConversationRemoved != null)
            {
                this.OnConversationRemoved.Invoke(null, null);
            }
        }

        public void SummarizerStatesChanged()
        {
            // Same gate again. A call while Outlook is not running removes all summarizer-state
            // subscribers.
            if (!BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                this.OnSummarizerStatesChanged = null;
                return;
            }
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            if (this.OnSummarizerStatesChanged != null)
            {
                this.OnSummarizerStatesChanged.Invoke(null, null);
            }
        }

        public BTBCConversationMgr()
        {
            LOG.LogMsg(" BTBCConversationMgr " + this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
        }
     

        #region IConversationManager Member variable

        public ConversationCollection Conversations
        {
            get {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // No conversation collection is held, so callers get null here and from the other
                // manager getters in this region.
                return null;
            }
        }

        public PreviousConversationsManagerDictionary PreviousConversationsManagers
        {
            get {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return null;
            }
        }

        public ConversationSummarizerStates SummarizerStates
        {
            get {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Always reports the no-summarized state, consistent with no conversations being
                // kept.
                return ConversationSummarizerStates.ucConversationSummarizerNoSummarizedState;
                }
        }

        public VoiceMailsManager VoiceMailsManager
        {
            get {
                LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return null;
            }
        }

        /// <summary>
        /// Creating or joining a conversation returns null without starting anything, so callers
        /// must handle a null conversation.
        /// </summary>
        public Conversation AddConversation()
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public Conversation JoinConference(string _conferenceUrl)
        {
            LOG.LogMsg(this.GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }
        #endregion
    }
}
