/*
 * Defines numeric ids used in the framed data. S1000FrameType is the result of
 * S1000MessageCollection.GetFrameType for a received chunk. SerializedDataType holds the data type
 * id that comes first in every payload array. Its members are grouped in value ranges bounded by
 * First and Last markers. S1000MessageCollection turns an id into a member name, takes the
 * category from the name's ending and loads a class of the same name by reflection, so member
 * names and values are part of both the data format and the class lookup.
 */
namespace LORVEVIK.Embedded.Common.S1000
{
    /// <summary>
    /// Undefined covers chunks shorter than 4 bytes other than the 3-byte disconnect chunk.
    /// </summary>
    public enum S1000FrameType
    {
        Undefined = 0,
        InitialFrame = 1,
        IntermediateFrame = 2,
        FinalFrame = 3,
        DisconnectFrame = 4,
    }

    /// <summary>
    /// The underlying ushort matches the 16-bit id read from payloads. A new member must end in
    /// Configuration, Status, Event, Command or CommandResponse, must not start with First or Last,
    /// must use a value no other such member has, and needs a class of exactly that name in the
    /// matching namespace.
    /// </summary>
    public enum SerializedDataType : ushort
    {
        /// <summary>
        /// Unknown has no category ending, so Add and GetMessages reject id 0. The configuration
        /// ids skip 22, which likewise finds no name.
        /// </summary>
        Unknown = 0,

        // FirstConfiguration = 1; - First Configuration message.
        FirstConfiguration = 1,

        /// <summary>Configures controller resources.</summary>
        ControllerConfiguration = 1,

        /// <summary>Configures input resources.</summary>
        InputConfiguration = 2,

        /// <summary>Configures output resources.</summary>
        OutputConfiguration = 3,

        /// <summary>Configures a device resources.</summary>
        DeviceConfiguration = 4,

        /// <summary>Configures a door resources.</summary>
        DoorConfiguration = 5,

        /// <summary>Configures reader resources.</summary>
        ReaderConfiguration = 6,

        /// <summary>Configures macro resources.</summary>
        MacroConfiguration = 7,

        /// <summary>Configures user resources.</summary>
        UserConfiguration = 8,
   
        /// <summary>Configures area resources.</summary>
        AreaConfiguration = 9,
   
        /// <summary>Configures user group resources.</summary>
        UserGroupConfiguration = 10,
   
        /// <summary>Configures access profile resources.</summary>
        AccessProfileConfiguration = 11,
   
        /// <summary>Configures time schedule resources.</summary>
        TimeScheduleConfiguration = 12,
   
        /// <summary>Configures calendar resources.</summary>
        CalendarConfiguration = 13,

        /// <summary>Configures ARC resources.</summary>
        ArcConfiguration = 14,

        /// <summary>Configures controler ARC resources.</summary>
        ControllerArcConfiguration = 15,

        /// <summary>Configures controller serial port resources.</summary>
        ControllerSerialPortConfiguration = 16,

        /// <summary>Configure controller GPRS port resources.</summary>
        ControllerGprsPortConfiguration = 17,

        /// <summary>Configure controller ethernet port resources.</summary>
        ControllerEthernetPortConfiguration = 18,

        /// <summary>Configure controller timer resources.</summary>
        ControllerTimerConfiguration = 19,

        /// <summary>Configure controller WiFi port resources.</summary>
        ControllerWiFiPortConfiguration = 20,

        /// <summary>Configures user role resources.</summary>
        UserRoleConfiguration = 21,

        /// <summary>Configures ethernet port settings on unit with two boards.</summary>
        ControllerEthernetPort2Configuration = 23,

        // LastConfiguration = 23; - Last configuration message.
        LastConfiguration = 23,

        // LastStatus = 2000; - Last Status message. 
        // FirstStatus = 1001; - First Status message. 
        FirstStatus = 1001,

        /// <summary>
        /// Shares 1001 with FirstStatus. Because the lookup skips marker names, id 1001 resolves to
        /// this member and to the class Status.ControllerDomainStatus.
        /// </summary>
        ControllerDomainStatus = 1001,

        /// <summary>InputConfiguration status indicator.</summary>
        InputStatus = 1002,

        /// <summary>AnalogInputConfiguration status indicator.</summary>
        AnalogInputStatus = 1003,

        /// <summary>PulseCountInputConfiguration status indicator.</summary>
        PulseCountInputStatus = 1004,

        /// <summary>
        /// Status ids run from 1001 to 1022 without gaps; LastStatus at 2000 leaves the rest of the
        /// range unused.
        /// </summary>
        OutputStatus = 1005,

        TamperStatus = 1006,

        TemperatureStatus = 1007,

        /// <summary>AreaConfiguration status indicator.</summary>
        AreaStatus = 1008,

