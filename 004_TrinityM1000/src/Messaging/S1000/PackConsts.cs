/*
 * Names the short string keys under which S1000 message fields are stored, gathered as public
 * const strings on a static class that is never instantiated. The inline headings group the keys
 * by message area: identity and firmware, controller settings, network and ARC paths, devices,
 * users, macros, doors, status, updates and logging. Keys are unique only within a group, not
 * across the class, and many constants share one string. The message a key appears in, not the key
 * alone, decides which field it names. Because they are const, the values are copied into each
 * calling assembly at compile time.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    /// <summary>
    /// Holds only const strings, so every key can serve as a switch case label or an attribute
    /// argument; add new keys the same way.
    /// </summary>
    public static class PackConsts
    {
        /// <summary>
        /// Same string as DownloadId in the update group.
        /// </summary>
        public const string LogicalId               = "ID";
        /// <summary>
        /// Same string as ExpansionCardParentId and PreviousLogicalId. C# rejects two case labels
        /// with equal values, so one switch over keys can hold only one of these three constants.
        /// </summary>
        public const string ParentDeviceId          = "PID";
        /// <summary>
        /// Same string as ExpansionCardOnParentId.
        /// </summary>
        public const string OnParentId              = "OID";
        /// <summary>
        /// The single letter A is also DeviceParentAreaId, MacroActions, InputArea and
        /// MaxLogicalAreas, so this key has a meaning only inside a known message.
        /// </summary>
        public const string AreaId                  = "A";
        /// <summary>
        /// Same string as UpdateName.
        /// </summary>
        public const string Name                    = "NM";
        public const string Enabled                 = "E";
        public const string Flags                   = "F";
        /// <summary>
        /// Same string as TimeScheduleEntry and PathTimestamp.
        /// </summary>
        public const string Timestamp               = "TS";
        /// <summary>
        /// Same string as CredentialBitLength and CardBitLength.
        /// </summary>
        public const string Location                = "L";
        public const string EventVersionId          = "EID";
        public const string HardwareRevisionId      = "HR";
        public const string CPUTypeId               = "CPU";
        /// <summary>
        /// Same string as ConfigurationLogicalId.
        /// </summary>
        public const string CommandId               = "CID";
        public const string CommandResponseResult   = "CR";
        /// <summary>
        /// Same string as ErrorExtendedVal.
        /// </summary>
        public const string CommandExtendedInfo     = "VAL";
        public const string ParentAreaId            = "PA";
        /// <summary>
        /// Same string as AccessScheduleId and KeypadAccessScheduleId; changing only one of the
        /// three makes keys that now match differ.
        /// </summary>
        public const string AreaScheduleId          = "AS";

        /// <summary>
        /// Same string as ExpansionCardType.
        /// </summary>
        public const string AreaEntryTimer          = "ET";
        public const string AreaExitTimer           = "XT";
        /// <summary>
        /// Same string as AccessEventSource and PuttyMsgSource.
        /// </summary>
        public const string AuditSource             = "SRC";
        public const string AuditNodeIdType         = "NTY";
        /// <summary>
        /// Same string as NextLogicalId in the macro group.
        /// </summary>
        public const string AuditNodeId             = "NID";

        /// <summary>
        /// Identical to AreaScheduleId, so comparing keys cannot tell the two constants apart.
        /// </summary>
        public const string AccessScheduleId        = "AS";

        /// <summary>
        /// Current-bank keys. OtherFirmwareMajor through OtherFirmwareCustomBankId add an O prefix
        /// to the matching key here, so FJ becomes OFJ, but OtherFirmwareBank uses SFB instead.
        /// </summary>
        public const string CurrentFirmwareBank     = "CFB";
        public const string FirmwareMajor           = "FJ";
        public const string FirmwareMinor           = "FI";
        public const string FirmwareBuild           = "FB";
        public const string FirmwareBuildDate       = "FD";
        public const string FirmwareCustomBankId    = "FS";
        public const string OtherFirmwareBank       = "SFB";
        public const string OtherFirmwareMajor      = "OFJ";
        public const string OtherFirmwareMinor      = "OFI";
        public const string OtherFirmwareBuild      = "OFB";
        public const string OtherFirmwareBuildDate  = "OFD";
        public const string OtherFirmwareCustomBankId = "OFS";
        public const string SerialNumber            = "SN";
        public const string Description             = "DSC";
        
        /// <summary>
        /// ST is the most reused key: it is also ControllerEthernetDHCPStatus, DoorStrikeTime,
        /// AreaState, InputState, AnalogInputState, OutputStatus and EthernetInterfaceStatus.
        /// </summary>
        public const string SubscriptionType        = "ST";

        public const string ArcPathLogicalId        = "AI";
        /// <summary>
        /// Same string as InputAreaPartial.
        /// </summary>
        public const string ArcPathType             = "AP";
        public const string ConfigurationVersion    = "CFID";
        /// <summary>
        /// Same string as ArcLogicalId and PathServiceLogicalId.
        /// </summary>
        public const string AccessControlVersion    = "ACID";
        public const string Fail                    = "FAIL";
        public const string Success                 = "SUCC";

        public const string NewAreaMode             = "NST";
        public const string AreaConfirmedAlarm      = "CA";
        public const string AreaFailedToArmReason   = "FTAR";

        /// <summary>
        /// Same string as StatusNodeType.
        /// </summary>
        public const string SensorType              = "STY";
        public const string Alarm                   = "ALM";
        public const string SubstitutionStatus      = "SUB";
        public const string MonitorWhileInactive     = "MWI";

        public const string LatchOn                 = "LON";
        public const string LatchTamper             = "LTA";
        public const string LatchFault              = "LFA";

        public const string PrimaryEntry            = "PE";
        public const string SecondaryEntry          = "SE";
        public const string OnExitPath              = "OEP";
        public const string ReportTroubleAsNormalAlarm = "RTAN";
        /// <summary>
        /// Same string as DoorFlagHighLowPriority.
        /// </summary>
        public const string HighLowPriorityEventType= "HPE";
        public const string DoNotReportToARC1       = "DNR1";
        public const string DoNotReportToARC2       = "DNR2";
        public const string DoNotReportToARC3       = "DNR3";
        public const string EgressEnabled           = "EE";

        /// <summary>
        /// The five resistance keys and their normally-open counterparts are numbered 1 to 5 in the
        /// same order, so Resistance3 is R3 and Resistance3NormallyOpen is NO3.
        /// </summary>
        public const string InputType               = "IT";
        public const string BiasResistance          = "RB";
        public const string Resistance1             = "R1";
        public const string Resistance2             = "R2";
        public const string Resistance3             = "R3";
        public const string Resistance4             = "R4";
        public const string Resistance5             = "R5";
        public const string Resistance1NormallyOpen = "NO1";
        public const string Resistance2NormallyOpen = "NO2";
        public const string Resistance3NormallyOpen = "NO3";
        public const string Resistance4NormallyOpen = "NO4";
        public const string Resistance5NormallyOpen = "NO5";
        public const string Tolerance               = "TL";
        public const string HitCount                = "HC";
        /// <summary>
        /// CT is also UserCredentialType, ConfigurationType and CredentialType.
        /// </summary>
        public const string InputCategory           = "CT";
        public const string InputAreaArmed          = "AA";
        /// <summary>
        /// Same string as DeviceLoopAddress.
        /// </summary>
        public const string InputAreaDisarmed       = "AD";
        public const string InputAreaPartial        = "AP";
        public const string InputAreaCustom1        = "AC1";
        public const string InputAreaCustom2        = "AC2";

        public const string ControllerMainSiteId    = "MSI";
        
        public const string ControllerUtcOffset     = "UTC";
        public const string ControllerDstStart      = "DSD";
        public const string ControllerDstEnd        = "DED";
        
        public const string ControllerEnableExternalTempReading = "EETF";
        public const string ControllerEnableAutoConfig = "EACF";
        public const string ControllerUpdateAlarmIndicationConfig = "EUAA";
        public const string ControllerEnableIdAndPinLoginConfig = "EIPL";

        public const string ControllerEnableEth     = "EETH";
        public const string ControllerEnableWiFi    = "EWFI";
        public const string ControllerEnableGprs    = "E4G";
        public const string ControllerEnablePstn    = "EDUP";
        public const string ControllerEnableBle     = "EBLE";
        public const string ControllerBlePin        = "BPIN";
        
        public const string ControllerBatteryType           = "BT";
        public const string ControllerBatteryLevel          = "BLV";
        public const string ControllerBatteryCharging       = "BCHG";
        public const string ControllerBatteryCapacity       = "BC";
        public const string ControllerBatteryVoltageChargeCycle = "VTC";
        public const string ControllerBatteryStanbyVoltage  = "SVOL";
        public const string ControllerBatteryNormalChargeCurrent= "CCUR";

        public const string ControllerPowerLossReportDelay  = "PDLY";

        /// <summary>
        /// Same string as BatteryStatus.
        /// </summary>
        public const string ControllerBatteryTempSensor     = "BTS";

        /// <summary>
        /// Same string as AllArcConnections.
        /// </summary>
        public const string ControllerSuspectCount          = "SAC";
        public const string ControllerAlarmConfirmation     = "ACT";

        public const string ControllerCustomAreaMode        = "CAN";
        public const string ControllerCustomAreaModeDuration = "CAD";

        public const string ControllerOperationMode         = "OPM";

        public const string ControllerLatitude              = "LAT";
        public const string ControllerLongitude             = "LONG";

        /// <summary>
        /// The eleven controller latch keys all start with LC, and no other constant in the class
        /// reuses any of these strings.
        /// </summary>
        public const string ControllerLatchTamper           = "LCT";
        public const string ControllerLatchOffline          = "LCO";
        public const string ControllerLatchAcFail           = "LCAF";
        public const string ControllerLatchBatteryFail      = "LCBF";
        public const string ControllerLatchBatteryChargerFail = "LCCF";
        public const string ControllerLatchArcConnectionFail = "LCAC";
        public const string ControllerLatchTempertureFail   = "LCTF";
        public const string ControllerLatchDeviceSubstitution = "LCDS";
        public const string ControllerLatchSignalFail       = "LCSF";
        public const string ControllerLatchTooManyInvalidLoginAttempts = "LCTL";
        public const string ControllerLatchFault            = "LCF";

        public const string ControllerTemperatureLowerBound = "TLB";
        public const string ControllerTemperatureUpperBound = "TUB";

        /// <summary>
        /// The second interface's keys append 2 to these, so IPA becomes IPA2, but DHCP becomes
        /// DHC2 and keeps four characters.
        /// </summary>
        public const string ControllerEthernetIPAddress         = "IPA";
        public const string ControllerEthernetIPMask            = "IPM";
        public const string ControllerEthernetGatewayIPAddress  = "IPG";
        public const string ControllerEthernetDNSServerIPAddress= "DNS";
        public const string ControllerEthernetUseDhcpServer     = "DHCP";
        /// <summary>
        /// Though placed among the Ethernet settings, this is ST again and matches SubscriptionType
        /// and the other ST keys.
        /// </summary>
        public const string ControllerEthernetDHCPStatus        = "ST";
        public const string ControllerEthernetMAC               = "MAC";
        public const string ControllerEthernetCable             = "CBL";

        public const string ControllerEthernet2IPAddress         = "IPA2";
        public const string ControllerEthernet2IPMask            = "IPM2";
        public const string ControllerEthernet2GatewayIPAddress  = "IPG2";
        public const string ControllerEthernet2DNSServerIPAddress= "DNS2";
        public const string ControllerEthernet2UseDhcpServer     = "DHC2";
        public const string ControllerEthernet2DisableMACReceiveBroadcast = "DMB2";

        /// <summary>
        /// Each backup key below adds a B prefix to its primary key here, so UN becomes BUN and ANT
        /// becomes BANT, except that APN becomes BPN.
        /// </summary>
        public const string ControllerGprsPdpAuthentication     = "ANT";// MAX CHARS:3
        public const string ControllerGprsApn                    = "APN";// MAX CHARS:99
        public const string ControllerGprsUserName               = "UN";// MAX CHARS:30
        public const string ControllerGprsPassword               = "PW";// MAX CHARS:30
        public const string ControllerGprsSimPin                 = "PP";// MAX CHARS:4
        
        public const string ControllerGprsBackupPdpAuthentication= "BANT";// MAX CHARS:3
        public const string ControllerGprsBackupApn             = "BPN";// MAX CHARS:99
        public const string ControllerGprsBackupUserName        = "BUN";// MAX CHARS:30
        public const string ControllerGprsBackupPassword        = "BPW";// MAX CHARS:30
        public const string ControllerGprsBackupSimPin          = "BPP";// MAX CHARS:4
        /// <summary>
        /// BSE has no primary counterpart in the group above.
        /// </summary>
        public const string ControllerGprsBackupSimEnabled      = "BSE";

        public const string ControllerSerialProtocolType        = "PT";
        public const string ControllerSerialBaudRate            = "BR";
        /// <summary>
        /// Same string as UpdateProgress.
        /// </summary>
        public const string ControllerSerialParity              = "PR";
        public const string ControllerSerialStopBits            = "SB";
        public const string AllSerialConfigurations             = "SP";
        /// <summary>
        /// Same string as UserType.
        /// </summary>
        public const string UartType                            = "UT";
        
        // ARC Config
        public const string Arc1SiteId                         = "A1I";
        public const string Arc2SiteId                         = "A2I";
        public const string Arc3SiteId                         = "A3I";
        public const string Arc1AuthKey                        = "A1K";
        public const string Arc2AuthKey                        = "A2K";
        public const string Arc3AuthKey                        = "A3K";

        // Controller WiFi
        public const string ControllerWiFiFunction               = "WFTY";
        public const string ControllerWiFiSSID                  = "SSID";// MAX CHARS:30
        public const string ControllerWiFiPassword              = "WFPW";// MAX CHARS:30
        public const string ControllerWiFiSecurity              = "WFSC";
        public const string ControllerWiFiRegion                = "WFRG";
        public const string ControllerWiFiHidden                = "WFHD";

        // ARC (1-3) Config
        public const string ArcTypeId                           = "ATI";
        public const string ArcTransportLayer                   = "ATL";
        public const string ArcProtocolType                     = "APT";
        public const string ArcPortNumber                       = "PN";
        /// <summary>
        /// Same string as DeviceIPAddress.
        /// </summary>
        public const string ArcAddress                          = "ADD";
        /// <summary>
        /// Same string as ApplicationType and AccessType.
        /// </summary>
        public const string ArcTable                            = "AT";

        // Area configuration
        public const string AreaReportEvents                    = "ARE";
        public const string AreaHighPriorityEvent               = "AHPE";
        public const string AreaAutoArm                         = "AAA";
        
        // Output configuration
        public const string OutputReportEvents                  = "ORE";
        public const string OutputHighPriorityEvent             = "OHPE";
        
        // Reader configuration
        public const string ReaderReportEvents                  = "RRE";
        public const string ReaderHighPriorityEvent             = "RHPE";

        // Feature board, expansion card, and device configuration
        public const string DeviceType                          = "TY";
        /// <summary>
        /// Same string as UserCardNumber and CardNumber.
        /// </summary>
        public const string ConnectedOn                         = "CN";
        public const string AuthenticationKey                   = "AK";
        /// <summary>
        /// Same string as ArcAddress.
        /// </summary>
        public const string DeviceIPAddress                     = "ADD";
        /// <summary>
        /// Same string as InputAreaDisarmed.
        /// </summary>
        public const string DeviceLoopAddress                   = "AD";
        /// <summary>
        /// Also the value of AreaEntryTimer.
        /// </summary>
        public const string ExpansionCardType                   = "ET";     // uint16_t type code
        /// <summary>
        /// Equal to OnParentId, as ExpansionCardParentId below equals ParentDeviceId.
        /// </summary>
        public const string ExpansionCardOnParentId             = "OID";
        public const string ExpansionCardParentId               = "PID";
        public const string DeviceKeypadCustomKeys              = "KT";
        /// <summary>
        /// The third constant holding AS, with AreaScheduleId and AccessScheduleId.
        /// </summary>
        public const string KeypadAccessScheduleId              = "AS";
        /// <summary>
        /// A again, also used for AreaId, MacroActions, InputArea and MaxLogicalAreas.
        /// </summary>
        public const string DeviceParentAreaId                  = "A";
        public const string KeypadLockoutTime                   = "LOT";
        public const string KeypadInvalidLoginAttempts          = "ILA";
        public const string CustomKeyPairKey                    = "KY";
        public const string CustomKeyPairTrigger                = "TM";

        // User and access control
        public const string UserCredentialType                  = "CT";
        /// <summary>
        /// Same string as Location and CardBitLength.
        /// </summary>
        public const string CredentialBitLength                 = "L";
        public const string UserPinNumber                       = "PIN";
        public const string UserCardNumber                      = "CN";
        /// <summary>
        /// Same string as AccessUserId.
        /// </summary>
        public const string UId                                 = "UID";
        public const string UserType                            = "UT";
        public const string UserSubType                         = "UST";
        public const string TypeID                              = "TID";
        /// <summary>
        /// Same string as BankNumber.
        /// </summary>
        public const string UserBlocked                         = "BK";
        public const string UserExpired                         = "EX";
        public const string UserHandicap                        = "HA";
        public const string UserExecutive                       = "EC";
        public const string UserBle                             = "BLU";
        /// <summary>
        /// Same string as MaxUserRoles.
        /// </summary>
        public const string UserRoles                           = "UR";
        public const string ValidFromDate                       = "VF";
        public const string ValidToDate                         = "VT";
        /// <summary>
        /// Same string as Duration.
        /// </summary>
        public const string CalendarDayType                     = "DT";
        public const string CalendarRecurrence                  = "DR";
        /// <summary>
        /// The calendar date parts use Y, M and D, which are also Year, Month and Day in the update
        /// group; M is also MaxMacroBlocks and D is also MaxLogicalDoors.
        /// </summary>
        public const string CalendarYear                        = "Y";
        public const string CalendarMonth                       = "M";
        public const string CalendarDay                         = "D";
        /// <summary>
        /// Same string as MaxLogicalReaders.
        /// </summary>
        public const string UserRoleEntry                       = "R";
        public const string TimeScheduleEntry                   = "TS";

        // Macro configuration
        public const string PreviousLogicalId                   = "PID";
        /// <summary>
        /// PreviousLogicalId above is PID, like ParentDeviceId, and this NID matches AuditNodeId.
        /// </summary>
        public const string NextLogicalId                       = "NID";
        public const string MacroConditions                     = "C";
        public const string MacroActions                        = "A";
        /// <summary>
        /// MacroConditionParameter, MacroActionParameter1 and MacroActionParameter2 all hold P, so
        /// comparing keys cannot distinguish any of the three.
        /// </summary>
        public const string MacroConditionParameter             = "P";
        /// <summary>
        /// Same string as MaxLogicalInputs.
        /// </summary>
        public const string MacroConditionNodeId                = "I";
        public const string MacroActionParameter1               = "P";
        public const string MacroActionParameter2               = "P";

        // Door configuration
        public const string DoorFlagHighLowPriority             = "HPE";
        public const string DoorFlagReportEvents                = "DRE";
        public const string DoorFlagEnableAntipassbak           = "DEA";
        public const string DoorFlagEnableSoftAntipassback      = "DSA";
        public const string DoorFlagDoNotSendForceAlarm         = "DNF";
        public const string DoorFlagDoNotSendAjarAlarm          = "DNA";
        public const string DoorContact                         = "DC";
        public const string DoorLockOperation                   = "DOP";
        public const string DoorEgress                          = "EI";
        /// <summary>
        /// ST once more, shared with SubscriptionType, AreaState, InputState and others.
        /// </summary>
        public const string DoorStrikeTime                      = "ST";
        public const string DoorShuntTime                       = "SHT";
        public const string DoorEmbarrassmentTime               = "EBT";
        public const string DoorStrikeOutput                    = "SO";
        public const string DoorInReader                        = "IR";
        public const string DoorOutReader                       = "OR";
        public const string DoorCardAndPinScheduleId            = "ASI";
        public const string DoorCardOrPinScheduleId             = "CPSI";
        public const string DoorLockedScheduleId                = "LSI";
        public const string DoorUnlockedScheduleId              = "USI";

        // Input
        public const string PreviousInputState                  = "PS";
        /// <summary>
        /// PreviousInputState above is PS, the same as AreaPendingStatus; this A is shared with
        /// AreaId and others.
        /// </summary>
        public const string InputArea                           = "A";
        /// <summary>
        /// Same string as UnmaskedStateResistance.
        /// </summary>
        public const string InputResistance                     = "OM";
        /// <summary>
        /// Same string as InputIsolated and InhibitIsolateState.
        /// </summary>
        public const string Isolated                            = "IS";
        /// <summary>
        /// Same string as InputInhibited.
        /// </summary>
        public const string Inhibited                           = "IH";

        // Controller
        public const string ConfigurationType                   = "CT";

        // Errors & configuration for new/changed
        public const string ConfigurationError                  = "ERR";
        /// <summary>
        /// ConfigurationError above is ERR, the same as UpdateError, and VAL here matches
        /// CommandExtendedInfo.
        /// </summary>
        public const string ErrorExtendedVal                    = "VAL";
        /// <summary>
        /// Same string as PathCommunicationRestored and Restored.
        /// </summary>
        public const string ControllerRestartReason             = "RS";
        /// <summary>
        /// Same string as MaxLogicalOutputs.
        /// </summary>
        public const string DeviceOnline                        = "O";
        public const string ConfigurationId                     = "FID";

        // MagicMap Inhibit/Isolate Flags:
        // These MagicMaps are a bitmap that represent
        // the 'flags' property of all inputs and
        // contain the cumulative result of an Input's ability
        // to drive alarms.
        public const string InputIsolated                       = "IS";
        /// <summary>
        /// InputIsolated above and this key repeat the IS and IH strings of Isolated and Inhibited
        /// in the Input group.
        /// </summary>
        public const string InputInhibited                      = "IH";

        // Area
        public const string AreaPendingStatus                   = "PS";
        /// <summary>
        /// ST again, while AreaPendingStatus above is PS, the same as PreviousInputState.
        /// </summary>
        public const string AreaState                           = "ST";
        public const string AreaScheduleState                   = "SST";
        public const string AreaMode                            = "MOD";
        public const string Exit                                = "EXIT";
        public const string Reason                              = "RSN";
        public const string KeypadLocked                        = "LOCK";
        public const string LatchStatus                         = "LTH";

        // Device Online/Offline latching status
        public const string OfflineLatchStatus                  = "OLTH";
        //Device tamper latching status
        public const string TamperLatchStatus                   = "TLTH";
        //Device fault latching status, used by fire panels
        public const string FaultLatchStatus                    = "FLTH";

        // Controller - Alarm latching status
        public const string AlarmLatchStatus                    = "ALTH";

        // Controller - Charger status & latching status
        public const string ChargerLatchStatus                  = "CLTH";
        public const string ChargerFailedStatus                 = "BCF";

        // Controller - AC Power latching status
        public const string ACPowerLatchStatus                  = "ALTH";
        /// <summary>
        /// ACPowerLatchStatus above holds ALTH, the same string as AlarmLatchStatus, so comparing
        /// keys cannot separate the two.
        /// </summary>
        public const string ACPowerFailedStatus                 = "ACF";
        public const string ACPowerSupplyStatus                 = "ACS";

        // Controller - Battery status & latching status
        public const string BatteryStatus                       = "BTS";
        /// <summary>
        /// BatteryStatus above is BTS, the same string as ControllerBatteryTempSensor.
        /// </summary>
        public const string BatteryFailedStatus                 = "BFS";
        public const string BatteryLatchStatus                  = "BLTH";
        public const string BatteryVoltage                      = "BVT";
        public const string BatteryCurrent                      = "BCT";

        // Controller - GPRS status
        public const string GprsPortStatus                      = "SGF";
        public const string GprsAccessTechnology                = "CSGT";
        public const string GprsSignalQualityMeasure            = "CSGQ";

        public const string EventRestored                       = "SET";
        // too many invalid login attempts latch is set & reported at the controller level
        public const string TooManyInvalidLogonAttemptsLatchStatus  = "LLTH";

        // Communication paths
        public const string ArcLogicalId                         = "ACID";
        /// <summary>
        /// ACID, like ArcLogicalId above it and AccessControlVersion.
        /// </summary>
        public const string PathServiceLogicalId                 = "ACID";
        public const string PathLogicalId                        = "APID";
        public const string PathCommunicationRestored            = "RS";
        public const string PathCommunicationIsTestConnection    = "TCN";

        // Events - Copies
        public const string PathTimestamp                        = "TS";
        /// <summary>
        /// PathTimestamp above is TS again. UI here and UP for UserPin are also MaxUserId and
        /// MaxUserPin in the capabilities group.
        /// </summary>
        public const string UserId                              = "UI";
        public const string UserPin                             = "UP";
        /// <summary>
        /// Same string as ArcTable and AccessType.
        /// </summary>
        public const string ApplicationType                     = "AT";
        public const string TimeChangeReason                    = "TCR";
        public const string CredentialType                      = "CT";
        public const string CardBitLength                       = "L";
        public const string CardNumber                          = "CN";
        public const string AccessUserId                        = "UID";
        /// <summary>
        /// Same string as ReportingEventVersionId.
        /// </summary>
        public const string ReaderLogicalId                     = "RID";
        public const string DoorLogicalId                       = "DID";
        public const string AreaLogicalId                       = "AID";
        public const string DeviceLogicalId                     = "VID";
        public const string AccessEventSource                   = "SRC";
        /// <summary>
        /// The third constant holding AT, with ArcTable and ApplicationType.
        /// </summary>
        public const string AccessType                          = "AT";

        // Controller - Capabilities
        public const string MaxLogicalInputs                    = "I";
        public const string MaxLogicalOutputs                   = "O";
        public const string MaxCardHolders                      = "CH";
        public const string MaxMacroBlocks                      = "M";
        public const string MaxTimeSchedules                    = "T";
        public const string MaxLogicalAreas                     = "A";
        public const string MaxLogicalReaders                   = "R";
        public const string MaxLogicalDoors                     = "D";
        public const string MaxLogicalKeypads                   = "K";
        public const string MaxLogicalDevices                   = "DV";
        public const string MaxUserId                           = "UI";
        public const string MaxUserPin                          = "UP";
        public const string MaxUserRoles                        = "UR";
        public const string MaxUserAccessProfiles               = "UA";
        public const string MaxCalendarEntries                  = "CE";
        /// <summary>
        /// Same string as AreaMask.
        /// </summary>
        public const string MaxArcs                             = "AR";
        public const string MaxEventQueueLength                 = "EV";

        // controller - inhibit & isolate flags
        public const string InhibitFlags                        = "IHF";
        public const string IsolateFlags                        = "ISF";
        public const string PreviousIsolateFlags                = "ISP";
        public const string PreviousInhibitFlags                = "IHP";

        // controller - wifi & wifi firmware download
        public const string UpdateType = "TY";
        public const string DownlaodData = "DATA";
        public const string DownloadOffset = "OFF";
        public const string DownloadId = "ID";
        /// <summary>
        /// Same string as ControllerSerialParity.
        /// </summary>
        public const string UpdateProgress = "PR";
        public const string UpdateError = "ERR";
        public const string UpdateName = "NM";
        public const string UpdateSize = "SZ";
        public const string UpdateSizePacket = "SZP"; 
        public const string UpdateInfo = "INFO";
        public const string BuildVersion = "BV";
        public const string MajorVersion = "MV";
        public const string MinorVersion = "NV";
        /// <summary>
        /// Y, M and D repeat the calendar keys CalendarYear, CalendarMonth and CalendarDay.
        /// </summary>
        public const string Year = "Y";
        public const string Month = "M";
        public const string Day = "D";

        // Putty logging
        public const string PuttyMsgSource = "SRC";          // source
        /// <summary>
        /// Same string as PowerType; PuttyMsgSource above is SRC, shared with AuditSource.
        /// </summary>
        public const string PuttyMsgType = "TYP";           // type
        public const string PuttyMsgLen = "MLEN";      // length of message
        public const string PuttyMsgText = "MSG";       // message text

        // Controller - Alarm indictation related commands
        public const string Restored        = "RS";
        public const string Active          = "AV";
        public const string Duration        = "DT";
        public const string Timezone        = "TZ";
        public const string AreaMask        = "AR";
        public const string AreaArmForce    = "FRC";
        public const string AreaArmWithDelay= "ED";
        public const string AreaDisarmForce = "DFRC";
        
        // Reporting event control commands
        public const string ReportingEventVersionId     = "RID";
        /// <summary>
        /// ReportingEventVersionId above is RID, the same as ReaderLogicalId.
        /// </summary>
        public const string EndOfReportingEventVersionId= "ERID";

        /// Controller config and version control        
        public const string ConfigurationLogicalId      = "CID";
        /// <summary>
        /// ConfigurationLogicalId above is CID, the same string as CommandId.
        /// </summary>
        public const string StatusLogicalId             = "SID";
        public const string ConfigurationNodeType       = "CTY";
        /// <summary>
        /// Same string as SensorType.
        /// </summary>
        public const string StatusNodeType              = "STY";        
        /// <summary>
        /// Same string as UserBlocked.
        /// </summary>
        public const string BankNumber                  = "BK";

        // Controller - Restart
        public const string RestartKey                  = "RK";
        /// <summary>
        /// Same string as Isolated and InputIsolated.
        /// </summary>
        public const string InhibitIsolateState         = "IS";
        public const string RestoreDeviceAlarmFlags     = "RDF";
        public const string RestoreInputAlarmFlags      = "RIF";
        public const string RestoreOtherAlarmFlags      = "ROF";

        // Controller - Poll Time Shorten
        public const string PollTimeTimeout             = "RPOL";

        // Putty Start Stop Logging
        public const string PuttyStartStopFlag     = "PST";

        // Putty Log Categories
        public const string PuttyLogCategories     = "SCAT";

        // Input and status messages
        public const string InputState              = "ST";
        /// <summary>
        /// InputState above and this key are both ST, as is OutputStatus below.
        /// </summary>
        public const string AnalogInputState        = "ST";
        public const string OutputStatus            = "ST";
        public const string TamperActive            = "STP";

        public const string TemperatureValue        = "STT";
        public const string TemperatureFailed       = "STF";
        public const string TemperatureEnabled      = "SON";
        public const string ConfigDefaultReason     = "STR";
        public const string AllTemperature          = "SAT";
        
        public const string AreaSubState            = "SS";
        
        public const string UnmaskedStateResistance = "OM";

        public const string AllExpansionCards       = "EXR";
        public const string AllPowerSupplyReadings  = "PXR";
        /// <summary>
        /// Same string as PuttyMsgType.
        /// </summary>
        public const string PowerType               = "TYP";
        public const string PowerTypeValue          = "PRV";
        public const string SlotNumber              = "SNO";
        public const string ExpansionType           = "EYP";
        /// <summary>
        /// ST, shared with InputState, AreaState and the other ST keys.
        /// </summary>
        public const string EthernetInterfaceStatus = "ST";
        public const string EthernetInterfaceIndex  = "IF";

        /// <summary>
        /// Same string as ControllerSuspectCount.
        /// </summary>
        public const string AllArcConnections       = "SAC";
        public const string ArcConnectionStatus     = "STC";
        public const string ArcConnectedOnPrimaryPath     = "APP";
        public const string ArcConfiguredToConnecttoBRIRELIA   = "ACFG";

        public const string GprsFailureStatus        = "CGFS";
        public const string GprsSocketStatus         = "CSS";
        public const string GprsLocalIPAddress       = "CLIP";
        public const string GprsLocalIPPort          = "CLP";
        public const string GprsNetworkOperator      = "COP";
        public const string GprsModemModel           = "CMM";
        public const string GprsModemFWVersion       = "CMFW";
        public const string GprsNetworkRegistration  = "CNRG";
        public const string GprsSignalStrength       = "CSGS";
        public const string GprsActiveSim            = "SIME";

        public const string TooManyInvalidLogonAttempts = "TMIA";

        // Controller - WiFi firmware version number
        public const string WifiFWVersion              = "CWFW";
        public const string WirelessConnectionStatus   = "WCS";
        public const string WifiSignalStrengthStatus   = "WFS";

        // Doors
        public const string DoorState               = "OPS"; // (door open/closed/forced)
        public const string DoorLocked              = "LCK";
        public const string DoorUnlocked            = "ULCK";
        public const string DoorOperationState      = "OP";

        public const string BleVersion          = "BFW";
        public const string BleLoginAttempts    = "LA";
        public const string BleLoginAttemptsSuccessful = "SL";
        public const string BleModuleStatus      = "BS";
    }
}
