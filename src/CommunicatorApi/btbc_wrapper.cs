/*
 * Wraps a native communicator observer in a managed class so .NET code can receive its events and
 * send it requests. A subclass of BTBCApiObserverWrapper takes the events, and BTBCApi keeps the
 * native observer pointer and forwards every request through Module1. Calls go in this order:
 * construct, then Init to connect, then requests, then Dispose to release the observer. The
 * observer pointer is static, so all BTBCApi instances share it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace CommunicatorApi
{
	public enum CommunicationType
	{
		IM,
		SMS,
		VIDEOCALL,
		VOIP,
		COMMUNICATION_MYROOM,
		XSICALL,
		COMMUNICATION_WEBCOLLAB_ID
	}

	public enum PresenceState
	{
	}


	/// <summary>
	/// Every callback is an empty virtual, so a subclass overrides only the events it cares about
	/// and the others are ignored. Init hands an instance of it to Module1.BTBCObserverConnect.
	/// </summary>
	public class BTBCApiObserverWrapper
	{
		public virtual void connectionStateChange(int connState)
		{
		}
		public virtual void disconnectReason(int disConnReason)
		{
		}
		public virtual void signedOut()
		{
		}
		public virtual void sessionCapabilities(int caps)
		{
		}
		public virtual void contactProperties(int contactId, Dictionary<string, string> props, int communicationCapabilities)
		{
		}
		public virtual void contactPresence(int contactID, int presenceState)
		{
		}
		public virtual void contactRemoved(int contactId)
		{
		}
		public virtual void applicationSettings(Dictionary<string, string> props)
		{
		}
	}
	public unsafe partial class BTBCApi : IDisposable
	{

		/// <summary>
		/// Because this is static, constructing any instance resets it to null through
		/// initInternal, and disposing any instance releases it for all of them.
		/// </summary>
		static BTBCObserver* m_pBTBCObserver;
		private BTBCApiObserverWrapper m_BtbcApiObserverHandler;
		private bool m_dispatchRequired;


		public BTBCApi(BTBCApiObserverWrapper btbcApiObserverHandler)
		{
			// Setting this true before initInternal makes that call skip logging setup.
			m_dispatchRequired = true;
			initInternal();
			m_BtbcApiObserverHandler = btbcApiObserverHandler;
		}

		public BTBCApi()
		{
			// This constructor starts logging but leaves the handler null, so a later Init passes
			// null to BTBCObserverConnect.
			m_dispatchRequired = false;
			initInternal();
		}

		void initInternal()
		{
			if (!m_dispatchRequired)
				Module1.initLogging();
			m_pBTBCObserver = null;
		}

		/// <summary>
		/// Connects the observer for the handler this BTBCApi was constructed with; from then on
		/// the communicator's events reach that handler.
		/// </summary>
		public void Init()
		{
			m_pBTBCObserver = Module1.BTBCObserverConnect(m_BtbcApiObserverHandler);
		}

		void ReleaseObserver()
		{
			if (m_pBTBCObserver != null)
			{
				Module1.BTBCObserverRelease(m_pBTBCObserver);
				// Clearing the pointer after release makes a second Dispose skip the native
				// release.
				m_pBTBCObserver = null;
			}
		}

		/// <summary>
		/// Marshals the result as a single byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isConnectedWithMessenger()
		{
			// Before Init or after Dispose this returns false without a native call.
			if (BTBCApi.m_pBTBCObserver != null)
			{
				return Module1.BTBCObserverIsConnected(BTBCApi.m_pBTBCObserver);
			}
			return false;
		}


		public void RequestContacts()
		{
			Module1.BTBCObserverRequestContacts(BTBCApi.m_pBTBCObserver);
		}

		public void RequestGroups()
		{
			Module1.BTBCObserverRequestGroups(BTBCApi.m_pBTBCObserver);
		}

		public void ShowClientWindow()
		{
			Module1.BTBCObserverShowClientWindow(BTBCApi.m_pBTBCObserver);
		}

		/// <summary>
		/// freeText is a raw pointer owned by the caller and is passed through unconverted, unlike
		/// the contact strings in StartCommunication.
		/// </summary>
		public void setPresence(PresenceState state, SByte* freeText)
		{
			Module1.BTBCObserverSetPresence(BTBCApi.m_pBTBCObserver, state, freeText);
		}
		/// <summary>
		/// Each Comm method differs only in the CommunicationType it passes to StartCommunication.
		/// </summary>
		public void CommIM(string pContacts)
		{
			StartCommunication(CommunicationType.IM, pContacts);
		}
		public void CommSMS(string pContacts)
		{
			StartCommunication(CommunicationType.SMS, pContacts);
		}
		public void CommVideoCall(string pContacts)
		{
			StartCommunication(CommunicationType.VIDEOCALL, pContacts);
		}
		public void CommVoIPCall(string pContacts)
		{
			StartCommunication(CommunicationType.VOIP, pContacts);
		}

		public void CommMyRoom(string pContacts)
		{
			StartCommunication(CommunicationType.COMMUNICATION_MYROOM, pContacts);
		}

		public void CommXsiCall(string pContacts)
		{
			StartCommunication(CommunicationType.XSICALL, pContacts);
		}

		public void CommWebCollab_ID(string pContacts)
		{
			StartCommunication(CommunicationType.COMMUNICATION_WEBCOLLAB_ID, pContacts);
		}

		void StartCommunication(CommunicationType type, string pContacts)
		{

			IntPtr pAnsiContacts;

			// Converts the contacts to an ANSI copy in unmanaged memory, freed once the call
			// returns. A null string gives a null pointer.
			pAnsiContacts = Marshal.StringToHGlobalAnsi(pContacts);
			Module1.BTBCObserverStartCommunication(BTBCApi.m_pBTBCObserver, type, (sbyte*)pAnsiContacts.ToPointer());
			Marshal.FreeHGlobal(pAnsiContacts);
		}


		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only an explicit Dispose call runs ReleaseObserver. A call with false does nothing.
			if (disposing)
			{
				this.ReleaseObserver();
				return;
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
