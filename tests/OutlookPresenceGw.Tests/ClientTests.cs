/*
 * Checks what Outlook asks of the gateway, all inside the test process. Each test starts the
 * gateway with InProcess.Start and takes the singleton gateway object. It then plays the
 * communicator by calling BTBCApiObserverWrapper callbacks and checks the answers and side
 * effects: authentication info per version, the interfaces handed out, registry values and
 * capability events on sign-in, and the conversation requests that reach the communicator's
 * standard output.
 */
using System;
using System.Collections.Generic;
using BroadsoftCollabLib;
using Microsoft.Win32;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    /// <summary>
    /// What Outlook asks of the gateway object and its client, in the test's own process.
    /// </summary>
    public class ClientTests
    {
        /// <summary>
        /// Read through the key path the gateway writes: Mono caches a key per path as written.
        /// </summary>
        static object ProviderValue(string subKey, string name)
        {
            // Opens the key read-only under HKEY_CURRENT_USER; an empty subKey reads the IM
            // Providers key itself.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\IM Providers\" + subKey))
                return key.GetValue(name);
        }

        [Fact]
        public void OutlookGetsTheAuthenticationInfoTheClientAndTheAutomation()
        {
            InProcess.Start();
            UCOfficeIntegration gateway = BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj();

            Assert.Equal("<authenticationinfo><protocol>sip_kerberos</protocol></authenticationinfo>", gateway.GetAuthenticationInfo("14.0.0.0"));
            Assert.Equal("null value", gateway.GetAuthenticationInfo("16.0.0.0"));
            Assert.Equal("<authenticationinfo>", gateway.GetAuthenticationInfo("15.0.0.0"));
            Assert.Equal(3829, (int)gateway.GetSupportedFeatures("14.0.0.0"));

            // The client interface is the gateway's shared IM client instance, and an interface id
            // of 0 throws NotImplementedException instead of returning null.
            Assert.Same(BTBCIMClient.getIMClient(), gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceILyncClient));
            Assert.IsType<BTBCAutomation>(gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceIAutomation));
            Assert.Throws<NotImplementedException>(() => gateway.GetInterface("15.0.0.0", (OIInterface)0));
        }

        [Fact]
        public void SigningInGivesOutlookTheSelfAndTheSessionCapabilities()
        {
            CommunicatorApi.BTBCApiObserverWrapper communicator = InProcess.Start();
            UCOfficeIntegration gateway = BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj();
            gateway.GetAuthenticationInfo("15.0.0.0");
            LyncClient client = (LyncClient)gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceILyncClient);
            List<LyncClientCapabilityTypes> changes = new List<LyncClientCapabilityTypes>();
            client.OnCapabilitiesChanged += (source, data) => changes.Add(data.PreferredCapabilities);

            // Before the user's own contact there is no one to tell.
            communicator.sessionCapabilities((int)BTBCHelper.CommunicationCapabilities.CapVoiceCall);
            Assert.Empty(changes);
            Assert.Equal(1, ProviderValue(@"Communicator\", "UpAndRunning"));

            // The user's own contact arriving signs the client in, raises UpAndRunning to 2 and
            // makes Communicator the default IM application.
            communicator.contactProperties(0, new Dictionary<string, string> { { "Jid", "me@example.org" } }, 0);
            Assert.Equal(ClientState.ucClientStateSignedIn, client.State);
            Assert.Equal(2, ProviderValue(@"Communicator\", "UpAndRunning"));
            Assert.Equal("Communicator", ProviderValue("", "DefaultIMApp"));

            // One event for voice plus video call bits, with instant messaging added to the audio
            // and video capabilities.
            communicator.sessionCapabilities((int)(BTBCHelper.CommunicationCapabilities.CapVoiceCall | BTBCHelper.CommunicationCapabilities.CapVideoCall));
            Assert.Equal(LyncClientCapabilityTypes.ucLyncClientCapabilityInstantMessaging | LyncClientCapabilityTypes.ucLyncClientCapabilityRealTimeMediaAudio
                | LyncClientCapabilityTypes.ucLyncClientCapabilityRealTimeMediaVideo, Assert.Single(changes));
            Assert.Equal(ContactCapabilities.ucCapsPcToPcAudio | ContactCapabilities.ucCapsVideo,
                client.ContactManager.GetSelfContact().GetContactInformation(ContactInformationType.ucPresenceCapabilities));

            Self self = client.Self;
            Assert.Same(client.ContactManager.GetSelfContact(), self.Contact);
            // CreatePhone adds the phone to Phones, takes the self contact's Jid as the display
            // name and publishes it. Yet GetPhone for the same type still returns null.
            Phone phone = self.CreatePhone(ContactEndpointType.ucContactEndpointTypeMobilePhone, "tel:+15550101", true);
            Assert.Equal(new[] { phone }, self.Phones);
            Assert.Equal("tel:+15550101", phone.Endpoint.Uri);
            Assert.Equal("me@example.org", phone.Endpoint.DisplayName);
            Assert.True(phone.Endpoint.CanStart(ModalityTypes.ucModalityAudioVideo));
            Assert.True(phone.Published);
            Assert.Null(self.GetPhone(ContactEndpointType.ucContactEndpointTypeMobilePhone));
            Assert.True(self.IsInResiliencyMode);
        }

        [Fact]
        public void ConversationsStartOnlyWhileTheCommunicatorIsConnected()
        {
            InProcess.Start();
            IAutomation automation = (IAutomation)BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj().GetInterface("15.0.0.0", OIInterface.oiInterfaceIAutomation);
            Action callTheEndpoint = () => automation.StartConversation(AutomationModalities.uiaConversationModeAudio, new[] { "sip:bob@example.org" },
                new[] { AutomationModalitySettings.uiaConversationContextRemoteEndpointUri }, new object[] { "+15550100" });

            // Every BTBCApi shares one observer, and a new one drops it.
            new CommunicatorApi.BTBCApi(new CommunicatorApi.BTBCApiObserverWrapper());
            // While the shared observer is disconnected, nothing reaches the communicator.
            Assert.Equal("", InProcess.Printed(callTheEndpoint));

            BTBCIMClient.getBTBCApi().Init();
            // Once Init connects again, the call goes out as VOIP to the number given as the
            // remote endpoint setting, not to the SIP participant.
            Assert.Equal("communicator: VOIP +15550100", InProcess.Printed(callTheEndpoint).Trim());
        }
    }
}
