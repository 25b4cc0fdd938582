/*
 * Drives the gateway the way Outlook and the communicator meet it. The example runs in its own
 * process, one per test, disposed by using. Communicator events go in as key=value messages
 * through ExampleProcess.Send, and Outlook-side actions go in through Command and Until. The
 * example's output lines are awaited with WaitFor and Until, and the tests read the last lines of
 * what those return, counting back from the matching line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    /// <summary>
    /// The gateway as Outlook and the communicator meet it: the example in its own process, the
    /// communicator's events sent over the dummy feed.
    /// </summary>
    public class GatewayTests
    {
        /// <summary>
        /// Contact 1 with a Jid, an e-mail and the fields the example prints; Presence=Busy is what
        /// it reports until a presence message changes it.
        /// </summary>
        static readonly string[] Bob =
        {
            "TASK=contactProperties", "contactID=1", "Jid=bob@example.org", "Email=bob@mail.example.org",
            "Displayname=Bob Smith", "WorkPhone=+1 555 0100", "MobilePhone=+1 555 0101", "Title=Engineer",
            "CompanyName=Acme", "Presence=Busy"
        };
        /// <summary>
        /// Contact ID 0 is the user's own contact, and sending it is what signs the gateway in.
        /// </summary>
        static readonly string[] Me = { "TASK=contactProperties", "contactID=0", "Jid=me@example.org" };
        const string SignedIn = "state: ucClientStateUninitialized -> ucClientStateSignedIn";

        /// <summary>
        /// Reads the final line, which is the one that matched. It throws on an empty list.
        /// </summary>
        static string Last(List<string> lines)
        {
            return lines[lines.Count - 1];
        }

        [Fact]
        public void TheUsersContactSignsInOnceAndSigningOutEndsTheGateway()
        {
            using (ExampleProcess example = new ExampleProcess())
            {
                ExampleProcess.Send(Me);
                example.WaitFor(SignedIn);
                // The own contact is reported as the self contact under its bare Jid.
                List<string> self = example.Until("self", "self contact: ");
                Assert.Equal("uri: me@example.org", self[self.Count - 2]);
                Assert.Equal("self contact: me@example.org", self[self.Count - 1]);

                ExampleProcess.Send(Bob);
                example.Until("show bob@example.org", "can start IM");
                // The own contact is sent a second time before signing out. The final count of
                // sign-in transitions checks that it does not sign in again.
                ExampleProcess.Send(Me);
                ExampleProcess.Send("TASK=signedOut");
                // The contacts are cleared, and Outlook told so, before the state changes.
                List<string> cleared = example.WaitFor("  Availability: ucAvailabilityNone");
                // The "changed" line comes four lines before the availability line it introduces.
                Assert.Equal("changed: bob@example.org", cleared[cleared.Count - 4]);
                example.WaitFor("state: ucClientStateSignedIn -> ucClientStateSignedOut");
                example.WaitFor("gateway: shutting down");
                // Signing out shuts the gateway down and the process exits with code 0.
                Assert.Equal(0, example.WaitForExit());
                Assert.Equal(1, example.Count("-> ucClientStateSignedIn"));
            }
        }

        [Fact]
        public void ContactsAreFoundByUriOrEMailUntilRemoved()
        {
            using (ExampleProcess example = new ExampleProcess())
            {
                // Bob is sent before the own contact, yet he is still shown after sign-in.
                ExampleProcess.Send(Bob);
                ExampleProcess.Send(Me);
                example.WaitFor(SignedIn);

                List<string> shown = example.Until("show sip:bob@example.org", "can start IM");
                // The last 11 lines are one contact's report. HomePhoneNumber is empty because
                // Bob's message carries no home phone.
                Assert.Equal(new[]
                {
                    "contact bob@example.org",
                    "  DisplayName: Bob Smith",
                    "  Availability: ucAvailabilityBusy",
                    "  PrimaryEmailAddress: bob@mail.example.org",
                    "  WorkPhoneNumber: +1 555 0100",
                    "  CellPhoneNumber: +1 555 0101",
                    "  HomePhoneNumber: ",
                    "  Title: Engineer",
                    "  Company: Acme",
                    // The dummy feed sends capabilities 43: IM and video, no voice.
                    "  Capabilities: " + (int)(BroadsoftCollabLib.ContactCapabilities.ucCapsInstantMessage | BroadsoftCollabLib.ContactCapabilities.ucCapsVideo),
                    "  can start IM: True, audio-video: False"
                }, shown.GetRange(shown.Count - 11, 11));
                // Asking by e-mail reports the same contact, whose header is 11 lines back from
                // the last line.
                List<string> byMail = example.Until("show bob@mail.example.org", "can start IM");
                Assert.Equal("contact bob@example.org", byMail[byMail.Count - 11]);

                Assert.Equal("lookup: bob@example.org, status 0", Last(example.Until("lookup bob@mail.example.org", "lookup: ")));
                // An unknown address gives "no contact" with status 1, against status 0 for a
                // known one.
                Assert.Equal("lookup: no contact, status 1", Last(example.Until("lookup carol@example.org", "lookup: ")));

                // Removing by contact ID makes the sip address unknown again.
                ExampleProcess.Send("TASK=contactRemoved", "contactID=1");
                example.Until("show sip:bob@example.org", "no contact found for sip:bob@example.org");
            }
        }

        [Fact]
        public void PresenceAndSessionCapabilityChangesReachOutlook()
        {
            using (ExampleProcess example = new ExampleProcess())
            {
                ExampleProcess.Send(Bob);
                ExampleProcess.Send(Me);
                example.WaitFor(SignedIn);
                example.Until("show bob@example.org", "can start IM");

                // PresenceState 1 becomes Free, matching status code 1 in the status mapping.
                ExampleProcess.Send("TASK=contactPresence", "contactID=1", "PresenceState=1");
                List<string> changed = example.WaitFor("  Availability: ucAvailabilityFree");
                Assert.Equal("changed: bob@example.org", changed[changed.Count - 4]);

                example.Until("show me@example.org", "can start IM");
                ExampleProcess.Send("TASK=sessionCapabilities", "caps=6");
                // Of 6, only the voice bit (4) has a counterpart among the contact's capabilities.
                List<string> capabilities = example.WaitFor("  Capabilities: " + BroadsoftCollabLib.ContactCapabilities.ucCapsPcToPcAudio);
                // For a full contact report, the "changed" line comes 11 lines before the
                // capabilities line.
                Assert.Equal("changed: me@example.org", capabilities[capabilities.Count - 11]);
            }
        }

        [Fact]
        public void ConversationsStartedFromOutlookReachTheCommunicator()
        {
            using (ExampleProcess example = new ExampleProcess())
            {
                ExampleProcess.Send(Me);
                example.WaitFor(SignedIn);
                // Several addresses given to one IM request reach the communicator joined by
                // commas. A call becomes VOIP and a video request becomes VIDEOCALL.
                example.Command("im sip:bob@example.org sip:carol@example.org");
                example.WaitFor("communicator: IM sip:bob@example.org,sip:carol@example.org");
                example.Command("call sip:bob@example.org");
                example.WaitFor("communicator: VOIP sip:bob@example.org");
                example.Command("video sip:carol@example.org");
                example.WaitFor("communicator: VIDEOCALL sip:carol@example.org");
            }
        }

        [Fact]
        public void TheFeedSkipsBadMessagesAndDropsOversizedFrames()
        {
            using (ExampleProcess example = new ExampleProcess())
            {
                using (TcpClient client = new TcpClient("127.0.0.1", global::Sender.Sender.Port))
                {
                    // Reset rather than close, so the port is not held for the next test.
                    client.LingerState = new LingerOption(true, 0);
                    // A four-byte length prefix of 65537 is treated as too large, so the gateway
                    // closes the connection. The one-byte Read then returns 0 at end of stream.
                    byte[] tooLong = BitConverter.GetBytes(65537);
                    client.GetStream().Write(tooLong, 0, 4);
                    Assert.Equal(0, client.GetStream().Read(new byte[1], 0, 1));
                }
                using (TcpClient client = new TcpClient("127.0.0.1", global::Sender.Sender.Port))
                {
                    Stream feed = client.GetStream();
                    // A message without TASK and one with an unknown TASK come before the own
                    // contact on the same connection. Sign-in still happens, so bad messages are
                    // skipped without dropping the feed.
                    foreach (string[] message in new[] { new[] { "contactID=0" }, new[] { "TASK=unknown" }, Me })
                    {
                        byte[] frame = global::Sender.Sender.Frame(global::Sender.Sender.Parse(message));
                        feed.Write(frame, 0, frame.Length);
                    }
                    example.WaitFor(SignedIn);
                }
            }
        }
    }
}