        /// <summary>ControllerConfiguration status indicator.</summary>
        ControllerPowerStatus = 1009,

        ReaderStatus = 1010,

        DoorStatus = 1011,

        DeviceStatus = 1012,

        /// <summary>ARC status indicator.</summary>
        ArcStatus = 1013,

        /// <summary>Serial or ethernet port status indicator.</summary>
        ControllerPortStatus = 1014,

        /// <summary>Base board firmware status indicator.</summary>
        ControllerFirmwareStatus = 1015,

        /// <summary>Ethernet port status indicator.</summary>
        EthernetPortStatus = 1016,

        /// <summary>Gprs port status indicator.</summary>
        GprsPortStatus = 1017,

        /// <summary>BLE port status indicator.</summary>
        BleStatus = 1018,

        WiegandInputStatus = 1019,

        MacroTimerStatus = 1020,

        /// <summary>Ethernet #2 port status indicator.</summary>
        EthernetPort2Status = 1021,

        /// <summary>Elevator status indicator.</summary>
        ElevatorStatus = 1022,

        // FirstEvent = 2001; - First Event
        LastStatus = 2000,
        /// <summary>
        /// A range marker that shares 2001 with PollEvent and is skipped by the name lookup;
        /// LastEvent at 4000 closes the event range.
        /// </summary>
        FirstEvent = 2001,

        /// <summary>
        /// Every event name ends in Event, which selects the Events namespace; id 2001 resolves to
        /// Events.PollEvent.
        /// </summary>
        PollEvent = 2001,

        /// <summary>Serial port risk management input changed event.</summary>
        InputChangedEvent = 2002,

        AnalogInputChangedEvent = 2003,

        PulseCountInputChangedEvent = 2004,

        OutputChangedEvent = 2005,

        TamperActiveEvent = 2006,
        TemperatureChangedEvent = 2007,
        ControllerRestartedEvent = 2008,
        ConfigurationDefaultedEvent = 2009,
        InputIsolateEvent = 2010,
        AccessGrantedEvent = 2011,
        AccessDeniedEvent = 2012,
        AccessGrantedDuressEvent = 2013,
        AccessGrantedAntipassbackEvent = 2014,
        AccessNotTakenEvent = 2015,
        AccessDeniedCardNotProgrammedEvent = 2016,
        AccessDeniedCardBlockedEvent = 2017,
        AccessDeniedCardExpiredEvent = 2018,
        AccessDeniedReaderLockedEvent = 2019,
        AccessDeniedAntipassbackEvent = 2020,
        ArmEvent = 2021,
        EstablishSubscriptionEvent = 2022,
        RequestLastEventVersionEvent = 2023,
        InputInhibitEvent = 2024,
        CommunicationPathFailedEvent = 2025,
        AccessDeniedInvalidUserLoginEvent = 2026,
        DeviceLockoutEvent = 2027,
        ConfigurationChangeEvent = 2028,
        ConfigurationInvalidEvent = 2029,
        ConfigurationUploadEvent = 2030,
        /// <summary>Serial port operator access event.</summary>
        OperatorAccessEvent = 2031,
        DeviceOnlineEvent = 2032,
        SystemLimitsEvent = 2033,
        ArmPendingEvent = 2034,
        EventVersionRollOverNotificationEvent = 2035,
        UserPinChangedEvent = 2036,
        KeypadLockedEvent = 2037,
        EthernetPortChangedEvent = 2038,
        DeviceInhibitEvent = 2039,
        DeviceIsolateEvent = 2040,
        TemperatureFailedEvent = 2041,
        ArcConnectionOnlineEvent = 2042,
        DevicePowerFailEvent = 2043,
        DeviceBatteryFailEvent = 2044,
        DeviceBatteryChargerFailEvent = 2045,
        DeviceSubstitutionEvent = 2046,
        KeypadTooManyInvalidLogonAttemptsEvent = 2047,
        SignalFailEvent = 2048,
        PstnLineOnlineEvent = 2049,
        CustomUserModeAccessEvent = 2050,
        ExtendCustomUserModeEvent = 2051,
        BulkDataRequestEvent = 2052,
        BulkDataRequestProccessingEvent = 2053,
        BulkDataRequestSuccessEvent = 2054,
        BulkDataRequestFailedEvent = 2055,
        SystemShutdownEvent = 2056,
        DeviceBatteryLevelEvent = 2057,
        DeviceBatteryFullyChargedEvent = 2058,
        AccessDeniedEgressEvent = 2059,
        AccessGrantedEgressEvent = 2060,
        DoorContactTroubleEvent = 2061,
        DoorStrikeTroubleEvent = 2062,
        DoorAjarEvent = 2063,
        DoorForcedEvent = 2064,
        DoorOpenEvent = 2065,
        LateToCloseEvent = 2066,
        ArmFailEvent = 2067,
        TimeChangeEvent = 2068,
        ConfigurationDeleteEvent = 2069,
        AnalogInputAlarmEvent = 2070,
        DoorStateChangedEvent = 2071,
        OutputIsolateEvent = 2072,
        OutputInhibitEvent = 2073,
        ControllerRunningFromBackupCommsEvent = 2074,
        AccessDeniedCardAccessRightsSuspendedEvent = 2075,
        TestModeEvent = 2076,
        TestInputChangedEvent = 2077,
        BatteryTestResultEvent = 2078,
        TimeSynchronizationRequestEvent = 2079,
        UserDatabase90PercentsFullEvent = 2080,
        /// <summary>
        /// No member uses 2081, so a payload with that id finds no name and fails the category
        /// lookup.
        /// </summary>
        AccessTakenEvent = 2082,
        AreaDuressEvent = 2083,
        MacroTimerChangedEvent = 2084,
        AreaUserCountChangedEvent = 2085,
        SDCardAccessFailedEvent = 2086,
        AreaEntryDelayTimerRunningEvent = 2087,
        AreaModeChangeEvent = 2088,
        AreaConfirmedAlarmEvent = 2089,
        AreaConfirmationTimerExpiredEvent = 2090,
        AreaInhibitEvent = 2091,
        AreaIsolateEvent = 2092,
        PuttyLogTraceEvent = 2093,
        InputSelfTestFailedEvent = 2094,
        DoorIsolateEvent = 2095,
        MicrophoneSpeakerChangedEvent = 2096,
        PublicFloorAccessRestoreEvent = 2097,
        AudioModeChangedEvent = 2098,
        FloorSelectEvent = 2099,
        PublicFloorsAccessRestoreEvent = 2100,
        SignalLevelChangedEvent = 2101,
        FaultActiveEvent = 2102,
        SonalertStartStopEvent = 2103,
        GPSLocationChangedEvent = 2104,
        UsersDatabaseChangedEvent = 2105,
        /// <summary>
        /// Only the ending counts: this name contains Status but ends in Event, so it resolves to
        /// the Events category.
        /// </summary>
        SelfTestStatusEvent = 2106,

