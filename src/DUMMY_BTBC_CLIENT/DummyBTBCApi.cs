using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;


namespace DUMMY_BTBC_CLIENT
{
    public class DummyBTBCApi
    {
        /// <summary>
        /// Static, so each constructor call replaces the observer that the shared listener thread
        /// dispatches to; the instance constructed last wins.
        /// </summary>
        private static CommunicatorApi.BTBCApiObserverWrapper m_dummyObserver;
        private static bool m_serverRunning = false;
        public DummyBTBCApi(CommunicatorApi.BTBCApiObserverWrapper observer)
        {
            m_dummyObserver = observer;
        }

        /// <summary>
        /// Restricts what the formatter may create. A type resolves only when its assembly name
        /// starts with mscorlib, and it is then accepted only if IsAllowed passes; anything else
        /// throws SerializationException and ends the deserialize.
        /// </summary>
        private sealed class StringDictionaryBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = null;
                if (assemblyName != null && assemblyName.StartsWith("mscorlib", StringComparison.Ordinal))
                    type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Unexpected type: " + typeName);
                return type;
            }

            /// <summary>
            /// Accepts string, arrays of accepted types (checked through the element type), and
            /// generic types from System.Collections.Generic in the core library whose type
            /// arguments are all string. For example, Dictionary&lt;string,string&gt; passes, while
            /// List&lt;int&gt; fails on its int argument.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type == typeof(string))
                    return true;
                if (type.Assembly != typeof(object).Assembly || type.Namespace != "System.Collections.Generic" || !type.IsGenericType)
                    return false;
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (arg != typeof(string))
                        return false;
                }
                return true;
            }
        }

        public static Object DeserializeObj(Byte[] binaryObj)
        {
            // The stream spans the whole 64 KiB receive buffer, not just the current message; the
            // formatter reads one object from its start and leaves the rest unread.
            using (MemoryStream ms = new System.IO.MemoryStream(binaryObj))
            {
                ms.Position = 0;
                IFormatter formatter = new BinaryFormatter();
                formatter.Binder = new StringDictionaryBinder();
                return formatter.Deserialize(ms);
            }
        }
        /// <summary>
        /// Never returns. It serves one client at a time until the connection ends or a framing
        /// check fails, then closes that client and waits for the next.
        /// </summary>
        public static void StartBTBCClient()
        {
            if (m_serverRunning)
                return;

            m_serverRunning = true;
            TcpListener server = new TcpListener(IPAddress.Any, 7777);
            TcpClient client = null;
            server.Start();
            // One buffer is reused for every message, so a payload may be at most 65536 bytes.
            Byte[] bytes = new Byte[65536];
            Dictionary<string, string> dictionary = null;
            while (true)
            {
                client = server.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    try
                    {
                        // Each message is a 4-byte length in the machine's byte order
                        // (BitConverter) followed by that many payload bytes. A short header read,
                        // a negative length or a length above the buffer size ends this client.
                        int numBytesRead = stream.Read(bytes, 0, 4);
                        int messageLength = BitConverter.ToInt32(bytes, 0);
                        if (numBytesRead != 4 || messageLength < 0 || messageLength > bytes.Length)
                            break;
                        numBytesRead = stream.Read(bytes, 0, messageLength);
                        if (numBytesRead == 0)
                            break;
                        // A single Read may return fewer bytes than asked for, so reading
                        // continues until the full payload has arrived.
                        while (numBytesRead < messageLength)
                        {
                            int count = stream.Read(bytes, numBytesRead, messageLength - numBytesRead);
                            if (count == 0)
                                break;
                            numBytesRead += count;
                        }
                        // A failed cast, a missing TASK or other key, or a number that int.Parse
                        // cannot read throws here or below; the catch logs it and moves on to the
                        // next message.
                        dictionary = (Dictionary<string, string>)DeserializeObj(bytes);
                        string task = dictionary["TASK"];
                        // Task names that match no case are skipped without any call.
                        switch (task)
                        {
                            case "contactPresence":
                                int id = int.Parse(dictionary["contactID"]);
                                int presence = int.Parse(dictionary["PresenceState"]);
                                m_dummyObserver.contactPresence(id, presence);
                                break;
                            case "contactRemoved":
                                m_dummyObserver.contactRemoved(int.Parse(dictionary["contactID"]));
                                break;
                            case "sessionCapabilities":
                                m_dummyObserver.sessionCapabilities(int.Parse(dictionary["caps"]));
                                break;
                            case "signedOut":
                                m_dummyObserver.signedOut();
                                break;
                            case "contactProperties":
                                int conid = int.Parse(dictionary["contactID"]);
                                m_dummyObserver.contactProperties(conid, dictionary, 43);
                                break;
                            case "disconnectReason":
                                // contactID is still required here: without it, the lookup or
                                // Parse throws before the observer is called.
                                int disConnid = int.Parse(dictionary["contactID"]);
                                m_dummyObserver.disconnectReason(2);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // After any failure the connection is kept while the socket still reports
                        // connected; otherwise the loop exits so the client is closed.
                        Console.WriteLine(ex.ToString());
                        if (!client.Connected)
                        {
                            break;
                        }
                        continue;
                    }
                }
                client.Close();
            }
        }
        public void Init()
        {
            // Threads are foreground by default, so this listener keeps the process alive after
            // other threads finish.
            Thread thread = new Thread(StartBTBCClient);
            thread.Start();

        }
        public void CommIM(string participants)
        {

        }
        public void CommVoIPCall(string participants)
        {

        }
        public void CommVideoCall(string participants)
        {

        }
        /// <summary>
        /// Always reports running, whereas BtbcAPIConnector asks BTBCApi for its connection state.
        /// </summary>
        public bool communicatorRunningStatus()
        {
            return true;
        }
    }
}
