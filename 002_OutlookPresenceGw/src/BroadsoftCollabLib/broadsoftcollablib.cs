namespace BroadsoftCollabLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Modalities are bit flags; for example audio plus video is 2 | 4 = 6. None is 0.
    /// </summary>
    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.AutomationModalities")]
    public enum AutomationModalities
    {
        uiaConversationModeInstantMessage = 1,
        uiaConversationModeAudio = 2,
        uiaConversationModeVideo = 4,
        uiaConversationModeFileTransfer = 8,
        uiaConversationModeApplicationSharing = 16,
        uiaConversationModeNone = 0
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.AutomationModalitySettings")]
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

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ClientState")]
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

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ClientType")]
    public enum ClientType
    {
        ucClientTypeUC = 1,
        ucClientTypeDelegator = 2,
        ucClientTypeResponseGroup = 3,
        ucClientTypeAnonymous = 4
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactAvailability")]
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

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactCalendarState")]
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
    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactCapabilities")]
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
        ucContactCanRenderAppShare = 256
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactEndpointType")]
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

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactInformationType")]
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
        ucContactInformationTypeMax = 57
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactSetting")]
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

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactSubscriptionRefreshRate")]
    public enum ContactSubscriptionRefreshRate
    {
        ucSubscriptionFreshnessNone = 0,
        ucSubscriptionFreshnessLow = 1,
        ucSubscriptionFreshnessHigh = 2
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ContactType")]
    public enum ContactType
    {
        ucContactPresentityUnknown = 0,
        ucContactPresentityPerson = 1,
        ucContactPresentityHuntgroup = 2,
        ucContactPresentityAutoAttendant = 3,
        ucContactPresentityAutomatedBot = 4
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.ConversationSummarizerStates")]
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

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.DefaultNoteType")]
    public enum DefaultNoteType
    {
        ucNoteTypeUnknown = 0,
        ucNoteTypePersonal = 1,
        ucNoteTypeOutOfOffice = 2
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.GroupAction")]
    public enum GroupAction
    {
        ucGroupAddContact = 1,
        ucGroupRemoveContact = 2,
        ucGroupDeleteGroup = 3,
        ucGroupRenameGroup = 4
    }

    [TypeIdentifier("01D90E6B-150B-4458-8F5E-603DB3F2B342", "BroadsoftCollabLib.GroupType")]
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
    [ComImport, TypeIdentifier, Guid("F7EE956B-A713-48D3-AFEF-0A28F37740B3")]
    public interface IAsynchronousOperation
    {
        [DispId(0x60020000)]
        object AsyncState { [DispId(0x60020000)] [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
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

        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CancelOperation();
    }
}