        // LastEvent = 4000; - Last Event. 
        // FirstCommand = 4001; - First Command. 
        LastEvent = 4000,
        /// <summary>
        /// A marker sharing 4001 with SetTimeCommand. The command ids run to 4030, resume at 4047,
        /// and are bounded by LastCommand at 6000.
        /// </summary>
        FirstCommand = 4001,

        SetTimeCommand = 4001,

        ActivateOutputCommand = 4002,

        StatusRequestCommand = 4003,

        ArmAreaCommand = 4004,

        DisarmAreaCommand = 4005,

        LoginCommand = 4006,

        RestartControllerCommand = 4007,

        RequestConfigurationCommand = 4008,

        SubscriptionAcknowledgeCommand = 4009,

        SetEventVersionCommand = 4010,

        IsolateInputCommand = 4011,

        InhibitInputCommand = 4012,

        AreaEngineeringModeCommand = 4013,

        ApplyConfigurationCommand = 4014,

        DeleteConfigurationCommand = 4015,

        SetEventVersionRangeCommand = 4016,

        DeviceInhibitCommand = 4017,

        DeviceIsolateCommand = 4018,

        RestoreCommand = 4019,

        /// <summary> Cancel pending arm to arm area.</summary>
        CancelPendingArmCommand = 4020,

        BulkDownloadReadyCommand = 4021,

        BulkDataCommand = 4022,

        PartialArmAreaCommand = 4023,

        ArmAreaAndRestoreAllInputsAndOutputsInAreaCommand = 4024,

        DisarmAreaAndRestoreAllInputsAndOutputsInAreaCommand = 4025,

        PartialArmAreaAndRestoreAllInputsAndOutputsInAreaCommand = 4026,

        RestoreAreaCommand = 4027,

        AccessCommand = 4028,

        LockDoorCommand = 4029,

        UnlockDoorCommand = 4030,

        /// <summary>
        /// Values 4031 to 4046 are unused, so those ids fail the name lookup.
        /// </summary>
        ReaderSetCredentialCommand = 4047,

        StreamPuttyLogCommand = 4048,

        /// <summary>
        /// LastCommand and LastCommandResponse only mark range ends and share their values with no
        /// other member; the lookup skips both.
        /// </summary>
        LastCommand = 6000,
        FirstCommandResponse = 6001,

        /// <summary>
        /// Resolves to CommandResponses.GeneralCommandResponse, because the CommandResponse ending
        /// is tested on its own after the Command test fails.
        /// </summary>
        GeneralCommandResponse = 6001,
        AckCommandResponse = 6002,

        LastCommandResponse = 7000,
    }
}
