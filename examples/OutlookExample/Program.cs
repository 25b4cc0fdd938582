// Plays Outlook's part, and COM's launcher's: starts the gateway in this process as COM starts
// the server, creates the gateway object through the COM stand-in's CoCreateInstance, and then
// calls it only through the BroadsoftCollabLib interfaces, as Outlook does.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using BroadsoftCollabLib;

namespace OutlookExample
{
    /// <summary>
    /// Program is also the lookup callback object: ReadCommands passes this to
    /// ContactManager.Lookup, and the gateway reports the result later through OnLookup.
    /// </summary>
    class Program : _IContactsAndGroupsCallback
    {
        /// <summary>
        /// The gateway object is obtained through COM activation from ole32, not with new, so it is
        /// reached the same way an outside COM client would reach it.
        /// </summary>
        [DllImport("ole32.dll")]
        static extern int CoCreateInstance([In] ref Guid rclsid, IntPtr pUnkOuter, uint dwClsContext, [In] ref Guid riid, out IntPtr ppv);

        /// <summary>
        /// The class id that CoCreateInstance looks up among the class objects registered with COM.
        /// </summary>
        const string GatewayClassId = "E3D1613A-93B2-4237-B4B8-B50595462C25";
        const uint CLSCTX_LOCAL_SERVER = 4;
        /// <summary>
        /// CoCreateInstance returns this HRESULT while no class object is registered for the id,
        /// which Main takes to mean the server thread is not ready yet.
        /// </summary>
        const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>
        /// The information types Print requests in one batch, in the order it prints them.
        /// </summary>
        static readonly ContactInformationType[] shownInformation =
        {
            ContactInformationType.ucPresenceDisplayName, ContactInformationType.ucPresenceAvailability,
            ContactInformationType.ucPresencePrimaryEmailAddress, ContactInformationType.ucPresenceWorkPhoneNumber,
            ContactInformationType.ucPresenceCellPhoneNumber, ContactInformationType.ucPresenceHomePhoneNumber,
            ContactInformationType.ucPresenceTitle, ContactInformationType.ucPresenceCompany,
            ContactInformationType.ucPresenceCapabilities
        };

        LyncClient client;
        IAutomation automation;
        /// <summary>
        /// Contact URIs that already have a change handler, so that repeated show commands for one
        /// contact add only one handler.
        /// </summary>
        HashSet<string> watched = new HashSet<string>();

        static int Main(string[] args)
        {
            // COM starts the server's own entry point; here it runs in this process.
            Thread server = new Thread(() => typeof(IUCOfficeIntegration).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            server.IsBackground = true;
            server.Start();

            Guid clsid = new Guid(GatewayClassId);
            Guid iidUnknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr unknown;
            int hr;
            // The server registers its class object some time after its thread starts, so Main
            // polls every 100 ms while the answer is "class not registered". Any other HRESULT,
            // success or failure, ends the loop.
            while ((hr = CoCreateInstance(ref clsid, IntPtr.Zero, CLSCTX_LOCAL_SERVER, ref iidUnknown, out unknown)) == REGDB_E_CLASSNOTREG)
                Thread.Sleep(100);
            if (hr != 0)
            {
                // The HRESULT is printed as eight hex digits, so a negative value shows in its
                // unsigned form.
                Console.WriteLine("CoCreateInstance failed: 0x" + hr.ToString("X8"));
                return 1;
            }
            // Turns the raw interface pointer into an object that is then called only through the
            // UCOfficeIntegration interface.
            UCOfficeIntegration gateway = (UCOfficeIntegration)Marshal.GetObjectForIUnknown(unknown);
            Console.WriteLine("GetAuthenticationInfo: " + gateway.GetAuthenticationInfo("15.0.0.0"));
            Console.WriteLine("GetSupportedFeatures: " + (int)gateway.GetSupportedFeatures("15.0.0.0"));
            // Subscribed before ReadCommands, which does not return.
            gateway.OnShuttingDown += () => Console.WriteLine("gateway: shutting down");
            new Program(gateway).ReadCommands();
            return 0;
        }

        /// <summary>
        /// Fetches the client and automation interfaces once, by version and interface id; every
        /// command then goes through these two fields.
        /// </summary>
        Program(UCOfficeIntegration gateway)
        {
            client = (LyncClient)gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceILyncClient);
            automation = (IAutomation)gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceIAutomation);
            client.OnStateChanged += (source, data) => Console.WriteLine("state: " + data.OldState + " -> " + data.NewState);
        }

