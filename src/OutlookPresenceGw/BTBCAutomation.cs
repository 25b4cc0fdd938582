/*
 * Implements the COM-visible automation interface a host calls to open conversations, plus a
 * helper that shows a dial dialog on its own thread. Most interface methods only write a trace log
 * line and return null. StartConversation does the real work: it picks a participant string from
 * the context data or the URI list and hands it to the BTBCIMClient API for an IM, audio or video
 * session. When the remote-endpoint context entry is present but empty, it creates a
 * DialNewNumberShowThread instead, which runs the dialog on a new STA thread with its own
 * dispatcher loop. StartConversationEx creates an object from a fixed CLSID through COM and
 * returns it as the asynchronous result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    /// <summary>
    /// All the work happens in the constructor, so creating and discarding an instance is enough to
    /// show the dialog; the caller gets no handle to the thread or the window.
    /// </summary>
    public class DialNewNumberShowThread
    {
        public DialNewNumberShowThread()
        {   
            Thread thread = new Thread(new ThreadStart(CreateDialog));
            // The window is pumped by a WPF Dispatcher, which needs a single-threaded apartment,
            // and the apartment state must be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void CreateDialog()
        {
            BTBCNewNumberDialFrom f = new BTBCNewNumberDialFrom();
            f.Show();
            // Dispatcher.Run blocks and pumps this thread's messages. Without it, the thread would
            // exit right after Show and nothing would process the window's messages.
            System.Windows.Threading.Dispatcher.Run();
        }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class BTBCAutomation : IAutomation
    {
        public BTBCAutomation()
        { 
            
        }
        #region IAutomation Members

        public ConversationWindow GetConversationWindow(Conversation _conversation)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public ConversationWindow JoinConference(string _conferenceUrl)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public AsynchronousOperation JoinConferenceEx(string _conferenceUrl, long _parentHWND, object _callback, object _state)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return null;
        }

        public void LaunchAddContactWizard(string _contactEmail = "0")
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
        }

        public ConversationWindow StartConversation(AutomationModalities _conversationModes, 
            string[] _participantUris,
            AutomationModalitySettings[] _contextTypes, 
            object[] _contextDatas)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);

            // Returns with no action when the API object is missing or reports the communicator is
            // not running; the later getBTBCApi calls in this method rely on this check.
            if (BTBCIMClient.getBTBCApi() == null || BTBCIMClient.getBTBCApi().communicatorRunningStatus() == false)            
                return null;           
            
            string participants = String.Empty;
            // Walks the parallel arrays _contextTypes and _contextDatas by index; the break means
            // only the first remote-endpoint entry is used.
            for (int intContext = 0; intContext < _contextTypes.Length; intContext++)
            {
                if (AutomationModalitySettings.uiaConversationContextRemoteEndpointUri == _contextTypes[intContext])
                {
                    participants = _contextDatas[intContext].ToString();
                    // An empty endpoint value means there is no number to dial, so the new-number
                    // dialog is opened and no conversation is started.
                    if (participants == String.Empty)
                    {
                        //open dialog box
                        new DialNewNumberShowThread();
                        return null;
                    }

                    break;
                }
            }
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name + " - participants : " + participants + " _participantUris :" + String.Join(",", _participantUris) + "  _conversationModes : " + _conversationModes, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Falls back to the participant URIs joined with commas, e.g. {"a","b"} gives "a,b".
            // This also happens when no remote-endpoint context was passed at all.
            if (participants == String.Empty)
            {
                participants = String.Join(",",_participantUris);
            }
            // Only the three single modes start anything. Any other value, including a combination
            // of modes, reaches default and does nothing.
            switch (_conversationModes)
            {
                case AutomationModalities.uiaConversationModeInstantMessage :
                    BTBCIMClient.getBTBCApi().CommIM(participants);                    
                    break;
                case AutomationModalities.uiaConversationModeAudio :
                    BTBCIMClient.getBTBCApi().CommVoIPCall(participants);
                    break;
                case AutomationModalities.uiaConversationModeVideo:
                    BTBCIMClient.getBTBCApi().CommVideoCall(participants);
                    break;
                default:
                    return null;
            }

            // Every path returns null, so callers never receive a conversation window from this
            // method.
            return null;
        }

        public AsynchronousOperation StartConversationEx(AutomationModalities _conversationModes, 
            string[] _participantUris, 
            AutomationModalitySettings[] _contextTypes, 
            object[] _contextDatas,
            object _callback = null, 
            object _state = null)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);

            // None of the parameters are used. GetTypeFromCLSID yields the generic COM wrapper
            // type, Activator creates the registered COM object, and the cast throws
            // InvalidCastException if that object does not expose AsynchronousOperation.
            Guid clsid = new Guid("BDEA94C0-5A60-404A-A35A-46364935449A");
            Type type = Type.GetTypeFromCLSID(clsid); //Gets System.__ComObject
            return (AsynchronousOperation)System.Activator.CreateInstance(type);
        }

        #endregion
    }
    
}
