/*
 * Wraps a few Windows kernel32 calls for native code. Mutex and event objects are plain memory
 * blocks whose first 8 bytes hold a kernel handle, and each construct, set, release, wait and
 * destroy helper reads that slot before calling the API. Construct must run on a block before any
 * other helper uses it, and destroy runs last. The communicator observer callbacks return without
 * acting. A module-wide log level switches logging on or off, and a path check reports whether a
 * directory exists.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Each import binds a kernel32 export by name. SetLastError lets callers read the Win32 error
	/// code after a failed call, and the int results are Win32 BOOLs where zero means failure.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "ReleaseMutex", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int ReleaseMutex(void* handle);

	[DllImport("kernel32.dll", EntryPoint = "CloseHandle", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int CloseHandle(void* handle);

	[DllImport("kernel32.dll", EntryPoint = "WaitForSingleObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint WaitForSingleObject(void* handle, uint milliseconds);

	[DllImport("kernel32.dll", EntryPoint = "SetEvent", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int SetEvent(void* handle);

	[DllImport("kernel32.dll", EntryPoint = "CreateEventW", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* CreateEventW(_SECURITY_ATTRIBUTES* eventAttributes, int manualReset, int initialState, char* name);

	[DllImport("kernel32.dll", EntryPoint = "GetFileAttributesA", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint GetFileAttributesA(sbyte* fileName);

	/// <summary>
	/// Each ApiObserver callback below has an empty body, so connection, contact, group, call,
	/// presence, message and property notifications that reach these methods have no effect.
	/// </summary>
	internal unsafe static void ApiObserverOnDisconnected(CommunicatorApi.ApiObserver* observer, CommunicatorApi.DisconnectReason reason)
	{
	}

	internal unsafe static void ApiObserverOnConnected(CommunicatorApi.ApiObserver* observer)
	{
	}

	internal unsafe static void ApiObserverOnLanguageChanged(CommunicatorApi.ApiObserver* observer, CommunicatorApi.String* lang)
	{
	}

	internal unsafe static void ApiObserverOnCapabilitiesChanged(CommunicatorApi.ApiObserver* observer, int caps)
	{
	}

	internal unsafe static void ApiObserverOnContactUpdated(CommunicatorApi.ApiObserver* observer, int contactId, std.PropertyMap* props, int communicationCapabilities)
	{
	}

	internal unsafe static void ApiObserverOnGroupUpdated(CommunicatorApi.ApiObserver* observer, int groupId, CommunicatorApi.String* name, std.GroupMemberList* groupMembers)
	{
	}

	internal unsafe static void ApiObserverOnContactRemoved(CommunicatorApi.ApiObserver* observer, int contactId)
	{
	}

	internal unsafe static void ApiObserverOnGroupRemoved(CommunicatorApi.ApiObserver* observer, int groupId)
	{
	}

	internal unsafe static void ApiObserverOnPresenceChanged(CommunicatorApi.ApiObserver* observer, CommunicatorApi.Presence* presence)
	{
	}

	internal unsafe static void ApiObserverOnCallAdded(CommunicatorApi.ApiObserver* observer, CommunicatorApi.Call* call)
	{
	}

	internal unsafe static void ApiObserverOnCallStateChanged(CommunicatorApi.ApiObserver* observer, CommunicatorApi.Call* call, CommunicatorApi.Call.State state)
	{
	}

	internal unsafe static void ApiObserverOnMuteChanged(CommunicatorApi.ApiObserver* observer, [MarshalAs(UnmanagedType.U1)] bool muted)
	{
	}

	internal unsafe static void ApiObserverOnVoicemailChanged(CommunicatorApi.ApiObserver* observer, CommunicatorApi.VoicemailData* vmData)
	{
	}

	internal unsafe static void ApiObserverOnNotification(CommunicatorApi.ApiObserver* observer)
	{
	}

	internal unsafe static void ApiObserverOnMessageReceived(CommunicatorApi.ApiObserver* observer, CommunicatorApi.CommunicationType type, CommunicatorApi.String* senderAddress, std.AddressList* receiverAddresses, CommunicatorApi.String* message)
	{
	}

	internal unsafe static void ApiObserverOnMeetingInfo(CommunicatorApi.ApiObserver* observer, CommunicatorApi.String* guestUrl, CommunicatorApi.String* audioInfo, CommunicatorApi.String* roomJid)
	{
	}

	internal unsafe static void ApiObserverOnPropertiesChanged(CommunicatorApi.ApiObserver* observer, std.PropertyMap* props)
	{
	}

	/// <summary>
	/// Stores the zero handle that MutexRelease and MutexDestroy treat as empty, and returns the
	/// same pointer so the call can be chained. No kernel mutex is created here.
	/// </summary>
	internal unsafe static Mutex* MutexConstruct(Mutex* mutex)
	{
		*(long*)mutex = 0L;
		return mutex;
	}

	internal unsafe static void MutexRelease(Mutex* mutex)
	{
		// The first 8 bytes of the Mutex hold the native handle; zero marks "no handle". The
		// handle stays stored, so the mutex can be taken again and MutexDestroy closes it.
		ulong handle = (ulong)(*(long*)mutex);
		if (handle != 0UL)
		{
			ReleaseMutex((void*)handle);
		}
	}

	internal unsafe static void MutexDestroy(Mutex* mutex)
	{
		// Releases before closing so that a mutex still held by this thread is let go. The slot is
		// then zeroed, so a second destroy or a later release reads zero and does nothing.
		ulong handle = (ulong)(*(long*)mutex);
		if (handle != 0UL)
		{
			ReleaseMutex((void*)handle);
			CloseHandle((void*)(*(long*)mutex));
			*(long*)mutex = 0L;
		}
	}

	/// <summary>
	/// The MELMEFENObserver callbacks below are likewise empty.
	/// </summary>
	internal unsafe static void MELMEFENObserverOnLanguageChanged(CommunicatorApi.MELMEFENObserver* observer, CommunicatorApi.String* lang)
	{
	}

	internal unsafe static void MELMEFENObserverOnCallStateChanged(CommunicatorApi.MELMEFENObserver* observer, CommunicatorApi.Call* call, CommunicatorApi.Call.State state)
	{
	}

	internal unsafe static void MELMEFENObserverOnPresenceChanged(CommunicatorApi.MELMEFENObserver* observer, CommunicatorApi.PresenceState state, CommunicatorApi.String* freeText)
	{
	}

	internal unsafe static Event* EventConstruct(Event* evt, [MarshalAs(UnmanagedType.U1)] bool manualReset, [MarshalAs(UnmanagedType.U1)] bool initialState)
	{
		*(long*)evt = (long)CreateEventW(null, manualReset ? 1 : 0, initialState ? 1 : 0, null);
		return evt;
	}

	internal unsafe static void EventDestroy(Event* evt)
	{
		// Unlike MutexDestroy, this neither checks nor clears the slot, so it should be called
		// once per constructed event.
		CloseHandle((void*)(*(long*)evt));
	}

	internal unsafe static void EventSet(Event* evt)
	{
		SetEvent((void*)(*(long*)evt));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EventWait(Event* evt, uint timeout)
	{
		// WaitForSingleObject returns 0 (WAIT_OBJECT_0) only when the event was signalled, so a
		// timeout (258) or a failure gives false. A timeout of 0 just polls.
		return WaitForSingleObject((void*)(*(long*)evt), timeout) == 0U;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool UCOIsLogging()
	{
		// Any level above zero counts as logging. For example, a level with value 0 gives false,
		// and a level of 1 or higher gives true.
		return (int)ucoLogLevel > 0;
	}

	internal static void SetUCOLogLevel(ucologlevel_tag ll)
	{
		ucoLogLevel = ll;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool DirectoryExists(sbyte* szPath)
	{
		int result;
		// GetFileAttributesA takes an ANSI, null-terminated path and returns uint.MaxValue
		// (INVALID_FILE_ATTRIBUTES) when the path is missing or unreadable. That value has every
		// bit set, so it is tested first to keep the directory bit from looking set.
		uint attributes = GetFileAttributesA(szPath);
		// 16 is FILE_ATTRIBUTE_DIRECTORY. For example, attributes 0x30 (directory plus archive)
		// give true, while 0x20 (a plain archived file) gives false.
		if (attributes != uint.MaxValue && (attributes & 16U) != 0U)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}
}
