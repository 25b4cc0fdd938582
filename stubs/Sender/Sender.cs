// Stand-in for the communicator's side of the dummy feed (DUMMY_BTBC_CLIENT.DummyBTBCApi): sends
// one message to the gateway on this machine's loopback address, port 7777, as the communicator
// would. Usage: mono Sender.exe TASK=contactProperties contactID=1 Jid=bob@example.org Presence=Busy
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;

namespace Sender
{
    public static class Sender
    {
        public const int Port = 7777;

        /// <summary>
        /// One message of the feed: a 4-byte length, then the BinaryFormatter bytes of the dictionary.
        /// </summary>
        public static byte[] Frame(Dictionary<string, string> message)
        {
            MemoryStream body = new MemoryStream();
            new BinaryFormatter().Serialize(body, message);
            MemoryStream frame = new MemoryStream();
            frame.Write(BitConverter.GetBytes((int)body.Length), 0, 4);
            body.WriteTo(frame);
            return frame.ToArray();
        }

        public static Dictionary<string, string> Parse(string[] args)
        {
            Dictionary<string, string> message = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq < 0)
                    throw new ArgumentException("not key=value: " + arg);
                message[arg.Substring(0, eq)] = arg.Substring(eq + 1);
            }
            return message;
        }

        public static void Send(Dictionary<string, string> message)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Port);
                byte[] frame = Frame(message);
                client.GetStream().Write(frame, 0, frame.Length);
            }
        }

        public static int Main(string[] args)
        {
            try
            {
                Send(Parse(args));
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("sender: " + e.Message);
                return 1;
            }
        }
    }
}
