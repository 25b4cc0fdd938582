// Stand-in for the desktop communicator and its native API, which cannot be had here.
// It declares the native types that Module1 names, and the native half of Module1 that BTBCApi
// calls. Each request to the communicator is printed on standard output, one line each: that line
// is what the communicator receives. Its events come from DUMMY_BTBC_CLIENT.DummyBTBCApi, the
// project's own dummy feed, which connecting the observer starts.
using System;
using System.Runtime.InteropServices;

namespace CommunicatorApi
{
    /// <summary>
    /// The native observer: the handler that receives the communicator's events, and whether it is
    /// connected.
    /// </summary>
    public struct BTBCObserver
    {
        public IntPtr handler;
        public int connected;
    }

    public struct ApiObserver { }
    public struct MELMEFENObserver { }
    public struct String { }
    public struct Presence { }
    public struct VoicemailData { }
    public enum DisconnectReason { }

    public struct Call
    {
        public enum State { }
    }
}

namespace std
{
    public struct PropertyMap { }
    public struct GroupMemberList { }
    public struct AddressList { }
}

internal struct Mutex
{
    public long handle;
}

internal struct Event
{
    public long handle;
}

internal struct _SECURITY_ATTRIBUTES { }

internal enum ucologlevel_tag
{
    ucologlevel_off,
    ucologlevel_on
}

internal unsafe partial class Module1
{
    internal static ucologlevel_tag ucoLogLevel;

    internal static void initLogging()
    {
        ucoLogLevel = ucologlevel_tag.ucologlevel_on;
    }

    internal static CommunicatorApi.BTBCObserver* BTBCObserverConnect(CommunicatorApi.BTBCApiObserverWrapper handler)
    {
        CommunicatorApi.BTBCObserver* observer = (CommunicatorApi.BTBCObserver*)Marshal.AllocHGlobal(sizeof(CommunicatorApi.BTBCObserver));
        observer->handler = GCHandle.ToIntPtr(GCHandle.Alloc(handler));
        observer->connected = 1;
        new DUMMY_BTBC_CLIENT.DummyBTBCApi(handler).Init();
        return observer;
    }

    internal static void BTBCObserverRelease(CommunicatorApi.BTBCObserver* observer)
    {
        GCHandle.FromIntPtr(observer->handler).Free();
        Marshal.FreeHGlobal((IntPtr)observer);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BTBCObserverIsConnected(CommunicatorApi.BTBCObserver* observer)
    {
        return observer->connected != 0;
    }

    internal static void BTBCObserverRequestContacts(CommunicatorApi.BTBCObserver* observer)
    {
        Console.WriteLine("communicator: request contacts");
    }

    internal static void BTBCObserverRequestGroups(CommunicatorApi.BTBCObserver* observer)
    {
        Console.WriteLine("communicator: request groups");
    }

    internal static void BTBCObserverShowClientWindow(CommunicatorApi.BTBCObserver* observer)
    {
        Console.WriteLine("communicator: show client window");
    }

    internal static void BTBCObserverStartCommunication(CommunicatorApi.BTBCObserver* observer, CommunicatorApi.CommunicationType type, sbyte* contacts)
    {
        Console.WriteLine("communicator: " + type + " " + new string(contacts));
    }

    internal static void BTBCObserverSetPresence(CommunicatorApi.BTBCObserver* observer, CommunicatorApi.PresenceState state, sbyte* freeText)
    {
        Console.WriteLine("communicator: presence " + (int)state + " " + new string(freeText));
    }
}
