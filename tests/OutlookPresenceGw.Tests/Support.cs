using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

// The feed's port and the program's singletons are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutlookPresenceGw.Tests
{
    /// <summary>
    /// The example, which plays Outlook, run as its user runs it: its own process, the gateway in
    /// it listening for the communicator, commands on standard input.
    /// </summary>
    sealed class ExampleProcess : IDisposable
    {
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        readonly Process process;
        readonly List<string> lines = new List<string>();

        public ExampleProcess()
        {
            // The feed's listener does not reuse the address: wait until the last one has let it go.
            UntilNoSocketError(90, () =>
            {
                System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, global::Sender.Sender.Port);
                free.Start();
                free.Stop();
            });
            string home = Path.Combine(Path.GetTempPath(), "gw-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, "OutlookExample.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = Process.Start(start);
            DataReceivedEventHandler collect = (s, e) => { if (e.Data != null) lock (lines) { lines.Add(e.Data); Monitor.PulseAll(lines); } };
            process.OutputDataReceived += collect;
            process.ErrorDataReceived += collect;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            WaitFor("commands:");
            // The feed's listener starts on its own thread: wait until it answers.
            UntilNoSocketError(20, () => new System.Net.Sockets.TcpClient("127.0.0.1", global::Sender.Sender.Port).Close());
        }

        static void UntilNoSocketError(int seconds, Action attempt)
        {
            for (DateTime until = DateTime.Now.AddSeconds(seconds); ; Thread.Sleep(100))
            {
                try
                {
                    attempt();
                    return;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    if (DateTime.Now > until)
                        throw;
                }
            }
        }

        public static void Send(params string[] keyValues)
        {
            global::Sender.Sender.Send(global::Sender.Sender.Parse(keyValues));
        }

        public void Command(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        /// <summary>
        /// Asks again until a new answer holds the text: the feed's messages and the commands
        /// reach the gateway on different threads.
        /// </summary>
        public List<string> Until(string command, string text)
        {
            DateTime until = DateTime.Now.AddSeconds(20);
            while (true)
            {
                int seen = Count(text);
                Command(command);
                try
                {
                    return WaitFor(text, seen + 1, 500);
                }
                catch (TimeoutException)
                {
                    if (DateTime.Now > until)
                        throw;
                }
            }
        }

        /// <summary>Waits for the count-th line that holds the text, and returns the lines up to it.</summary>
        public List<string> WaitFor(string text, int count = 1, int milliseconds = 20000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            lock (lines)
            {
                while (true)
                {
                    int found = 0;
                    for (int i = 0; i < lines.Count; i++)
                        if (lines[i].Contains(text) && ++found == count)
                            return lines.GetRange(0, i + 1);
                    if (DateTime.Now > until)
                        throw new TimeoutException("no line with '" + text + "' in:\n" + string.Join("\n", lines));
                    Monitor.Wait(lines, 200);
                }
            }
        }

        public int Count(string text)
        {
            lock (lines)
                return lines.FindAll(l => l.Contains(text)).Count;
        }

        public int WaitForExit()
        {
            Assert.True(process.WaitForExit(20000), "the example did not end");
            return process.ExitCode;
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// The gateway in the test's own process. The feed's listener is the child processes': here it
    /// is held off, and the communicator's events go straight to the handler the gateway gave it.
    /// </summary>
    static class InProcess
    {
        public static CommunicatorApi.BTBCApiObserverWrapper Start()
        {
            LOG.gCurrentDebugLevel = LOG.BTBCOLLogLevel.BTBCOL_NOLOG;
            typeof(DUMMY_BTBC_CLIENT.DummyBTBCApi).GetField("m_serverRunning", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            BTBCIMClient.getIMClient();
            object api = Field(BTBCIMClient.getBTBCApi(), "m_BTBCApi");
            return (CommunicatorApi.BTBCApiObserverWrapper)Field(api, "m_BtbcApiObserverHandler");
        }

        static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>What the communicator stand-in printed while the action ran.</summary>
        public static string Printed(Action action)
        {
            TextWriter previous = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return printed.ToString();
        }
    }
}
