/*
 * Declares the enumerations, delegates and interfaces of a collaboration-client object model,
 * which the gateway's classes implement and hand to the email client over COM. A LyncClient leads
 * to a ContactManager, a ConversationManager and a Self. Contacts answer with single values or
 * with dictionaries keyed by ContactInformationType. Long-running calls take a caller-supplied
 * callback and state object and return an AsynchronousOperation. Most event-raising types follow
 * one pattern: a delegate per event, an _Event interface declaring those events, and a final
 * interface joining the member interface with the _Event interface. Only IAsynchronousOperation
 * carries a COM Guid and DispIds; the rest are plain .NET interfaces.
 */
namespace BroadsoftCollabLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Modalities are bit flags; for example audio plus video is 2 | 4 = 6. None is 0.
    /// </summary>
    public enum AutomationModalities
    {
        /// <summary>
        /// Flags for the _conversationModes argument of IAutomation.StartConversation and
        /// StartConversationEx; a value of 1 | 8 = 9 carries both the instant message and file
        /// transfer bits.
        /// </summary>
        uiaConversationModeInstantMessage = 1,
        uiaConversationModeAudio = 2,
        uiaConversationModeVideo = 4,
        uiaConversationModeFileTransfer = 8,
        uiaConversationModeApplicationSharing = 16,
        uiaConversationModeNone = 0
    }

    /// <summary>
    /// Element type of the _contextTypes array that StartConversation and StartConversationEx take
    /// next to an object[] _contextDatas. Ids run 1 through 20 with no zero member, so
    /// default(AutomationModalitySettings) names no setting.
    /// </summary>
    public enum AutomationModalitySettings
    {
        uiaConversationContextSubject = 1,
        uiaConversationContextPreviousConversation = 2,
        uiaConversationContextOutlookEntryId = 3,
        uiaConversationContextFilePathToTransfer = 4,
        uiaConversationContextFileIsShared = 5,
        uiaConversationContextFirstInstantMessage = 6,
        uiaConversationContextSendFirstInstantMessageImmediately = 7,
        uiaConversationContextFileHistoryLink = 8,
        uiaConversationContextStartConferenceByCallingMeAt = 9,
        uiaConversationContextSharedProcess = 10,
        uiaConversationContextSharedWindow = 11,
        uiaConversationContextSharedDesktop = 12,
        uiaConversationContextSharedMonitor = 13,
        uiaConversationContextDataObjectForFileTransfer = 14,
        uiaConversationContextApplicationId = 15,
        uiaConversationContextApplicationData = 16,
        uiaConversationContextHyperLink = 17,
        uiaConversationContextParentWindow = 18,
        uiaConversationContextMeetNow = 19,
        uiaConversationContextRemoteEndpointUri = 20,
        /// <summary>
        /// Max marks one past the last setting id and is not itself a setting.
        /// </summary>
        uiaConversationContextMax = 21
    }

    /// <summary>
    /// Returned by LyncClient.State and carried as OldState and NewState in
    /// IClientStateChangedEventData. The numbers are ids, not a sequence to compare by size:
    /// Initializing is 6, above SignedIn at 3.
    /// </summary>
    public enum ClientState
    {
        ucClientStateUninitialized = 0,
        ucClientStateSignedOut = 1,
        ucClientStateSigningIn = 2,
        ucClientStateSignedIn = 3,
        ucClientStateSigningOut = 4,
        ucClientStateShuttingDown = 5,
        ucClientStateInitializing = 6
    }

    /// <summary>
    /// Starts at 1, so the default value 0 that an unset field holds matches no named client type.
    /// </summary>
    public enum ClientType
    {
        ucClientTypeUC = 1,
        ucClientTypeDelegator = 2,
        ucClientTypeResponseGroup = 3,
        ucClientTypeAnonymous = 4
    }

    /// <summary>
    /// Gaps between values are uneven: 1500 from Free 3500 to FreeIdle 5000, but 3000 from
    /// TemporarilyAway 12500 to Away 15500. The next state cannot be reached by adding a fixed
    /// amount. IPresenceCapability.Availability is typed int, not this enum.
    /// </summary>
    public enum ContactAvailability
    {
        /// <summary>
        /// Values rise with unavailability, so a larger number means less available; None at 0 sits
        /// below Free.
        /// </summary>
        ucAvailabilityNone = 0,
        ucAvailabilityFree = 3500,
        ucAvailabilityFreeIdle = 5000,
        ucAvailabilityBusy = 6500,
        ucAvailabilityBusyIdle = 7500,
        ucAvailabilityDoNotDisturb = 9500,
        ucAvailabilityTemporarilyAway = 12500,
        ucAvailabilityAway = 15500,
        ucAvailabilityOffline = 18500
    }

    /// <summary>
    /// Available is 0, so a field left at its default reads as Available rather than Unknown, which
    /// is 6.
    /// </summary>
    public enum ContactCalendarState
    {
        ucCalendarStateAvailable = 0,
        ucCalendarStateTentative = 1,
        ucCalendarStateOutsideWorkPeriod = 2,
        ucCalendarStateBusy = 3,
        ucCalendarStateOutOfOffice = 4,
        ucCalendarStateNotAvailable = 5,
        ucCalendarStateUnknown = 6,
        ucCalendarStateWorkingElsewhere = 7
    }

    /// <summary>
    /// Each capability is its own bit; capture and render of audio together are 8 | 16 = 24.
    /// </summary>
    public enum ContactCapabilities
    {
        ucContactCanShowPresence = 1,
        ucContactCanCaptureInstantMessage = 2,
        ucContactCanRenderInstantMessage = 4,
        ucContactCanCaptureAudio = 8,
        ucContactCanRenderAudio = 16,
        ucContactCanCaptureVideo = 32,
        ucContactCanRenderVideo = 64,
        ucContactCanCaptureAppShare = 128,
        ucContactCanRenderAppShare = 256,
        /// <summary>
        /// These three sit above the capture and render bits, at 2^9, 2^10 and 2^11, so any mix
        /// stays distinct; ShowPresence plus video caps is 1 | 1024 = 1025.
        /// </summary>
        ucCapsInstantMessage = 512,
        ucCapsVideo = 1024,
        ucCapsPcToPcAudio = 2048
    }

    /// <summary>
    /// WorkPhone is 0 and therefore the default. The type appears on IContactEndpoint.Type and
    /// selects the phone in ISelf's CreatePhone, GetPhone, SetPhone, RemovePhone and CanSetPhone.
    /// </summary>
    public enum ContactEndpointType
    {
        ucContactEndpointTypeWorkPhone = 0,
        ucContactEndpointTypeMobilePhone = 1,
        ucContactEndpointTypeHomePhone = 2,
        ucContactEndpointTypeOtherPhone = 3,
        ucContactEndpointTypeLync = 4,
        ucContactEndpointTypeVoiceMail = 5,
        /// <summary>
        /// Max marks one past the last endpoint type.
        /// </summary>
        ucContactEndpointTypeMax = 6
    }

    /// <summary>
    /// Ids 0 through 43 form one contiguous block. These values key IContactInformationDictionary
    /// and select what GetContactInformation, BatchGetContactInformation and
    /// ContactSubscription.Subscribe work on.
    /// </summary>
    public enum ContactInformationType
    {
        ucPresenceAvailability = 0,
        ucPresenceActivityId = 1,
        ucPresenceLocationName = 2,
        ucPresenceTimeZone = 3,
        ucPresenceTimeZoneBias = 4,
        ucPresenceMeetingSubject = 5,
        ucPresenceMeetingLocation = 6,
        ucPresenceActivity = 7,
        ucPresenceCustomActivity = 8,
        ucPresenceIdleStartTime = 9,
        ucPresenceDisplayName = 10,
        ucPresenceLegacyInstantMessageAddresses = 11,
        ucPresencePrimaryEmailAddress = 12,
        ucPresenceEmailAddresses = 13,
        ucPresenceTitle = 14,
        ucPresenceCompany = 15,
        ucPresenceDepartment = 16,
        ucPresenceOffice = 17,
        ucPresenceHomePageUrl = 18,
        ucPresencePhoto = 19,
        ucPresenceDefaultNote = 20,
        ucPresenceDefaultNoteType = 21,
        ucPresencePersonalNote = 22,
        ucPresenceOutOfficeNote = 23,
        ucPresenceSourceNetwork = 24,
        ucPresenceIconUrl = 25,
        ucPresenceIconStream = 26,
        ucPresenceContactEndpoints = 27,
        ucPresenceCurrentLegacyCalendarState = 28,
        ucPresenceNextLegacyCalendarState = 29,
        ucPresenceNextCalendarStateStartTime = 30,
        ucPresenceWorkingHours = 31,
        ucPresenceCapabilityString = 32,
        ucPresenceCapabilities = 33,
        ucPresenceContactType = 34,
        ucPresenceDescription = 35,
        ucPresenceWorkAddress = 36,
        ucPresenceFirstName = 37,
        ucPresenceLastName = 38,
        ucPresenceVoiceMemo = 39,
        ucPresenceWorkPhoneNumber = 40,
        ucPresenceHomePhoneNumber = 41,
        ucPresenceCellPhoneNumber = 42,
        ucPresenceOtherPhoneNumber = 43,
        /// <summary>
        /// Max_W14 closes an earlier range of ids; later types continue from 45, and
        /// ucContactInformationTypeMax closes the full set.
        /// </summary>
        ucContactInformationTypeMax_W14 = 44,
        ucPresenceCapabilityDetails = 45,
        ucPresenceDefaultNotePublishedTime = 46,
        ucPresenceCurrentCalendarState = 47,
        ucPresenceNextCalendarState = 48,
        ucPresenceAttributionString = 49,
        ucPresenceInstantMessageAddresses = 50,
        ucPresenceIsOutOfOffice = 51,
        ucPresencePersonId = 52,
        ucPresenceDisableAggregation = 53,
        ucPresencePhotoFromPresence = 54,
        ucPresencePhotoFromActiveDirectory = 55,
        ucPresenceHiResolutionPhoto = 56,
        /// <summary>
        /// There are 56 types below this marker: 0 to 43 gives 44 and 45 to 56 gives 12. Id 44 is
        /// only the earlier range's marker, so a loop from 0 up to this value must skip 44.
        /// </summary>
        ucContactInformationTypeMax = 57
    }

    /// <summary>
    /// Keys of IContactSettingDictionary, reached through Contact.Settings. ExchangeServiceEntryId
    /// at 2 is the only small value; the other four are all above 268 million.
    /// </summary>
    public enum ContactSetting
    {
        /// <summary>
        /// These are not a sequence; each value is a separate id, so new ones must not be taken as
        /// the next number.
        /// </summary>
        ucContactTagged = 268435456,
        ucContactAccessLevel = 805306369,
        ucContactExchangeServiceEntryId = 2,
        ucContactSource = 805306371,
        ucContactDefaultContactEndpoint = 1073741828
    }

    /// <summary>
    /// Passed to ContactSubscription.Subscribe and the type of its settable
    /// LastSubscribedRefreshRate property; None at 0 is the default.
    /// </summary>
    public enum ContactSubscriptionRefreshRate
    {
        ucSubscriptionFreshnessNone = 0,
        ucSubscriptionFreshnessLow = 1,
        ucSubscriptionFreshnessHigh = 2
    }

    /// <summary>
    /// Plain ids rather than bits; Unknown at 0 is the default.
    /// </summary>
    public enum ContactType
    {
        ucContactPresentityUnknown = 0,
        ucContactPresentityPerson = 1,
        ucContactPresentityHuntgroup = 2,
        ucContactPresentityAutoAttendant = 3,
        ucContactPresentityAutomatedBot = 4
    }

    /// <summary>
    /// IConversationManager.SummarizerStates reports this as one bit set. Single states each take
    /// one bit, from 1 up to 2097152, which is 2^21. Test them with &amp; rather than ==, so a
    /// value holding several bits still matches.
    /// </summary>
    public enum ConversationSummarizerStates
    {
        ucConversationSummarizerNoSummarizedState = 0,
        ucConversationSummarizerLocalOutgoing = 1,
        ucConversationSummarizerLocalRinging = 2,
        ucConversationSummarizerRemoteRinging = 4,
        ucConversationSummarizerLocalJoining = 8,
        ucConversationSummarizerLocalTransferring = 16,
        ucConversationSummarizerRemoteTransferring = 32,
        ucConversationSummarizerInConversationSip = 64,
        ucConversationSummarizerInConversationTel = 128,
        ucConversationSummarizerInConferenceCall = 256,
        /// <summary>
        /// A state of 64 | 512 = 576 ANDed with LocalP2POnHold 1536 gives 512, which is nonzero, so
        /// the test for peer-to-peer hold succeeds.
        /// </summary>
        ucConversationSummarizerLocalP2PSipOnHold = 512,
        ucConversationSummarizerLocalP2PTelOnHold = 1024,
        ucConversationSummarizerLocalConfOnHold = 2048,
        ucConversationSummarizerAllRemoteOnHold = 4096,
        ucConversationSummarizerRemoteJoining = 8192,
        ucConversationSummarizerRemoteForwarding = 16384,
        ucConversationSummarizerEarlyMediaSip = 32768,
        ucConversationSummarizerEarlyMediaTel = 65536,
        ucConversationSummarizerPairedCall = 131072,
        ucConversationSummarizerConnectingToCaller = 262144,
        ucConversationSummarizerInConversationUSB = 524288,
        ucConversationSummarizerRemoteP2POnHoldWithoutMusic = 1048576,
        ucConversationSummarizerLocalScreenSharing = 2097152,
        /// <summary>
        /// Combined masks: LocalP2POnHold is 512 + 1024 = 1536; LocalOnHold adds conference hold,
        /// 1536 + 2048 = 3584.
        /// </summary>
        ucConversationSummarizerLocalP2POnHold = 1536,
        ucConversationSummarizerLocalOnHold = 3584,
        /// <summary>
        /// InConversation is 64 + 128 + 256 + 32768 + 65536 = 98752, joining SIP, telephone,
        /// conference and both early-media states.
        /// </summary>
        ucConversationSummarizerInConversation = 98752,
        /// <summary>
        /// -1 sets every bit, so it matches any state.
        /// </summary>
        ucConversationSummarizerAllStates = -1
    }

    /// <summary>
    /// Unknown at 0 is the default; Personal and OutOfOffice are plain ids 1 and 2.
    /// </summary>
    public enum DefaultNoteType
    {
        ucNoteTypeUnknown = 0,
        ucNoteTypePersonal = 1,
        ucNoteTypeOutOfOffice = 2
    }

    /// <summary>
    /// Starts at 1, so 0 names no action.
    /// </summary>
    public enum GroupAction
    {
        ucGroupAddContact = 1,
        ucGroupRemoveContact = 2,
        ucGroupDeleteGroup = 3,
        ucGroupRenameGroup = 4
    }

    /// <summary>
    /// Argument of IGroupCollection.GetGroupsByType, which answers with another GroupCollection
    /// rather than a single group.
    /// </summary>
    public enum GroupType
    {
        ucCustomGroup = 1,
        ucRecentContacts = 2,
        ucDistributionGroup = 3,
        ucFrequentContacts = 4,
        ucFavoriteContacts = 5,
        ucDelegateGroup = 6,
        ucResponseServiceGroup = 7
    }

    /// <summary>
    /// Late-bound interface; DispIds and member order must stay as declared, since callers bind by
    /// them.
    /// </summary>
    [ComImport, Guid("F7EE956B-A713-48D3-AFEF-0A28F37740B3")]
    public interface IAsynchronousOperation
    {
        /// <summary>
        /// These members have no managed body. InternalCall with the Runtime code type makes the
        /// runtime route each call through COM. UnmanagedType.Struct marshals AsyncState as a
        /// VARIANT.
        /// </summary>
        [DispId(0x60020000)]
        object AsyncState { [DispId(0x60020000)] [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// Status and diagnostic codes come back as raw ints; nothing in this library maps them to
        /// named values.
        /// </summary>
        [DispId(0x60020001)]
        int StatusCode { [DispId(0x60020001)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020002)]
        bool IsCompleted { [DispId(0x60020002)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020003)]
        bool IsSucceeded { [DispId(0x60020003)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020004)]
        bool IsCancelable { [DispId(0x60020004)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020005)]
        int DiagnosticCode { [DispId(0x60020005)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Declared without PreserveSig, so a failing HRESULT from the COM side reaches the managed
        /// caller as an exception rather than a return value.
        /// </summary>
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CancelOperation();
    }

    /// <summary>
    /// Chooses which interface IUCOfficeIntegration.GetInterface returns; the result is typed
    /// object, so the caller has to cast it.
    /// </summary>
    public enum OIInterface
    {
        oiInterfaceILyncClient = 1,
        oiInterfaceIAutomation = 2
    }

    /// <summary>
    /// An enum with no members can still hold any int, so the type puts no limit on what
    /// GetSupportedFeatures returns; its default is 0.
    /// </summary>
    public enum OIFeature
    {
    }

    /// <summary>
    /// Uses bits 1, 4 and 8, leaving 2 unused; instant messaging plus video is 1 | 8 = 9.
    /// LyncClient.Capabilities reads and writes this type, and
    /// PreferredCapabilitiesChangedEventData reports it.
    /// </summary>
    public enum LyncClientCapabilityTypes
    {
        ucLyncClientCapabilityInstantMessaging = 1,
        ucLyncClientCapabilityRealTimeMediaAudio = 4,
        ucLyncClientCapabilityRealTimeMediaVideo = 8
    }

    /// <summary>
    /// Argument of CanStart on both IContactEndpoint and IContact.
    /// </summary>
    public enum ModalityTypes
    {
        ucModalityInstantMessage = 1,
        ucModalityAudioVideo = 2
    }

    /// <summary>
    /// These are ids, not flags. Video at 3 equals Audio | InstantMessaging bitwise, so OR-ing two
    /// types yields a value that reads as a third type.
    /// </summary>
    public enum PresenceCapabilityType
    {
        ucPresenceCapabilityAudio = 1,
        ucPresenceCapabilityInstantMessaging = 2,
        ucPresenceCapabilityVideo = 3
    }

    /// <summary>
    /// Empty like OIFeature. Search takes a value of it, and so do GetSearchProviderID and
    /// GetSearchProviderStatus.
    /// </summary>
    public enum SearchProviders
    {
    }

    /// <summary>
    /// Holds one member; GetSearchFields returns this type and Search takes it back as
    /// _searchFields.
    /// </summary>
    public enum SearchFields
    {
        ucSearchAlias = 1
    }

    public enum SearchOptions
    {
    }

    /// <summary>
    /// Only one status is named, but any other int still converts to this type, so a returned
    /// status may match no member.
    /// </summary>
    public enum SearchProviderStatusType
    {
        ucProviderStatusCredentialsNotEntered = 1
    }

    /// <summary>
    /// Empty; within this library it appears only as the argument of ISelf.GetSettingInternal.
    /// </summary>
    public enum SettingItemTypeInternal
    {
    }

    /// <summary>
    /// Empty; element type of the array handed to ISelf.PublishContactInformation next to an
    /// object[] of values.
    /// </summary>
    public enum PublishableContactInformationType
    {
    }

    /// <summary>
    /// Empty; passed as the _features argument of LyncClient.Initialize.
    /// </summary>
    public enum SupportedFeatures
    {
    }

    /// <summary>
    /// Empty; ISelf.Permissions returns an array of it. The self object keeps permissions as
    /// dictionary keys of this type, so two entries with the same number collapse into one.
    /// </summary>
    public enum AccessPermission
    {
    }

    /// <summary>
    /// Types that the gateway only passes through as a parameter or a result; it never calls them.
    /// </summary>
    public interface ConferenceScheduler { }
    public interface SignInConfiguration { }
    public interface DeviceManager { }
    public interface DelegatorClient { }
    public interface Utilities { }
    public interface ApplicationRegistration { }
    public interface CredentialRequestedEventData { }
    public interface DelegatorClientCollectionEventData { }
    public interface LyncClientNotificationReceivedEventData { }
    public interface SignInDelayedEventData { }
    public interface Conversation { }
    public interface ConversationWindow { }
    public interface ConversationCollection { }
    public interface PreviousConversationsManagerDictionary { }
    public interface VoiceMailsManager { }
    public interface DistributionGroup { }
    public interface CustomAvailabilityState { }

    /// <summary>
    /// Every asynchronous member in this file returns this interface, so callers read completion
    /// and status through the DispId members it inherits from IAsynchronousOperation.
    /// </summary>
    public interface AsynchronousOperation : IAsynchronousOperation { }

    /// <summary>
    /// Each method takes a _version string first; GetAuthenticationInfo returns a string and
    /// GetSupportedFeatures an OIFeature value.
    /// </summary>
    public interface IUCOfficeIntegration
    {
        string GetAuthenticationInfo(string _version);
        object GetInterface(string _version, OIInterface _interface);
        OIFeature GetSupportedFeatures(string _version);
    }

    /// <summary>
    /// Takes no arguments, unlike every other event delegate here, which passes a source object and
    /// event data.
    /// </summary>
    public delegate void _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler();

    /// <summary>
    /// Source interface that Outlook's sink implements; the gateway raises it through the event below.
    /// </summary>
    public interface _IUCOfficeIntegrationEvents
    {
        void OnShuttingDown();
    }

    public interface _IUCOfficeIntegrationEvents_Event
    {
        event _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler OnShuttingDown;
    }

    /// <summary>
    /// Joins the three methods above with the OnShuttingDown event, so one object both answers
    /// calls and raises shutdown.
    /// </summary>
    public interface UCOfficeIntegration : IUCOfficeIntegration, _IUCOfficeIntegrationEvents_Event { }

    /// <summary>
    /// Each Ex method adds _callback and _state and returns an AsynchronousOperation instead of a
    /// ConversationWindow. JoinConferenceEx takes the parent window handle as a long, which is wide
    /// enough for a 64-bit handle.
    /// </summary>
    public interface IAutomation
    {
        ConversationWindow GetConversationWindow(Conversation _conversation);
        ConversationWindow JoinConference(string _conferenceUrl);
        AsynchronousOperation JoinConferenceEx(string _conferenceUrl, long _parentHWND, object _callback, object _state);
        void LaunchAddContactWizard(string _contactEmail);
        ConversationWindow StartConversation(AutomationModalities _conversationModes, string[] _participantUris, AutomationModalitySettings[] _contextTypes, object[] _contextDatas);
        AsynchronousOperation StartConversationEx(AutomationModalities _conversationModes, string[] _participantUris, AutomationModalitySettings[] _contextTypes, object[] _contextDatas, object _callback, object _state);
    }

    /// <summary>
    /// A handler gets both states, so it can react to one transition, such as SigningIn to
    /// SignedIn, without storing the previous state itself.
    /// </summary>
    public interface IClientStateChangedEventData
    {
        ClientState NewState { get; }
        ClientState OldState { get; }
        int StatusCode { get; }
    }

    public interface ClientStateChangedEventData : IClientStateChangedEventData { }

    public interface IPreferredCapabilitiesChangedEventData
    {
        LyncClientCapabilityTypes PreferredCapabilities { get; }
    }

    public interface PreferredCapabilitiesChangedEventData : IPreferredCapabilitiesChangedEventData { }

    public interface Client { }

    public delegate void _ILyncClientEvents_OnCapabilitiesChangedEventHandler(LyncClient _eventSource, PreferredCapabilitiesChangedEventData _eventData);
    public delegate void _ILyncClientEvents_OnCredentialRequestedEventHandler(LyncClient _eventSource, CredentialRequestedEventData _eventData);
    public delegate void _ILyncClientEvents_OnDelegatorClientAddedEventHandler(LyncClient _eventSource, DelegatorClientCollectionEventData _eventData);
    public delegate void _ILyncClientEvents_OnDelegatorClientRemovedEventHandler(LyncClient _eventSource, DelegatorClientCollectionEventData _eventData);
    public delegate void _ILyncClientEvents_OnNotificationReceivedEventHandler(LyncClient _eventSource, LyncClientNotificationReceivedEventData _eventData);
    public delegate void _ILyncClientEvents_OnSignInDelayedEventHandler(LyncClient _eventSource, SignInDelayedEventData _eventData);
    /// <summary>
    /// Unlike the six delegates above, which receive a LyncClient, this one receives the narrower
    /// Client as its source. A handler that needs LyncClient members must cast it.
    /// </summary>
    public delegate void _ILyncClientEvents_OnStateChangedEventHandler(Client _eventSource, ClientStateChangedEventData _eventData);

    /// <summary>
    /// Source interface that Outlook's sink implements; the gateway raises it through the events below.
    /// </summary>
    public interface _ILyncClientEvents
    {
        void OnCapabilitiesChanged(LyncClient _eventSource, PreferredCapabilitiesChangedEventData _eventData);
        void OnCredentialRequested(LyncClient _eventSource, CredentialRequestedEventData _eventData);
        void OnDelegatorClientAdded(LyncClient _eventSource, DelegatorClientCollectionEventData _eventData);
        void OnDelegatorClientRemoved(LyncClient _eventSource, DelegatorClientCollectionEventData _eventData);
        void OnNotificationReceived(LyncClient _eventSource, LyncClientNotificationReceivedEventData _eventData);
        void OnSignInDelayed(LyncClient _eventSource, SignInDelayedEventData _eventData);
        void OnStateChanged(Client _eventSource, ClientStateChangedEventData _eventData);
    }

    public interface _ILyncClientEvents_Event
    {
        event _ILyncClientEvents_OnCapabilitiesChangedEventHandler OnCapabilitiesChanged;
        event _ILyncClientEvents_OnCredentialRequestedEventHandler OnCredentialRequested;
        event _ILyncClientEvents_OnDelegatorClientAddedEventHandler OnDelegatorClientAdded;
        event _ILyncClientEvents_OnDelegatorClientRemovedEventHandler OnDelegatorClientRemoved;
        event _ILyncClientEvents_OnNotificationReceivedEventHandler OnNotificationReceived;
        event _ILyncClientEvents_OnSignInDelayedEventHandler OnSignInDelayed;
        event _ILyncClientEvents_OnStateChangedEventHandler OnStateChanged;
    }

    /// <summary>
    /// Carries the seven events through _ILyncClientEvents_Event and declares its own members
    /// directly, with Client as an empty base.
    /// </summary>
    public interface LyncClient : Client, _ILyncClientEvents_Event
    {
        ContactManager ContactManager { get; }
        ConversationManager ConversationManager { get; }
        Self Self { get; }
        string Uri { get; }
        ClientType Type { get; }
        ClientState State { get; }
        ConferenceScheduler ConferenceScheduler { get; }
        SignInConfiguration SignInConfiguration { get; }
        /// <summary>
        /// The only settable property on this interface; every other property is read-only.
        /// </summary>
        LyncClientCapabilityTypes Capabilities { get; set; }
        DeviceManager DeviceManager { get; }
        DelegatorClient[] DelegatorClients { get; }
        Utilities Utilities { get; }
        bool InSuppressedMode { get; }
        /// <summary>
        /// Credentials arrive as plain strings, and the outcome is reported through the returned
        /// operation and the _IMClientCallback object.
        /// </summary>
        AsynchronousOperation SignIn(string _userUri, string _domainAndUser, string _password, object _IMClientCallback, object _state);
        AsynchronousOperation SignOut(object _IMClientCallback, object _state);
        ApplicationRegistration CreateApplicationRegistration(string _appGuid, string _appName);
        /// <summary>
        /// Takes server address, transport, user agent and SIP domain as separate strings plus a
        /// SupportedFeatures value. Like SignIn, SignOut and Shutdown, it returns an
        /// AsynchronousOperation.
        /// </summary>
        AsynchronousOperation Initialize(string _appName, string _serverAddress, string _serverTransport, string _userAgent, string _sipUserDomain, SupportedFeatures _features, object _IMClientCallback, object _state);
        AsynchronousOperation Shutdown(object _IMClientCallback, object _state);
    }

    /// <summary>
    /// Exposes a display name, a ContactEndpointType and a URI; CanStart takes a ModalityTypes
    /// value and returns a bool.
    /// </summary>
    public interface IContactEndpoint
    {
        string DisplayName { get; }
        ContactEndpointType Type { get; }
        string Uri { get; }
        bool CanStart(ModalityTypes _modalityTypes);
    }

    public interface ContactEndpoint : IContactEndpoint { }

    /// <summary>
    /// Both members are settable, so the endpoint and the published flag can change after a phone
    /// is created.
    /// </summary>
    public interface IPhone
    {
        ContactEndpoint Endpoint { get; set; }
        bool Published { get; set; }
    }

    public interface Phone : IPhone { }

    /// <summary>
    /// Availability is an int rather than ContactAvailability, and every member here has a setter.
    /// </summary>
    public interface IPresenceCapability
    {
        int Availability { get; set; }
        bool CanCapture { get; set; }
        bool CanRender { get; set; }
        PresenceCapabilityType Type { get; set; }
    }

    public interface PresenceCapability : IPresenceCapability { }

    /// <summary>
    /// Entries can be read by key through the indexer or TryGetValue. They can also be read by
    /// position with GetKeyAt and GetValueAt, for indexes 0 through Count - 1. Keys and Values
    /// return whole arrays.
    /// </summary>
    public interface IContactInformationDictionary
    {
        object this[ContactInformationType _key] { get; set; }
        int Count { get; }
        ContactInformationType[] Keys { get; }
        object[] Values { get; }
        bool ContainsKey(ContactInformationType _key);
        ContactInformationType GetKeyAt(int _index);
        object GetValueAt(int _index);
        bool TryGetValue(ContactInformationType _key, out object _value);
    }

    public interface ContactInformationDictionary : IContactInformationDictionary { }

    /// <summary>
    /// Same shape as IContactInformationDictionary, keyed by ContactSetting instead.
    /// </summary>
    public interface IContactSettingDictionary
    {
        object this[ContactSetting _key] { get; set; }
        int Count { get; }
        ContactSetting[] Keys { get; }
        object[] Values { get; }
        bool ContainsKey(ContactSetting _key);
        ContactSetting GetKeyAt(int _index);
        object GetValueAt(int _index);
        bool TryGetValue(ContactSetting _key, out object _value);
    }

    public interface ContactSettingDictionary : IContactSettingDictionary { }

    /// <summary>
    /// Lists the information types that changed, so a handler can fetch just those again through
    /// GetContactInformation or BatchGetContactInformation.
    /// </summary>
    public interface IContactInformationChangedEventData
    {
        ContactInformationType[] ChangedContactInformation { get; set; }
    }

    public interface ContactInformationChangedEventData : IContactInformationChangedEventData { }

    /// <summary>
    /// GetContactInformation returns one value as object for the caller to cast.
    /// BatchGetContactInformation takes several types and returns them in one dictionary.
    /// </summary>
    public interface IContact
    {
        string Uri { get; }
        ContactManager ContactManager { get; }
        ContactSettingDictionary Settings { get; }
        object GetContactInformation(ContactInformationType _contactInformationType);
        ContactInformationDictionary BatchGetContactInformation(ContactInformationType[] _contactInformationTypes);
        bool CanStart(ModalityTypes _modalityTypes);
    }

    /// <summary>
    /// Passes the contact that changed together with the event data listing which types changed.
    /// </summary>
    public delegate void _IContactEvents_OnContactInformationChangedEventHandler(Contact _eventSource, ContactInformationChangedEventData _eventData);

    public interface _IContactEvents_Event
    {
        event _IContactEvents_OnContactInformationChangedEventHandler OnContactInformationChanged;
    }

    public interface Contact : IContact, _IContactEvents_Event { }

    /// <summary>
    /// Has no I-prefixed split and no events. Contacts are added singly, by URI or as an array.
    /// Subscribe takes a refresh rate and information types, matched by the two LastSubscribed
    /// properties.
    /// </summary>
    public interface ContactSubscription
    {
        Contact[] Contacts { get; }
        ContactInformationType[] LastSubscribedContactInformation { get; }
        ContactSubscriptionRefreshRate LastSubscribedRefreshRate { get; set; }
        void AddContact(Contact _contact);
        void AddContactByUri(string _contactUri);
        void AddContacts(Contact[] _contacts);
        void RemoveContact(Contact _contact);
        void Subscribe(ContactSubscriptionRefreshRate _subscriptionFreshness, ContactInformationType[] _contactInformationTypes);
        void Unsubscribe();
    }

    /// <summary>
    /// Exposes only a member count; no way to read the members is declared.
    /// </summary>
    public interface Group
    {
        int Count { get; }
    }

    /// <summary>
    /// The indexer works by position, with IndexOf as its reverse; TryGetGroup looks a group up by
    /// name and returns a bool with the group in its out parameter.
    /// </summary>
    public interface IGroupCollection
    {
        int Count { get; }
        Group this[int _index] { get; set; }
        GroupCollection GetGroupsByType(GroupType _groupType);
        int IndexOf(Group _group);
        bool TryGetGroup(string _groupName, out Group _value);
    }

    public interface GroupCollection : IGroupCollection { }

    /// <summary>
    /// Outlook's callback for the contact manager's asynchronous calls.
    /// </summary>
    public interface _IContactsAndGroupsCallback
    {
        /// <summary>
        /// Receives the manager, the contact found and the operation, so a callback can match the
        /// result to the call that started it.
        /// </summary>
        void OnLookup(ContactManager _source, Contact _contact, AsynchronousOperation _asyncOperation);
    }

    /// <summary>
    /// The asynchronous members all take an untyped callback object and a state object and return
    /// an AsynchronousOperation. Search takes _maxResults as a uint, so a negative limit cannot be
    /// passed.
    /// </summary>
    public interface IContactManager
    {
        GroupCollection Groups { get; }
        AsynchronousOperation AddCustomGroup(string _customGroupName, object _contactsAndGroupsCallback, object _state);
        AsynchronousOperation AddDistributionGroup(DistributionGroup _distributionGroup, object _contactsAndGroupsCallback, object _state);
        ContactSubscription CreateSubscription();
        Contact GetContactByTel(string _telUri);
        Contact GetContactByUri(string _contactUri);
        string GetExpertSearchQueryString(string _searchString);
        SearchFields GetSearchFields();
        string GetSearchProviderID(SearchProviders _provider);
        SearchProviderStatusType GetSearchProviderStatus(SearchProviders _provider);
        Contact GetSelfContact();
        AsynchronousOperation Lookup(string _lookupString, object _contactsAndGroupsCallback, object _state);
        AsynchronousOperation RemoveContactFromAllGroups(Contact _contact, object _contactsAndGroupsCallback, object _state);
        AsynchronousOperation RemoveGroup(Group _group, object _contactsAndGroupsCallback, object _state);
        void ResumeSubscriptions();
        AsynchronousOperation Search(string _searchString, SearchProviders _providers, SearchFields _searchFields, SearchOptions _searchOptions, uint _maxResults, object _contactsAndGroupsCallback, object _state);
        void SuspendSubscriptions();
    }

    /// <summary>
    /// Event data for all three manager events is a plain object, so handlers must know what to
    /// cast it to.
    /// </summary>
    public delegate void _IContactManagerEvents_OnGroupAddedEventHandler(ContactManager _eventSource, object _eventData);
    public delegate void _IContactManagerEvents_OnGroupRemovedEventHandler(ContactManager _eventSource, object _eventData);
    public delegate void _IContactManagerEvents_OnSearchProviderStateChangedEventHandler(ContactManager _eventSource, object _eventData);

    /// <summary>
    /// Source interface that Outlook's sink implements; the gateway raises it through the events below.
    /// </summary>
    public interface _IContactManagerEvents
    {
        void OnGroupAdded(ContactManager _eventSource, object _eventData);
        void OnGroupRemoved(ContactManager _eventSource, object _eventData);
        void OnSearchProviderStateChanged(ContactManager _eventSource, object _eventData);
    }

    public interface _IContactManagerEvents_Event
    {
        event _IContactManagerEvents_OnGroupAddedEventHandler OnGroupAdded;
        event _IContactManagerEvents_OnGroupRemovedEventHandler OnGroupRemoved;
        event _IContactManagerEvents_OnSearchProviderStateChangedEventHandler OnSearchProviderStateChanged;
    }

    public interface ContactManager : IContactManager, _IContactManagerEvents_Event { }

    /// <summary>
    /// Conversations, previous conversations and voice mail are reached through properties.
    /// AddConversation and JoinConference return a Conversation directly rather than an operation.
    /// </summary>
    public interface IConversationManager
    {
        ConversationCollection Conversations { get; }
        PreviousConversationsManagerDictionary PreviousConversationsManagers { get; }
        ConversationSummarizerStates SummarizerStates { get; }
        VoiceMailsManager VoiceMailsManager { get; }
        Conversation AddConversation();
        Conversation JoinConference(string _conferenceUrl);
    }

    public delegate void _IConversationManagerEvents_OnConversationAddedEventHandler(ConversationManager _eventSource, object _eventData);
    public delegate void _IConversationManagerEvents_OnConversationRemovedEventHandler(ConversationManager _eventSource, object _eventData);
    public delegate void _IConversationManagerEvents_OnSummarizerStatesChangedEventHandler(ConversationManager _eventSource, object _eventData);

    public interface _IConversationManagerEvents_Event
    {
        event _IConversationManagerEvents_OnConversationAddedEventHandler OnConversationAdded;
        event _IConversationManagerEvents_OnConversationRemovedEventHandler OnConversationRemoved;
        event _IConversationManagerEvents_OnSummarizerStatesChangedEventHandler OnSummarizerStatesChanged;
    }

    public interface ConversationManager : IConversationManager, _IConversationManagerEvents_Event { }

    /// <summary>
    /// Phone members pick the phone by ContactEndpointType. SetPhones takes an array of phones,
    /// while SetPhone and RemovePhone each take one type.
    /// </summary>
    public interface ISelf
    {
        Contact Contact { get; }
        bool IsInResiliencyMode { get; }
        AccessPermission[] Permissions { get; }
        Phone[] Phones { get; }
        bool PhotoDisplayed { get; }
        ContactEndpoint TestCallEndpoint { get; }
        bool CanSetPhone(ContactEndpointType _phoneType);
        /// <summary>
        /// Returns a Phone synchronously, unlike SetPhone, RemovePhone and SetPhones, which return
        /// an AsynchronousOperation.
        /// </summary>
        Phone CreatePhone(ContactEndpointType _phoneType, string _phoneUri, bool _toBePublished);
        Phone GetPhone(ContactEndpointType _phoneType);
        CustomAvailabilityState[] GetPublishableCustomAvailabilityStates(int _localeId);
        object GetSettingInternal(SettingItemTypeInternal _settingItem);
        /// <summary>
        /// Takes item types and values as two separate arrays, followed by a self callback and a
        /// state object.
        /// </summary>
        AsynchronousOperation PublishContactInformation(PublishableContactInformationType[] _publishablePresenceItemTypes, object[] _publishablePresenceItemValues, object _selfCallback, object _state);
        AsynchronousOperation RemovePhone(ContactEndpointType _phoneType, object _selfCallback, object _state);
        AsynchronousOperation SetPhone(ContactEndpointType _phoneType, string _phoneUri, bool _toBePublished, object _selfCallback, object _state);
        AsynchronousOperation SetPhones(Phone[] _phones, object _selfCallback, object _state);
    }

    /// <summary>
    /// Both self events pass a plain object as their data.
    /// </summary>
    public delegate void _ISelfEvents_OnPhonesChangedEventHandler(Self _eventSource, object _eventData);
    public delegate void _ISelfEvents_OnResiliencyModeChangedEventHandler(Self _eventSource, object _eventData);

    public interface _ISelfEvents_Event
    {
        event _ISelfEvents_OnPhonesChangedEventHandler OnPhonesChanged;
        event _ISelfEvents_OnResiliencyModeChangedEventHandler OnResiliencyModeChanged;
    }

    /// <summary>
    /// Joins ISelf with the phone and resiliency events; BTBCIMSelf implements this type.
    /// </summary>
    public interface Self : ISelf, _ISelfEvents_Event { }
}
