using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    /// <summary>
    /// The dial window. It is shown directly (not through DialNewNumberShowThread,
    /// whose WPF pump does not run under Mono) on its own STA thread, and typed into with real X key
    /// events from xdotool, so it needs an X display: run under `xvfb-run -a`.
    /// </summary>
    public class DialWindowTests
    {
        [Fact]
        public void Typing_KeepsDigitsAndDialCharacters_RefusesLetters_BackspaceDeletes()
        {
            using (var w = new DialWindow())
            {
                Assert.Equal("12+-(). /90", w.Type("12ab+-(). /xZ9q0", "12+-(). /90"));
                w.Key("BackSpace");
                Assert.True(w.WaitUntil(() => w.Form.txtPhoneNum.Text == "12+-(). /9"), "Backspace deleted nothing");

                // Form1_Load put the window at the cursor, that is the cursor is 50,125 inside it.
                Point cursor = w.On(() => Cursor.Position);
                Assert.Equal(new Point(cursor.X - 50, cursor.Y - 125), w.On(() => w.Form.Location));
            }
        }

        /// <summary>
        /// The buttons are reached by keyboard, Tab from the number box then Space: once for Call,
        /// twice for Call from phone, three times for Video.
        /// </summary>
        [Theory]
        [InlineData(1, "VOIP")]
        [InlineData(2, "XSICALL")]
        [InlineData(3, "VIDEOCALL")]
        public void Buttons_SendTheNumberAsTyped_AndHide_NothingForSpacesOnly(int tabs, string request)
        {
            string keys = string.Join(" ", Enumerable.Repeat("Tab", tabs)) + " space";

            using (var w = new DialWindow())
            {
                w.Type("0123 456", "0123 456");
                w.Key(keys);
                Assert.True(w.WaitUntil(() => !w.Form.Visible), "the window stays shown");
                Assert.Equal(new[] { "communicator: " + request + " 0123 456" }, w.Requests());
            }

            using (var w = new DialWindow())
            {
                w.Type("   ", "   ");
                w.Key(keys);
                Assert.True(w.WaitUntil(() => !w.Form.Visible), "the window stays shown");
                Assert.Empty(w.Requests());
            }
        }

        [Fact]
        public void Enter_Calls_Escape_Closes()
        {
            using (var w = new DialWindow())
            {
                w.Type("+44 (20) 7946-0018", "+44 (20) 7946-0018");
                w.Key("Return");
                Assert.True(w.WaitUntil(() => !w.Form.Visible), "Enter left the window shown");
                Assert.Equal(new[] { "communicator: VOIP +44 (20) 7946-0018" }, w.Requests());
            }

            using (var w = new DialWindow())
            {
                w.Type("5", "5");
                w.Key("Escape");
                Assert.True(w.Closed.Wait(DialWindow.Timeout), "Escape did not close the window");
                Assert.Empty(w.Requests());
            }
        }

        [Fact]
        public void LongLabels_AreShortened_TooltipKeepsTheWholeLabel()
        {
            LOG.gCurrentDebugLevel = LOG.BTBCOLLogLevel.BTBCOL_NOLOG;
            DialWindow.EnsureOutlookKey();
            var culture = Thread.CurrentThread.CurrentCulture;      // the form sets this thread's
            var uiCulture = Thread.CurrentThread.CurrentUICulture;  // cultures: put them back after
            try
            {
                using (var form = new BTBCNewNumberDialFrom())
                {
                    string s21 = "Call from desk phone!";          // 21 characters
                    string s22 = "Call from mobile phone";         // 22 characters
                    Assert.Equal(s21, form.makeShortIFRequired(s21));
                    Assert.Equal("Call from mobile ph...", form.makeShortIFRequired(s22));

                    var btnCall = (Button)typeof(BTBCNewNumberDialFrom)
                        .GetField("btnCall", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Assert.Equal("Call", btnCall.Text);   // short labels stay as they are

                    string label = "Call with the desk phone, Ext. 42";
                    btnCall.Text = label;
                    form.updateResource();
                    Assert.Equal(label.Substring(0, 19) + "...", btnCall.Text);
                    // updateResource's ToolTips are locals; they are found through the handlers they
                    // hook on the button.
                    Assert.Contains(label, ToolTipsOf(btnCall).Select(t => t.GetToolTip(btnCall)));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        static IEnumerable<ToolTip> ToolTipsOf(Control control)
        {
            const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
            var list = (EventHandlerList)typeof(Component).GetProperty("Events", Any).GetValue(control);
            object entry = typeof(EventHandlerList).GetFields(Any)
                .First(f => f.FieldType.DeclaringType == typeof(EventHandlerList)).GetValue(list);
            while (entry != null)
            {
                FieldInfo[] fields = entry.GetType().GetFields(Any);
                var handler = (Delegate)fields.First(f => f.FieldType == typeof(Delegate)).GetValue(entry);
                foreach (Delegate d in handler?.GetInvocationList() ?? new Delegate[0])
                    if (d.Target is ToolTip tip)
                        yield return tip;
                entry = fields.First(f => f.FieldType == entry.GetType()).GetValue(entry);
            }
        }
    }

    /// <summary>
    /// One dial window, run by Application.Run on its own STA thread, with the communicator's
    /// requests (its stand-in's lines on standard output) captured while it lives.
    /// </summary>
    sealed class DialWindow : IDisposable
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        public readonly ManualResetEventSlim Closed = new ManualResetEventSlim();
        public BTBCNewNumberDialFrom Form;
        readonly Thread ui;
        readonly StringWriter output = new StringWriter();
        readonly TextWriter oldOut = Console.Out;

        /// <summary>
        /// setCurrentCultureInfo reads LastUILanguage under Outlook's key, which must exist (Mono's
        /// registry, under ~/.mono, starts empty). It is left in place.
        /// </summary>
        public static void EnsureOutlookKey()
        {
            Microsoft.Win32.Registry.CurrentUser
                .CreateSubKey(@"Software\Microsoft\Office\16.0\Outlook").Close();
        }

        public DialWindow()
        {
            InProcess.Start();
            EnsureOutlookKey();
            Console.SetOut(TextWriter.Synchronized(output));

            var shown = new ManualResetEventSlim();
            Exception error = null;
            ui = new Thread(() =>
            {
                try
                {
                    Form = new BTBCNewNumberDialFrom();
                    Form.Shown += (s, e) => shown.Set();
                    Form.FormClosed += (s, e) => Closed.Set();
                    Application.Run(Form);
                }
                catch (Exception e) { error = e; }
                finally { Closed.Set(); shown.Set(); }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            try
            {
                Assert.True(shown.Wait(Timeout), "the dial window was not shown");
                if (error != null)
                    throw new InvalidOperationException("the dial window failed", error);
                // The keys go to the X window with the input focus.
                Xdotool("windowfocus --sync " + On(() => Form.Handle));
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public T On<T>(Func<T> f) => (T)Form.Invoke(f);

        /// <summary>Bounded poll, on the window's thread.</summary>
        public bool WaitUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < Timeout)
            {
                if (On(condition))
                    return true;
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>Types text with X key events; returns the box's text once it shows expected,
        /// or what it shows after the timeout.</summary>
        public string Type(string text, string expected)
        {
            Xdotool("type --delay 20 \"" + text + "\"");
            WaitUntil(() => Form.txtPhoneNum.Text == expected);
            return On(() => Form.txtPhoneNum.Text);
        }

        /// <summary>Presses keys (X key names, space separated).</summary>
        public void Key(string keys) => Xdotool("key --delay 50 " + keys);

        /// <summary>The lines the communicator received so far.</summary>
        public string[] Requests() =>
            output.ToString().Split('\n').Select(l => l.Trim())
                .Where(l => l.StartsWith("communicator:")).ToArray();

        static void Xdotool(string args)
        {
            Process p;
            try
            {
                p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false });
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("xdotool is needed (apt-get install xdotool)", e);
            }
            using (p)
            {
                if (!p.WaitForExit((int)Timeout.TotalMilliseconds))
                {
                    p.Kill();
                    throw new TimeoutException("xdotool " + args);
                }
                Assert.True(p.ExitCode == 0, "xdotool " + args + " failed: " + p.ExitCode + " (is DISPLAY set? run under xvfb-run -a)");
            }
        }

        public void Dispose()
        {
            try
            {
                if (!Closed.IsSet && Form != null && Form.IsHandleCreated)
                    Form.BeginInvoke((Action)(() => Form.Close()));
            }
            catch (InvalidOperationException) { }   // closed in between
            Closed.Wait(Timeout);
            ui.Join(Timeout);
            Console.SetOut(oldOut);
        }
    }
}
