/*
 * Dispatches every message already queued for the calling thread, then returns as soon as
 * PeekMessage finds the queue empty; it never blocks waiting for new messages.
 */
using System;

namespace OutlookPresenceGw
{
    internal static class MessageLoop
    {
        public static void Run()
        {
            while (true)
            {
                MSG msg;
                if (Win32.PeekMessage(out msg, IntPtr.Zero, 0, 0, 0x1) != 0 )
                {
                    Win32.TranslateMessage(ref msg);
                    Win32.DispatchMessage(ref msg);
                }
                else
                {
                    break;
                }
            }
        }
    }
}