        /// <summary>
        /// Reads commands until standard input closes; the first word picks the command and the
        /// others are its arguments. For example, "im  sip:a sip:b" splits into im, sip:a and
        /// sip:b, because RemoveEmptyEntries drops the empty word between the two spaces, and rest
        /// becomes sip:a and sip:b.
        /// </summary>
        void ReadCommands()
        {
            Console.WriteLine("commands: show <uri or e-mail>, lookup <text>, self, im|call|video <participant>..., dial, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                string[] rest = new string[words.Length - 1];
                Array.Copy(words, 1, rest, 0, rest.Length);
                // An exception from the gateway fails only the current command; it is printed and
                // the next line is read.
                try
                {
                    switch (words[0])
                    {
                        case "show": Show(string.Join(" ", rest)); break;
                        // The address text is rejoined with single spaces, and "lookup" goes along
                        // as the context. Nothing comes back here: the answer arrives later in
                        // OnLookup.
                        case "lookup": client.ContactManager.Lookup(string.Join(" ", rest), this, "lookup"); break;
                        case "self": ShowSelf(); break;
                        case "im": Start(AutomationModalities.uiaConversationModeInstantMessage, rest); break;
                        case "call": Start(AutomationModalities.uiaConversationModeAudio, rest); break;
                        case "video": Start(AutomationModalities.uiaConversationModeVideo, rest); break;
                        case "dial":
                            // Starts audio with one empty participant and an empty remote endpoint
                            // URI setting. The settings and values arrays have the same length,
                            // one entry each.
                            automation.StartConversation(AutomationModalities.uiaConversationModeAudio, new[] { "" },
                                new[] { AutomationModalitySettings.uiaConversationContextRemoteEndpointUri }, new object[] { "" });
                            break;
                        // Environment.Exit ends the whole process, including the background server
                        // thread.
                        case "quit": Environment.Exit(0); break;
                        default: Console.WriteLine("unknown command: " + words[0]); break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            // Standard input closed: the gateway goes on until the communicator signs out.
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Shows one contact found by URI or e-mail, and on the first show subscribes to its
        /// changes so that later updates are printed without another command.
        /// </summary>
        void Show(string address)
        {
            Contact contact = client.ContactManager.GetContactByUri(address);
            if (contact == null)
            {
                Console.WriteLine("no contact found for " + address);
                return;
            }
            // HashSet.Add returns false for a URI it already holds, so a contact shown again keeps
            // its single handler.
            if (watched.Add(contact.Uri))
                contact.OnContactInformationChanged += (source, data) => { Console.WriteLine("changed: " + source.Uri); Print(source); };
            Print(contact);
            Console.WriteLine("  can start IM: " + contact.CanStart(ModalityTypes.ucModalityInstantMessage)
                + ", audio-video: " + contact.CanStart(ModalityTypes.ucModalityAudioVideo));
        }

        /// <summary>
        /// Reads all shown types in one batch call. A type missing from the dictionary leaves value
        /// null, which prints as nothing after the colon.
        /// </summary>
        static void Print(Contact contact)
        {
            ContactInformationDictionary info = contact.BatchGetContactInformation(shownInformation);
            Console.WriteLine("contact " + contact.Uri);
            foreach (ContactInformationType type in shownInformation)
            {
                object value;
                info.TryGetValue(type, out value);
                // BTBCContact answers availability as a boxed int. Unboxing it as
                // ContactAvailability prints the enum name rather than the number.
                if (type == ContactInformationType.ucPresenceAvailability)
                    value = (ContactAvailability)value;
                // Strips the prefix from the enum name, so ucPresenceWorkPhoneNumber prints as
                // WorkPhoneNumber.
                Console.WriteLine("  " + type.ToString().Replace("ucPresence", "") + ": " + value);
            }
        }

        void ShowSelf()
        {
            Console.WriteLine("state: " + client.State);
            // URI and self contact are printed only when signed in; any other state ends after the
            // state line.
            if (client.State != ClientState.ucClientStateSignedIn)
                return;
            Console.WriteLine("uri: " + client.Uri);
            Console.WriteLine("self contact: " + client.ContactManager.GetSelfContact().Uri);
        }

        void Start(AutomationModalities mode, string[] participants)
        {
            // Passes no modality settings: the settings and values arrays are both empty, so they
            // stay the same length.
            automation.StartConversation(mode, participants, new AutomationModalitySettings[0], new object[0]);
        }

        /// <summary>
        /// _contact may be null when nothing was found; the operation's status code is printed in
        /// both cases.
        /// </summary>
        public void OnLookup(ContactManager _source, Contact _contact, AsynchronousOperation _asyncOperation)
        {
            Console.WriteLine("lookup: " + (_contact == null ? "no contact" : _contact.Uri) + ", status " + _asyncOperation.StatusCode);
        }
    }
}
