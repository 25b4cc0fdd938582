/*
 * Checks how contact properties become contacts. Key=value strings are parsed into a dictionary
 * and mapped to contact attributes, then added to a contact manager and looked up by address. The
 * tests also cover how status codes, presence strings and capability bits map to presence values
 * and flags, and how the information and settings dictionaries answer indexes past their ends.
 * Each test builds its own manager, so no contact carries over between tests. Logging is switched
 * off for the class, since the code under test logs as it goes.
 */
using System.Collections.Generic;
using BroadsoftCollabLib;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    /// <summary>
    /// The rules the contacts rest on: addresses, presence, capabilities and the dictionaries.
    /// </summary>
    public class ContactRulesTests
    {
        public ContactRulesTests()
        {
            LOG.gCurrentDebugLevel = LOG.BTBCOLLogLevel.BTBCOL_NOLOG;
        }

        /// <summary>
        /// Parses key=value strings with Sender.Parse and maps the resulting dictionary to
        /// attributes. The ID is assigned after the mapping, so it is always the one the caller
        /// passes, never one taken from the strings.
        /// </summary>
        static BTBCContactAttributes Attributes(long id, params string[] keyValues)
        {
            BTBCContactAttributes attributes = BTBCHelper.getContactPropertiesFromDictionary(global::Sender.Sender.Parse(keyValues));
            attributes._ContactID = id;
            return attributes;
        }

        [Fact]
        public void TheUriComesFromTheJidOrElseTheEMail()
        {
            BTBCContactAttributes withJid = Attributes(1, "Jid=sip:Bob@Example.org", "Email=bob@mail.example.org");
            Assert.Equal("bob@example.org", withJid._ContactUri);
            Assert.Equal("sip:Bob@Example.org", withJid._IMAddress);
            Assert.Equal("bob@example.org", withJid._DisplayName);

            // Without a Jid, the e-mail serves as both URI and IM address, and FirstName becomes
            // the display name.
            BTBCContactAttributes withoutJid = Attributes(2, "Email=carol@mail.example.org", "FirstName=Carol");
            Assert.Equal("carol@mail.example.org", withoutJid._ContactUri);
            Assert.Equal("carol@mail.example.org", withoutJid._IMAddress);
            Assert.Equal("Carol", withoutJid._DisplayName);
        }

        [Fact]
        public void TheManagerFindsContactsByJidOrEMailAndFollowsAJidThatChanges()
        {
            BTBCContactManager manager = new BTBCContactManager();
            // A contact with no Jid key is refused with null, and so is one whose Jid is set to
            // null after parsing. A refused contact cannot be found later by its e-mail.
            Assert.Null(manager.AddContactFromCommunicator(Attributes(3, "Email=nojid@example.org")));
            BTBCContactAttributes nullJid = Attributes(4, "Email=nulljid@example.org");
            nullJid._Jid = null;
            Assert.Null(manager.AddContactFromCommunicator(nullJid));
            BTBCContact bob = manager.AddContactFromCommunicator(Attributes(1, "Jid=bob@example.org", "Email=bob@mail.example.org", "Presence=Away"));
            // The contact was added with the bare Jid but is found under its "sip:" form, and
            // under its e-mail too.
            Assert.Same(bob, manager.GetContactByUri("sip:bob@example.org"));
            Assert.Same(bob, manager.GetContactByUri("bob@mail.example.org"));
            Assert.Null(manager.GetContactByUri("nojid@example.org"));
            Assert.Equal((int)ContactAvailability.ucAvailabilityAway, bob.GetContactInformation(ContactInformationType.ucPresenceAvailability));
            // The new contact goes into the first group, and Lookup answers status 0 for a known
            // Jid.
            Assert.Equal(1, manager.Groups[0].Count);
            Assert.Equal(0, manager.Lookup("bob@example.org", null, null).StatusCode);

            // Sending the same ID with a new Jid returns the same object rather than a second
            // contact. The old sip address stops resolving, the new one resolves, and the presence
            // follows the new message (Away becomes Offline).
            Assert.Same(bob, manager.AddContactFromCommunicator(Attributes(1, "Jid=robert@example.org", "Presence=Offline")));
            Assert.Null(manager.GetContactByUri("sip:bob@example.org"));
            Assert.Same(bob, manager.GetContactByUri("sip:robert@example.org"));
            Assert.Equal((int)ContactAvailability.ucAvailabilityOffline, bob.GetContactInformation(ContactInformationType.ucPresenceAvailability));

            // Removing by the current Jid drops the address and empties the group again.
            manager.RemoveContactFromCommunicatorByJID("robert@example.org");
            Assert.Null(manager.GetContactByUri("sip:robert@example.org"));
            Assert.Equal(0, manager.Groups[0].Count);
        }

        [Fact]
        public void RemovingAContactDropsItsAddressesButNotThoseTakenOver()
        {
            BTBCContactManager manager = new BTBCContactManager();
            manager.AddContactFromCommunicator(Attributes(1, "Jid=carol@example.org", "Email=carol@mail.example.org"));
            // Two IDs share one Jid, and the second one now owns the Jid address. Removing ID 1
            // therefore leaves that address pointing at the second contact, while ID 1's e-mail,
            // which nobody took over, is dropped.
            BTBCContact newCarol = manager.AddContactFromCommunicator(Attributes(2, "Jid=carol@example.org"));

            manager.RemoveContactFromCommunicatorByContactID(1);
            Assert.Same(newCarol, manager.GetContactByUri("sip:carol@example.org"));
            Assert.Null(manager.GetContactByUri("carol@mail.example.org"));
        }

        [Fact]
        public void StatusCodesAndStringsGiveThePresence()
        {
            // Status codes map as follows: 0 Offline, 1 Free, 2 and 7 Busy, 4 Away, 8 None.
            Assert.Equal(ContactAvailability.ucAvailabilityOffline, BTBCHelper.BTBCStatusTo_MSFT_PresenceStatus(0));
            Assert.Equal(ContactAvailability.ucAvailabilityFree, BTBCHelper.BTBCStatusTo_MSFT_PresenceStatus(1));
            Assert.Equal(ContactAvailability.ucAvailabilityBusy, BTBCHelper.BTBCStatusTo_MSFT_PresenceStatus(2));
            Assert.Equal(ContactAvailability.ucAvailabilityAway, BTBCHelper.BTBCStatusTo_MSFT_PresenceStatus(4));
            Assert.Equal(ContactAvailability.ucAvailabilityBusy, BTBCHelper.BTBCStatusTo_MSFT_PresenceStatus(7));
            Assert.Equal(ContactAvailability.ucAvailabilityNone, BTBCHelper.BTBCStatusTo_MSFT_PresenceStatus(8));

            Assert.Equal(ContactAvailability.ucAvailabilityFree, BTBCHelper.convertStringTo_ContactAvailability("Available"));
            Assert.Equal(ContactAvailability.ucAvailabilityTemporarilyAway, BTBCHelper.convertStringTo_ContactAvailability("TempAway"));
            // Strings are matched case-sensitively, so "available" in lower case gives None.
            Assert.Equal(ContactAvailability.ucAvailabilityNone, BTBCHelper.convertStringTo_ContactAvailability("available"));
            // The string written for Free is "Free", not "Available", yet it parses back to Free,
            // so a round trip keeps the value.
            Assert.Equal("Free", BTBCHelper.convertContactAvailability_toString(ContactAvailability.ucAvailabilityFree));
            Assert.Equal(ContactAvailability.ucAvailabilityFree, BTBCHelper.convertStringTo_ContactAvailability(
                BTBCHelper.convertContactAvailability_toString(ContactAvailability.ucAvailabilityFree)));
        }

        [Fact]
        public void CapabilitiesConvertBitByBit()
        {
            // 13 holds bits 1, 4 and 8 and yields IM, video and PC-to-PC audio together. Bit 2 on
            // its own yields no flag.
            Assert.Equal(ContactCapabilities.ucCapsInstantMessage | ContactCapabilities.ucCapsVideo | ContactCapabilities.ucCapsPcToPcAudio, BTBCHelper.getMSFTPresenceCapsFromBTBCCaps(13));
            Assert.Equal((ContactCapabilities)0, BTBCHelper.getMSFTPresenceCapsFromBTBCCaps(2));
            // Even with no bits set, the client capability is instant messaging, and
            // checkContactCapability allows IM at 0. Audio-video needs bit 4: caps 4 allow it,
            // caps 8 do not.
            Assert.Equal(LyncClientCapabilityTypes.ucLyncClientCapabilityInstantMessaging, BTBCHelper.getLyncClientCapabilityTypesFromBTBCCaps(0));

            Assert.True(BTBCHelper.checkContactCapability(0, ModalityTypes.ucModalityInstantMessage));
            Assert.True(BTBCHelper.checkContactCapability(4, ModalityTypes.ucModalityAudioVideo));
            Assert.False(BTBCHelper.checkContactCapability(8, ModalityTypes.ucModalityAudioVideo));

            // Three entries come back; the first can render, the second can capture, and the third
            // is the video one and cannot render for these inputs.
            BTBCPresenceCapability[] details = BTBCHelper.getPresenceCaps(3500, 5);
            Assert.Equal(new[] { true, true, false }, new[] { details[0].CanRender, details[1].CanCapture, details[2].CanRender });
            Assert.Equal(PresenceCapabilityType.ucPresenceCapabilityVideo, details[2].Type);
        }

        [Fact]
        public void AContactAnswersItsInformationByType()
        {
            BTBCContact bob = new BTBCContactManager().AddContactFromCommunicator(
                Attributes(1, "Jid=bob@example.org", "WorkPhone=+15550100", "PersonalPhone=+15550102", "OrgUnit=Sales", "Presence=Busy"));
            // Capabilities are set on the attributes after adding. Bit 4 in 5 is what lets
            // CanStart allow audio-video at the end of the test.
            bob._contactAttributes._CommunicationCapabilities = 5;

            BTBCContactEndpoint[] endpoints = (BTBCContactEndpoint[])bob.GetContactInformation(ContactInformationType.ucPresenceContactEndpoints);
            // Endpoints come in the order work phone, personal phone, then the Jid, and only the
            // Jid's endpoint is typed Lync.
            Assert.Equal(new[] { "+15550100", "+15550102", "bob@example.org" }, System.Array.ConvertAll(endpoints, e => e.Uri));
            Assert.Equal(ContactEndpointType.ucContactEndpointTypeLync, endpoints[2].Type);
            Assert.Equal("Busy", bob.GetContactInformation(ContactInformationType.ucPresenceActivity));
            Assert.Null(bob.GetContactInformation(ContactInformationType.ucPresencePhoto));

            // A batch skips types with no value: the photo is null here, so only the department
            // (taken from OrgUnit) comes back.
            ContactInformationDictionary batch = bob.BatchGetContactInformation(new[] { ContactInformationType.ucPresenceDepartment, ContactInformationType.ucPresencePhoto });
            Assert.Equal(new[] { ContactInformationType.ucPresenceDepartment }, batch.Keys);
            Assert.Equal("Sales", batch.GetValueAt(0));
            Assert.True(bob.CanStart(ModalityTypes.ucModalityAudioVideo));
        }

        [Fact]
        public void DictionariesAnswerPastTheEndWithoutThrowing()
        {
            BTBCClientContactInformationDictionary information = new BTBCClientContactInformationDictionary();
            information[ContactInformationType.ucPresenceTitle] = "Engineer";
            // An index past the end returns ucContactInformationTypeMax as both key and value,
            // instead of throwing.
            Assert.Equal(ContactInformationType.ucPresenceTitle, information.GetKeyAt(0));
            Assert.Equal(ContactInformationType.ucContactInformationTypeMax, information.GetKeyAt(1));
            Assert.Equal(ContactInformationType.ucContactInformationTypeMax, information.GetValueAt(1));

            ContactSettingDictionary settings = new BTBCContactManager().AddContactFromCommunicator(Attributes(1, "Jid=bob@example.org")).Settings;
            // A new contact's settings hold 3 entries. Index 3 (one past the end) and -1 both
            // answer ucContactDefaultContactEndpoint.
            Assert.Equal(3, settings.Count);
            Assert.Equal(ContactSetting.ucContactDefaultContactEndpoint, settings.GetKeyAt(3));
            Assert.Equal(ContactSetting.ucContactDefaultContactEndpoint, settings.GetValueAt(-1));
        }
    }
}
