/*
 * Checks that the communicator API is disconnected when built, connected after Init and
 * disconnected again after Dispose. It also checks that each request made in between shows up as
 * one line in the text that InProcess.Printed returns. That line names the request and carries its
 * argument unchanged. InProcess.Start runs before the API is built, so the API has something to
 * connect to.
 */
using System;
using System.Runtime.InteropServices;
using CommunicatorApi;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    public class CommunicatorApiTests
    {
        [Fact]
        public unsafe void EachRequestReachesTheCommunicatorWithWhatItWasGiven()
        {
            InProcess.Start();
            BTBCApi api = new BTBCApi(new BTBCApiObserverWrapper());
            Assert.False(api.isConnectedWithMessenger());
            api.Init();
            Assert.True(api.isConnectedWithMessenger());

            // The ANSI copy is null-terminated, so it can be passed to setPresence as an sbyte
            // pointer. It is freed only after Printed returns, so the pointer stays valid for
            // every call inside the lambda.
            IntPtr freeText = Marshal.StringToHGlobalAnsi("In a meeting");
            string printed = InProcess.Printed(() =>
            {
                api.CommIM("sip:a@example.org,sip:b@example.org");
                api.CommSMS("+15550100");
                api.CommVideoCall("sip:c@example.org");
                api.CommVoIPCall("+15550101");
                api.CommMyRoom("sip:d@example.org");
                api.CommXsiCall("+15550102");
                api.CommWebCollab_ID("sip:e@example.org");
                api.RequestContacts();
                api.RequestGroups();
                api.ShowClientWindow();
                api.setPresence((PresenceState)2, (sbyte*)freeText);
            });
            Marshal.FreeHGlobal(freeText);
            // TrimEnd drops the final newline so Split yields no empty last entry. The lines must
            // come in call order: the comma list for IM passes through whole, and presence state 2
            // is printed as the bare number.
            Assert.Equal(new[]
            {
                "communicator: IM sip:a@example.org,sip:b@example.org",
                "communicator: SMS +15550100",
                "communicator: VIDEOCALL sip:c@example.org",
                "communicator: VOIP +15550101",
                "communicator: COMMUNICATION_MYROOM sip:d@example.org",
                "communicator: XSICALL +15550102",
                "communicator: COMMUNICATION_WEBCOLLAB_ID sip:e@example.org",
                "communicator: request contacts",
                "communicator: request groups",
                "communicator: show client window",
                "communicator: presence 2 In a meeting",
            }, printed.TrimEnd().Split('\n'));

            api.Dispose();
            Assert.False(api.isConnectedWithMessenger());
        }
    }
}
