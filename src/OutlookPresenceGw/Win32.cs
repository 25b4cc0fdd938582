/*
 * Holds the native entry points and constants used for COM class-object registration and the
 * message pump. ClassFactory registers and revokes through the ole32 calls, and MessageLoop drains
 * messages with PeekMessage, TranslateMessage and DispatchMessage. SuppressUnmanagedCodeSecurity
 * skips the runtime's security stack walk on each native call.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace OutlookPresenceGw
{

    [SuppressUnmanagedCodeSecurity]
    static class Win32
    {
        public const int S_OK = 0;
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        public const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
        public const uint WM_QUIT = 0x0012;

        /// <summary>
        /// LPStruct marshals the Guid by reference, as the REFCLSID the API expects; the cookie
        /// written to lpdwRegister is what CoRevokeClassObject later takes back.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CoRegisterClassObject(
            [MarshalAs(UnmanagedType.LPStruct)]
            [In] Guid rclsid,
            [MarshalAs(UnmanagedType.Interface)]
            [In] IClassFactory pUnk,
            [In] CLSCTX dwClsContext,
            [In] REGCLS flags,
            [Out] out uint lpdwRegister);
        [DllImport("ole32.dll")]
        public static extern int CoRevokeClassObject(
            [In] uint dwRegister);
        /// <summary>
        /// Makes class objects registered with REGCLS.SUSPENDED available to clients.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CoResumeClassObjects();

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();

        /// <summary>
        /// The native call can return -1 on error, besides zero when WM_QUIT is retrieved.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern sbyte GetMessage(out MSG lpMsg, IntPtr hWnd = default(IntPtr), uint wMsgFilterMin = 0, uint wMsgFilterMax = 0);
        [DllImport("user32.dll")]
        public static extern sbyte PeekMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);
        [DllImport("user32.dll")]
        public static extern bool TranslateMessage(ref MSG lpMsg);
        [DllImport("user32.dll")]
        public static extern IntPtr DispatchMessage(ref MSG lpMsg);
        [DllImport("user32.dll")]
        public static extern bool PostThreadMessage(uint idThread, uint Msg, UIntPtr wParam, IntPtr lParam);
    }
}
