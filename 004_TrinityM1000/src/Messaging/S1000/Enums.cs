/*
 * Declares the numeric codes that the S1000 messaging types use for areas, inputs, doors, devices,
 * alarms, ARC and GPRS communication, configuration errors, firmware download and macros. The
 * enums hold no methods or shared state. Each enum's underlying type (mostly byte, some ushort,
 * int or uint) bounds the values it can carry. Types marked Flags mostly give one bit to each
 * option, combined with | and tested with &. The rest hold one value at a time, some with gaps or
 * with values such as 255 set apart from the sequence. Some pairs number the same idea
 * differently, so converting between them needs an explicit mapping rather than a plain cast. An
 * enum is carried as its number, so renumbering a member, or inserting one whose value is
 * implicit, changes what existing numbers mean.
 */
using System;
using System.Linq;
using MsgPack.Serialization;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    /// <summary>
    /// Three separate states, 0 to 2, with no Flags attribute; OR-ing ConfiguredToBeLatched (1) and
    /// SuspectAlarmActivation (2) gives 3, which has no name here.
    /// </summary>
    public enum AlarmLatchStatus : byte
    {
        NotLatched = 0,
        ConfiguredToBeLatched = 1,
        SuspectAlarmActivation = 2,
    }

    public enum ApplicationTypeEnum : byte
    {
        Undefined = 0,
        Service = 1,
        /// <summary>
        /// Manager and Access have no explicit value, so they follow Service as 2 and 3; inserting
        /// a member before them would shift both.
        /// </summary>
        Manager,
        Access,
    }

    public enum ArcPathType : byte
    {
        Unknown = 0,
        PrimaryPath = 1,
        BackupPath = 2,
    }

    /// <summary>
    /// No underlying type is given, so this enum is int-based and four bytes wide, while
    /// ArcPathType and ArcTransportLayerType beside it are single bytes.
    /// </summary>
    public enum ArcProtocolType
    {
        Websocket = 0,
        ContactId = 1,
        SIA = 2,
        Data = 3,
    }

    /// <summary> ARC table enum.</summary>
    public enum ArcTable : byte
    {
        Unassigned = 0x00,
        /// <summary>
        /// First, Second and Third take the implicit values 1, 2 and 3, so a table's value equals
        /// its ordinal, and Unassigned (0) is what an uninitialized field holds.
        /// </summary>
        First,
        Second,
        Third,
    }

    public enum ArcTransportLayerType : byte
    {
        /// <summary>
        /// Values run 0 to 8 with no gaps, but TCP is not tied to even values: TCPOverETH is 0
        /// while TCPOverWiFi is 5. Read the protocol from the member, not from the low bit.
        /// </summary>
        TCPOverETH          = 0x00,
        UDPOverETH          = 0x01,
        TCPOverGPRS         = 0x02,
        UDPOverGPRS         = 0x03,
        PSTN                = 0x04,
        TCPOverWiFi         = 0x05,
        UDPOverWiFi         = 0x06,
        TCPOverETH2         = 0x07,
        UDPOverETH2         = 0x08,
    } 

    /// <summary>
    /// Only 0 is named, so default(ArcTypeIdentifier) already equals BRIRELIA, and an unset field
    /// cannot be told apart from one set explicitly.
    /// </summary>
    public enum ArcTypeIdentifier : byte { BRIRELIA    = 0x00 } 

    public enum AreaArmPendingState : byte
    {
        None = 0,
        ArmingStarted = 1,
        /// <summary>
        /// Stopping is 2 here, but ArmAreaPendingType uses Stopped = 0 and Start = 1. A direct cast
        /// between the two turns ArmingStarted (1) into Start, but turns ArmingStoped (2) into an
        /// unnamed value.
        /// </summary>
        ArmingStoped = 2,
    }

    public enum AreaFailedToArmReason : byte
    {
        None = 0x00,                // no failure reason
        AreaArmFailed = 0x01,
        FinalSetState = 0x02,
        FinalSetStateCommitFailed = 0x03,
    }

    /// <summary>
    /// Some bit mask uses as area index in messages.
    /// </summary>
    [System.Flags]
    public enum AreaBitMask : byte
    {
        /// <summary>
        /// Area n occupies bit n - 1. For example, Area5 is 1 &lt;&lt; 4 = 0x10, and areas 1 and 3
        /// together are 0x05. A byte holds exactly eight areas, so a ninth cannot be expressed in
        /// this mask.
        /// </summary>
        None = 0x00,
        Area1 = 0x01,
        Area2 = 0x02,
        Area3 = 0x04,
        Area4 = 0x08,
        Area5 = 0x10,
        Area6 = 0x20,
        Area7 = 0x40,
        Area8 = 0x80,
    }

    /// <summary> Flags for area.</summary>
    [System.Flags]
    public enum AreaFlags : byte
    {
        /// <summary>
        /// The options combine as bits; for example, ReportEvents | AutoArm = 0x05, and None clears
        /// all three.
        /// </summary>
        None = 0x00,
        ReportEvents = 0x01,
        HighLowEventPriority = 0x02,
        AutoArm = 0x04,
    }

	[Flags]
	public enum AreaMask : byte
	{
		/// <summary>
		/// Uses the same bit per area as AreaBitMask, so a cast between the two keeps every bit.
		/// This type has no zero member, so an empty mask prints as 0 rather than as a name.
		/// </summary>
		Area1 = 0x01,
		Area2 = 0x02,
		Area3 = 0x04,
		Area4 = 0x08,
		Area5 = 0x10,
		Area6 = 0x20,
		Area7 = 0x40,
		Area8 = 0x80,
	}

	public enum AreaState : byte
	{
		/// <summary>
		/// Sequential values, not bits. InputAreaMaskFlags gives each mode a bit, and for these
		/// three states its flag equals 1 &lt;&lt; (int)state: Armed 0 gives 1, Disarmed 1 gives 2,
		/// and Partial 2 gives 4.
		/// </summary>
		Armed						= 0,
		Disarmed					= 1,
		Partial						= 2,
	}

	public enum AreaSubState : byte
	{
		/// <summary>
		/// Test is 4 and 3 is skipped, but the type has no Flags attribute; Custom1 | Custom2
		/// yields 3, which has no name.
		/// </summary>
		None						= 0,
		Custom1						= 1,
		Custom2						= 2,
		Test						= 4,
	}

	public enum ArmAreaPendingType : byte
	{
		Stopped						= 0,
		Start						= 1,
	}

	/// <summary>
	/// audit log source types.
	/// </summary>
	public enum AuditSource : byte
	{
		/// <summary>
		/// Arc1 to Arc3 are 4 to 6, so ARC number n maps to 3 + n, and Macro follows at 7.
		/// </summary>
		Unknown	= 0,
		Keypad	= 1,
		Ble		= 2,
		Web		= 3,
		Arc1	= 4,
		Arc2	= 5,
		Arc3	= 6,
		Macro	= 7,
	}

	public enum BankNumberType : byte
	{
		/// <summary>
		/// 0 selects the latest bank rather than naming a bank; the two banks then have values
		/// equal to their numbers, 1 and 2.
		/// </summary>
		RestartToLatest				= 0,
		RestartToBank1				= 1,
		RestartToBank2				= 2,
	}

	public enum BatteryTemperatureSensorType : byte
	{
		/// <summary>
		/// None is 0, so a zero-initialized field reads as no temperature sensor.
		/// </summary>
		None						= 0,
		Kty100						= 1,
	}

	/// <summary>
	/// battery type enum.
	/// </summary>
	public enum BatteryTypes : byte
	{
		/// <summary>
		/// NoBattery is 0, so a default value means no battery type. LiIon3Cell and LiIon4Cell have
		/// values 2 and 3, which differ from the cell counts in their names, so the value cannot
		/// serve as a cell count.
		/// </summary>
		NoBattery = 0,
		LeadAcid = 1,
		LiIon3Cell = 2,
		LiIon4Cell =3,
		LiFePo = 4,
	}

	/// <summary>
	/// Based on uint so the reserved users sit at the top of the 32-bit range: SystemUser is
	/// uint.MaxValue - 1 and MacroUser is uint.MaxValue - 2, while NotAssigned is 0. uint.MaxValue
	/// itself has no name here.
	/// </summary>
	public enum BuiltinUsers : uint
	{
		/// <summary>
		/// Not assigned
		/// </summary>
		NotAssigned = 0,
		/// <summary>
		/// System User
		/// </summary>
		SystemUser = 0xFFFFFFFE,
		/// <summary>
		/// Macro User
		/// </summary>
		MacroUser = 0xFFFFFFFD,
	}

	public enum BulkDownloadType : byte
	{
		/// <summary>
		/// Unknown is 0, so a zero-initialized field names no download type.
		/// </summary>
		Unknown = 0,  
		S1000Controller = 1,
		JalvemexBLE = 2,
		ContactIdTemplate = 3,
		UserDataBase = 4,
	}

	public enum CommandResponseExtendedInfoType : ushort
	{
		/// <summary>
		/// None type
		/// </summary>
		None = 0,         // Invoked with CommandResponseExtendedResultInfo::Common                                                                        
		ConfigurationVersionSet = 1,        // Invoked with CommandResponseExtendedResultInfo::UInt32
		AccessControlVersionSet = 2,        // Invoked with CommandResponseExtendedResultInfo::UInt32
		NoChange = 3,         // Invoked with CommandResponseExtendedResultInfo::Common
		OutOfRange = 4,     // Invoked with CommandResponseExtendedResultInfo::Common                                                                     
	}
	/// <summary>
	/// Only two results are named. Any value other than 0 and 1 converts to an unnamed
	/// CommandResponseResultType rather than failing.
	/// </summary>
	public enum CommandResponseResultType : ushort

	{
			/// <summary>
			/// Success 
			/// </summary>
			Success = 0,
			/// <summary>
			/// Generic Error.
			/// </summary>
			GeneralError = 1,
	}

	[Flags]
	public enum CommunicationInterfaceType : byte
	{
		/// <summary>
		/// Interfaces are bits and can be combined; for example, Ethernet | Expansion1Serial = 9,
		/// and None (0) means no interface bit is set.
		/// </summary>
		None						= 0,
		Ethernet					= 1,
		OnBoardSerialIsolated		= 2,
		OnBoardRs485Nonisolated		= 4,
		Expansion1Serial			= 8,
		Expansion2Serial			= 16,
		Expansion3SerialOrServicePort = 32,
		OnBoardRs232				= 32,
	}

	public enum ConfigurationDefaultReason : byte
	{
		/// <summary>
		/// None is 0, so a zeroed field carries no default reason; the three nonzero values are
		/// single reasons, not bits.
		/// </summary>
		None = 0,
		UserRequest = 1,
		EEpromError = 2,
		EEpromNotInit = 3,
	}

	/// <summary>
	/// Based on ushort because the codes pass 255; the last is 351, and InvalidArcAddress sits
	/// exactly at 255, the largest value a byte could hold. Most fields get two adjacent codes, a
	/// plain one and one ending in Range, such as InvalidArcPortNumber 89 and
	/// InvalidArcPortNumberRange 90.
	/// </summary>
	public enum ConfigurationInvalidErrorType : ushort
	{
		/// <summary>
		/// NoError is 0, so a zero-initialized error field reads as no error.
		/// </summary>
		NoError = 0,
		IdInvalid = 1,
		IdNotInRange = 2,
		NodeTypeInvalid = 3,
		NodeTypeNotInRange = 4,
		/// <summary>
		/// Codes 5 to 12, and InvalidMsgPackFloatObject at 287, name MsgPack object kinds, map size
		/// and key name rather than a particular configuration field.
		/// </summary>
		InvalidMsgPackObject = 5,
		InvalidMsgPackString = 6,
		InvalidMsgPackMapObject = 7,
		InvalidMsgPackBoolObject = 8,
		InvalidMsgPackIntegerObject = 9,
		InvalidMsgPackMapObjectSize = 10,
		InvalidMsgPackMapKeyName = 11,
		InvalidMsgPackArrayObject = 12,
		ConfigItemNameEmpty = 13,
		ConfigItemNameTooLong = 14,
		InvalidIntegerField = 15,    //out of scope of integer type
		IntegerFieldOutOfRange = 16,    //invalid range
		ArrayFieldEmpty = 17,    //in array there are not elements
		ArrayFieldSizeTooBig = 18,
		InvalidConfigItemLogicalId = 19,    //invalid logical id - not in range from 1 to 65534
		InvalidConfigItemLogicalIdRange = 20,
		InvalidFlags = 21,
		InvalidFlagsRange = 22,
		InvalidParentDeviceId = 23,
		InvalidParentDeviceIdRange = 24,
		InvalidParentAreaId = 25,
		InvalidParentAreaIdRange = 26,
		InvalidOnParentId = 27,
		InvalidOnParentIdRange = 28,
		InvalidInputType = 29,
		InvalidInputTypeRange = 30,
		InvalidInputSealedResistance = 31,
		InvalidInputSealedResistanceRange = 32,
		InvalidInputAlarmResistance = 33,
		InvalidInputAlarmResistanceRange = 34,
		InvalidInputRangeReductionResistance = 35,
		InvalidInputRangeReductionResistanceRange = 36,
		InvalidInputMaskingResistance = 37,
		InvalidInputMaskingResistanceRange = 38,
		InvalidInputTamperResistance = 39,
		InvalidInputTamperResistanceRange = 40,
		InvalidInputResistanceTolerance = 41,
		InvalidInputResistanceToleranceRange = 42,
		InvalidInputHitCount = 43,
		InvalidInputHitCountRange = 44,
		InvalidInputCategory = 45,
		InvalidInputCategoryRange = 46,
		InvalidInputAreaLogicalId = 47,
		InvalidInputAreaLogicalIdRange = 48,
		InvalidInputAreaMask = 49,
		InvalidInputAreaMaskRange = 50,
		InvalidAnalogInputTolerance = 51,
		InvalidAnalogInputToleranceRange = 52,
		InvalidAnalogInputRptFreq = 53,
		InvalidAnalogInputRptFreqRange = 54,
		InvalidAnalogInputSensorType = 55,
		InvalidAnalogInputSensorTypeRange = 56,
		InvalidAnalogInputSensorLowVoltage = 57,
		InvalidAnalogInputSensorLowVoltageRange = 58,
		InvalidAnalogInputSensorLowLogicalValue = 59,
		InvalidAnalogInputSensorLowLogicalValueRange = 60,
		InvalidAnalogInputSensorHighVoltage = 61,
		InvalidAnalogInputSensorHighVoltageRange = 62,
		InvalidAnalogInputSensorHighLogicalValue = 63,
		InvalidAnalogInputSensorHighLogicalValueRange = 64,
		InvalidPulseInputSampleRate = 65,
		InvalidPulseInputSampleRateRange = 66,
		InvalidPulseInputHitCount = 67,
		InvalidPulseInputHitCountRange = 68,
		InvalidAreaParentAreaId = 69,
		InvalidAreaParentAreaIdRange = 70,
		InvalidAreaArmScheduleId = 71,
		InvalidAreaArmScheduleIdRange = 72,
		InvalidAreaEntryTimer = 73,
		InvalidAreaExitTimer = 74,
		InvalidArcTypeIdentifier = 75,
		InvalidArcTypeIdentifierRange = 76,
		InvalidArcTransportLayerType = 77,
		InvalidArcTransportLayerTypeRange = 78,
		InvalidArcProtocolType = 79,
		InvalidArcProtocolTypeRange = 80,
		InvalidArcStayConnectedTimeout = 81,
		InvalidArcStayConnectedTimeoutRange = 82,
		InvalidArcConnectionRetryTimeout = 83,
		InvalidArcConnectionRetryTimeoutRange = 84,
		InvalidArcWaitForAckTimeout = 85,
		InvalidArcWaitForAckTimeoutRange = 86,
		InvalidArcFlags = 87,
		InvalidArcFlagsRange = 88,
		InvalidArcPortNumber = 89,
		InvalidArcPortNumberRange = 90,
		InvalidArcTable = 91,
		InvalidArcTableRange = 92,
		InvalidArConnectionCheckTimeout = 93,
		InvalidArConnectionCheckTimeoutRange = 94,
		InvalidCalendarDayType = 95,
		InvalidCalendarDayTypeRange = 96,
		InvalidCalendarYear = 97,
		InvalidCalendarYearRange = 98,
		InvalidCalendarMonth = 99,
		InvalidCalendarMonthRange = 100,
		InvalidCalendarDay = 101,
		InvalidCalendarDayRange = 102,
		InvalidDeviceType = 103,
		InvalidDeviceTypeRange = 104,
		InvalidDeviceCommsInterfaceType = 105,
		InvalidDeviceCommsInterfaceTypeRange = 106,
		InvalidOSDPDeviceAddress = 107,
		InvalidOSDPDeviceAddressRange = 108,
		InvalidDeviceIPAddress = 109,
		InvalidDeviceAuthenticationKey = 110,
		InvalidKeypadAccessScheduleId = 111,
		InvalidKeypadAccessScheduleIdRange = 112,
		InvalidKeypadKeyIdValue = 113,
		InvalidKeypadKeyIdValueRange = 114,
		InvalidKeypadTimerIdValue = 115,
		InvalidKeypadTimerIdValueRange = 116,
		InvalidExpansionCardType = 117,
		InvalidExpansionCardTypeRange = 118,
		InvalidDoorInReaderId = 119,
		InvalidDoorInReaderIdRange = 120,
		InvalidDoorOutReaderId = 121,
		InvalidDoorOutReaderIdRange = 122,
		InvalidDoorEgressInputId = 123,
		InvalidDoorEgressInputIdRange = 124,
		InvalidDoorStrikeOutputId = 125,
		InvalidDoorStrikeOutputIdRange = 126,
		InvalidDoorContactInputId = 127,
		InvalidDoorContactInputIdRange = 128,
		InvalidDoorStrikeTime = 129,
		InvalidDoorStrikeTimeRange = 130,
		InvalidDoorShuntTime = 131,
		InvalidDoorShuntTimeRange = 132,
		InvalidDoorEmbarrasmentTime = 133,
		InvalidDoorEmbarrasmentTimeRange = 134,
		InvalidDoorAntipassbackTime = 135,
		InvalidDoorAntipassbackTimeRange = 136,
		InvalidDoorExtendedTime = 137,
		InvalidDoorExtendedTimeRange = 138,
		InvalidDoorAcceptLedDuration = 139,
		InvalidDoorAcceptLedDurationRange = 140,
		InvalidDoorDeniedLedDuration = 141,
		InvalidDoorDeniedLedDurationRange = 142,
		InvalidDoorAcceptLedFlags = 143,
		InvalidDoorAcceptLedFlagsRange = 144,
		InvalidDoorDeniedLedFlags = 145,
		InvalidDoorDeniedLedFlagsRange = 146,
		InvalidDoorBuzzerFlags = 147,
		InvalidDoorBuzzerFlagsRange = 148,
		InvalidDoorAccessScheduleId = 149,
		InvalidDoorAccessScheduleIdRange = 150,
		InvalidDoorEgressScheduleId = 151,
		InvalidDoorEgressScheduleIdRange = 152,
		InvalidOutputType = 153,
		InvalidOutputTypeRange = 154,
		InvalidTimeScheduleInterval = 155,
		/// <summary>
		/// Pairs do not keep one parity. Early pairs put the plain code on odd numbers
		/// (InvalidInputType 29, Range 30), but single codes such as InvalidTimeScheduleInterval
		/// 155 shift this pair to 156 and 157. Look codes up by name rather than inferring them
		/// from position.
		/// </summary>
		InvalidControllerUtcOffset = 156,
		InvalidControllerUtcOffsetRange = 157,
		InvalidDstStartDate = 158,
		InvalidDstStartDateRange = 159,
		InvalidDstEndDate = 160,
		InvalidDstEndDateRange = 161,
		InvalidBatteryType = 162,
		InvalidBatteryTypeRange = 163,
		InvalidSuspectActivationCount = 164,
		InvalidSuspectActivationCountRange = 165,
		InvalidAlarmConfirmationTime = 166,
		InvalidAlarmConfirmationTimeRange = 167,
		InvalidGeneralFlags = 168,
		InvalidGeneralFlagsRange = 169,
		InvalidCommsFlags = 170,
		InvalidCommsFlagsRange = 171,
		InvalidCustomAreaModeStrings = 172,
		InvalidCustomAreaModeStringsTooLong = 173,
		InvalidArc1SiteId = 174,
		InvalidArc1SiteIdRange = 175,
		InvalidArc2SiteId = 176,
		InvalidArc2SiteIdRange = 177,
		InvalidArc3SiteId = 178,
		InvalidArc3SiteIdRange = 179,
		InvalidArc1AuthKey = 180,
		InvalidArc2AuthKey = 181,
		InvalidArc3AuthKey = 182,
		InvalidGprsApn = 183,
		InvalidGprsUserName = 184,
		InvalidGprsPassword = 185,
		InvalidGprsBackupApn = 186,
		InvalidGprsBackupUserName = 187,
		InvalidGprsBackupPassword = 188,
		InvalidIPAddress = 189,
		InvalidControllerIPAddress = 190,
		InvalidControllerSubnetMask = 191,
		InvalidControllerGatewayIPAddress = 192,
		InvalidControllerDnsIPAddress = 193,
		InvalidEthernetPortFlags= 194,
		InvalidEthernetPortFlagsRange = 195,
		InvalidTimerNameTooLong = 196,
		InvalidUserPin = 197,
		InvalidUserPinRange = 198,
		InvalidUserCardNumber = 199,
		InvalidUserAccessProfile = 200,
		InvalidMacroType = 201,
		InvalidMacroTypeRange = 202,
		InvalidMacroConditionPropertiesCount = 203,
		InvalidMacroConditionId = 204,
		InvalidMacroConditionIdRange = 205,
		InvalidMacroConditionType = 206,
		InvalidMacroConditionTypeRange = 207,
		InvalidMacroConditionParameter = 208,
		InvalidMacroConditionParameterRange = 209,
		InvalidMacroConditionState = 210,
		InvalidMacroConditionStateRange = 211,
		InvalidMacroSubCondition = 212,
		InvalidMacroSubConditionRange = 213,
		InvalidMacroConditionTypeId = 214,
		InvalidMacroConditionTypeIdRange = 215,
		InvalidMacroConditionIdDifferentFromMacroId = 216,
		InvalidMacroActionId = 217,
		InvalidMacroActionIdRange = 218,
		InvalidMacroActionFlags = 219,
		InvalidMacroActionFlagsRange = 220,
		InvalidMacroActionParameter1 = 221,
		InvalidMacroActionParameter1Range = 222,
		InvalidMacroActionParameter2 = 223,
		InvalidMacroActionParameter2Range = 224,
		InvalidMacroActionIdDifferentFromMacroId = 225,
		InvalidSerialProtocolType = 226,
		InvalidSerialProtocolTypeRange = 227,
		InvalidSerialPortBaudRate = 228,
		InvalidSerialPortBaudRateRange = 229,
		InvalidSerialPortParity = 230,
		InvalidSerialPortParityRange = 231,
		InvalidSerialPortStopBits = 232,
		InvalidSerialPortStopBitsRange = 233,
		InvalidAccessSchedulevalidFromDate = 234,
		InvalidAccessSchedulevalidFromDateRange = 235,
		InvalidAccessSchedulevalidToDate = 236,
		InvalidAccessSchedulevalidToDateRange = 237,
		InvalidUserAccessCardValidFromDate = 238,
		InvalidUserAccessCardValidFromDateRange = 239,
		InvalidUserAccessCardValidToDate = 240,
		InvalidUserAccessCardValidToDateRange = 241,
		InvalidUserGroupId = 242,
		InvalidUserGroupIdRange = 243,
		InvalidAccessScheduleNodeId = 244,
		InvalidAccessScheduleNodeIdRange = 245,
		InvalidAccessScheduleId = 246,
		InvalidAccessScheduleIdRange = 247,
		InvalidMacroBlockMsgPackArrSizeLessThan2 = 248,
		InvalidSerialPortRange = 249,
		InvalidSerialPortConfiguration = 250,
		InvalidGprsSimPin = 251,
		InvalidGprsBackupSimPin = 252,
		InvalidGprsSimPinLength = 253,
		InvalidGprsBackupSimPinLength = 254,
		InvalidArcAddress = 255,
		/// <summary>
		/// From here on, some pairs put the Range code first, as with
		/// InvalidUserCredentialTypeRange 256 before InvalidUserCredentialType 257, so the order
		/// inside a pair varies as well.
		/// </summary>
		InvalidUserCredentialTypeRange = 256,
		InvalidUserCredentialType = 257,
		InvalidUserCredentialLengthRange = 258,
		InvalidUserCredentialLength = 259,
		InvalidUserIdRange = 260,
		InvalidUserId = 261,
		InvalidUserTypeRange = 262,
		InvalidUserType = 263,
		InvalidUserRoleNodeId = 264,
		InvalidUserRoleNodeIdRange = 265,
		InvalidUserRoleNodeType = 266,
		InvalidUserRoleNodeTypeRange = 267,
		InvalidUserRolePermissions = 268,
		InvalidUserRolePermissionsRange = 269,
		InvalidUserRoleScheduleId = 270,
		InvalidUserRoleScheduleIdRange = 271,
		InvalidUserRoleValidFromDate = 272,
		InvalidUserRoleValidFromDateRange = 273,
		InvalidUserRoleValidToDate = 274,
		InvalidUserRoleValidToDateRange = 275,
		InvalidWiFiSSIDName = 276,
		InvalidWiFiPassword = 277,
		InvalidWiFiSecurityType = 278,
		InvalidWiFiSecurityTypeRange = 279,
		InvalidWiFiHiddenType = 280,
		InvalidWiFiHiddenTypeRange = 281,
		InvalidWiFiRegionType = 282,
		InvalidWiFiRegionTypeRange = 283,
		InvalidBatteryCapacity = 284,
		InvalidBatteryCapacityRange = 285,
		InvalidUserUnableToAddUpdateDeleteUser = 286,
		InvalidMsgPackFloatObject = 287,
		InvalidLatitude = 288,
		InvalidLatitudeRange = 289,
		InvalidLongitude = 290,
		InvalidLongitudeRange = 291,
		InvalidControllerOperationMode = 292,
		InvalidControllerOperationModeRange = 293,
		InvalidAuditUserCredentialTypeRange = 294,
		InvalidAuditUserCredentialType = 295,
		InvalidAuditUserIdRange = 296,
		InvalidAuditUserId = 297,
		InvalidConfigurationVersion = 298,
		InvalidAccessControlVersion = 299,
		InvalidKeypadParentAreaId = 300,
		InvalidKeypadParentAreaIdRange = 301,
		InvalidKeypadLockoutTime = 302,
		InvalidKeypadLockoutTimeRange = 303,
		InvalidKeypadInvalidLoginAttempts = 304,
		InvalidKeypadInvalidLoginAttemptsRange = 305,
		InvalidInputFaultResistance = 306,
		InvalidInputFaultResistanceRange = 307,
		InvalidTemperatureLowerBound = 308,
		InvalidTemperatureUpperBound = 309,
		InvalidCustomAreaModeDuration = 310,
		InvalidMacroId = 311,
		InvalidMacroIdRange = 312,
		InvalidWiFiFunctionType = 313,
		InvalidWiFiFunctionTypeRange = 314,
		/// <summary>
		/// Codes 315 to 317 use the same parenthesis and Then terms as
		/// MacroConditionParenthesisEnum and MacroConditionOperatorEnum at the end of this file.
		/// </summary>
		InvalidMacroParenthesisNotMatching = 315,
		InvalidMacroThenNotFound = 316,
		InvalidMacroThenFoundInOtherCondition = 317,
		/// <summary>
		/// These codes and the two LoginApplicationType codes after them have no Invalid prefix.
		/// Their names match the GprsPdpAuthenticationType enum further down.
		/// </summary>
		GprsPdpAuthenticationTypeRange = 318,
		GprsPdpAuthenticationTypeType = 319,
		GprsBackupPdpAuthenticationTypeRange = 320,
		GprsBackupPdpAuthenticationTypeType = 321,
		LoginApplicationTypeRange = 322,
		LoginApplicationTypeInvalid = 323,
		InvalidUserSubTypeRange = 324,
		InvalidUserSubType = 325,
		InvalidBlePinRange = 326,
		InvalidBlePin = 327,
		InvalidDeviceParentAreaId = 328,
		InvalidDeviceParentAreaIdRange = 329,
		InvalidInputBiasResistance = 330,
		InvalidInputBiasResistanceRange = 331,
		InvalidVoltageChargeCycle = 332,
		InvalidVoltageChargeCycleRange = 333,
		InvalidBatteryStanbyVoltage = 334,
		InvalidBatteryStanbyVoltageRange = 335,
		InvalidNormalChargeCurrent = 336,
		InvalidNormalChargeCurrentRange = 337,
		InvalidPowerLossReportDelay = 338,
		InvalidPowerLossReportDelayRange = 339,
		InvalidInputResistance1 = 340,
		InvalidInputResistance1Range = 341,
		InvalidInputResistance2 = 342,
		InvalidInputResistance2Range = 343,
		InvalidInputResistance3 = 344,
		InvalidInputResistance3Range = 345,
		InvalidInputResistance4 = 346,
		InvalidInputResistance4Range = 347,
		InvalidInputResistance5 = 348,
		InvalidInputResistance5Range = 349,
		InvalidDoorLockOperation = 350,
		InvalidDoorLockOperationRange = 351,
	}
	public enum ConfigurationUploadStatus : byte
	{
		/// <summary>
		/// Success is 0, and NoConfigurationFound (2) is a value separate from Error (1), so the
		/// absence of a configuration gets its own code.
		/// </summary>
		Success = 0,
		Error = 1,
		NoConfigurationFound = 2,
	};

	public enum ControllerOperationMode : byte
	{
		/// <summary>
		/// Values 0 to 3 are single modes, not bits; a value above 3 has no name.
		/// </summary>
		Default = 0,
		ENGrade3 = 1,
		ENGrade4 = 2,
		Custom = 3,
	}

	public enum ControllerRestartReason :byte
	{
		NormalPowerOn = 0,
		WatchdogRestart = 1,
		Reset = 2,
	}

	public enum CustomUserAccessReason : byte
	{
		    /// <summary>
			/// No custom access applied.
			/// </summary>
			None = 0,
			/// <summary>
			/// Custom access is requested by user.
			/// </summary>
			UserRequest = 1,
			/// <summary>
			/// Custom access is activated by timeout.
			/// </summary>
			Timeout = 2,
			/// <summary>
			/// Custom access is activated by operating mode.
			/// </summary>
			Other = 4,
	}

	public enum DayTypeEnum : byte
	{
		/// <summary>
		/// Monday is 1 and Sunday is 7, unlike System.DayOfWeek, where Sunday is 0. Casting
		/// DayOfWeek.Monday gives Monday, but casting DayOfWeek.Sunday gives None. Holiday1 to
		/// Holiday5 continue at 8 to 12, so Holiday n is 7 + n.
		/// </summary>
		None = 0,
		Monday = 1,
		Tuesday = 2,
		Wednesday = 3,
		Thursday = 4,
		Friday = 5,
		Saturday = 6,
		Sunday = 7,
		Holiday1 = 8,
		Holiday2 = 9,
		Holiday3 = 10,
		Holiday4 = 11,
		Holiday5 = 12,
	}

	public enum DayTypeRecurrenceEnum : byte
	{
		/// <summary>
		/// No explicit values are given: OneOff is 0, Weekly 1, Monthly 2 and Annually 3, so
		/// inserting a member in the middle renumbers every member after it.
		/// </summary>
		OneOff,
		Weekly,
		Monthly,
		Annually,
	}

	[Flags]
	public enum DeviceAlarmType : ushort
	{
		/// <summary>
		/// Each of the sixteen named alarms owns one bit of the ushort, from Tamper at bit 0 to
		/// SensorCleanFault at bit 15 (32768), so several can be set together; for example, ACFail
		/// | BatteryFail = 12.
		/// </summary>
		None						= 0,
		Tamper						= 1,
		Offline						= 2,
		ACFail						= 4,
		BatteryFail					= 8,
		BatteryChargerFail			= 16,
		Arc1ConnectionFail			= 32,
		Arc2ConnectionFail			= 64,
		Arc3ConnectionFail			= 128,
		CpuTemperatureFail			= 256,
		OnBoardTemperatureFail		= 512,
		ExternalTemperatureFail		= 1024,
		SignalFail					= 2048,
		DeviceSubstitution			= 4096,
		TooManyInvalidLogonAttempts	= 8192,
		Fault						= 16384,
		SensorCleanFault			= 32768,
		/// <summary>
		/// 0xFFFF is exactly the OR of all sixteen alarm bits, so (value &amp; All) == value for
		/// any value, and no further alarm bit fits in a ushort.
		/// </summary>
		All							= 0xFFFF
	}

	/// <summary>
	/// device configuration type enum.
	/// </summary>
	public enum DeviceType : byte
	{
		/// <summary>
		/// Values 0 to 8 are single device kinds, not bits; Unknown (0) is what an unset field
		/// holds.
		/// </summary>
		Unknown = 0x00,
		S1000SlaveDevice = 0x01,
		S1000Keypad = 0x02,
		S1000ExpansionCard = 0x03,
		InovonicsEchostream = 0x04,
		ContalGraphicalKeypad = 0x05,
		GenericOsdpReader = 0x06,
		SensorSlaveDevice = 0x07,
		DoorControllerSlaveDevice = 0x08,
	};

	/// <summary>
	/// Six of the sixteen ushort bits are named (0x0001 to 0x0020), and they combine with |; for
	/// example, ReportEvents | EnableAntipassbak = 0x0005.
	/// </summary>
	[Flags]
	public enum DoorFlags : ushort
	{
		/// <summary>
		/// None flags.
		/// </summary>
		None = 0x0000,
		/// <summary>
		/// Set if door events are to be reported.
		/// </summary>
		ReportEvents = 0x0001,
		/// <summary>
		/// Set if high priority for door events.
		/// </summary>
		HighLowEventPriority = 0x0002,
		/// <summary>
		/// Whether the anti-passback functionality needs to be implemented. (i.e., user needs to enter the reader to get egress for an open. OR, without entering the reader, they can only exit with a key) OR, double presence can be tested.
		/// </summary>
		EnableAntipassbak = 0x0004,
		/// <summary>
		/// Open door if double presence detected.
		/// </summary>
		SoftAntipassback = 0x0008,
		/// <summary>
		/// Don't send a forced door event to the receiving centre.
		/// </summary>
		DoNotSendForceAlarm = 0x0010,
        /// <summary>
        /// Don't send a ajar door event to the receiving centre.
        /// </summary>
        DoNotSendAjarAlarm = 0x0020,
	}

	public enum DoorLockOperation : byte
	{
		/// <summary>
		/// Modes 0 to 2 are single values, not bits, so MagneticLock | DoorBoltMode gives 3, which
		/// has no name.
		/// </summary>
		Normal = 0x00,
		MagneticLock = 0x01,
		DoorBoltMode = 0x02,
	}

	public enum DoorOperationState : byte
	{
		/// <summary>
		/// unknown state.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// door is opening.
		/// </summary>
		Opening = 1,
		/// <summary>
		/// door is opened.
		/// </summary>
		Opened = 2,
		/// <summary>
		/// door is closed.
		/// </summary>
		Closed = 3,
		/// <summary>
		/// door is in egress mode.
		/// </summary>
		Egress = 4,
		/// <summary>
		/// door is forced to open state.
		/// </summary>
		Forced = 5,
		/// <summary>
		/// door is open and in aJAR state.
		/// </summary>
		Ajar = 6,
		/// <summary>
		/// door is in unlocked permanently state.
		/// </summary>
		UnlockedPermanently = 7,
		/// <summary>
		/// door is locked permanantly.
		/// </summary>
		LockedPermanently = 8,

	}
	[Flags]
	public enum EthernetPortFlags : byte
	{
		/// <summary>
		/// A Flags byte with one named bit. The test (flags &amp; UseDhcpSrver) != 0 reads it, and
		/// the other seven bits have no name.
		/// </summary>
		None					= 0,
		UseDhcpSrver			= 1,
	}

	/// <summary>
	/// event grade type.
	/// </summary>
	public enum EventGradeType : byte
	{
		/// <summary>
		/// general information.
		/// </summary>
		GeneralInformation = 0,
		/// <summary>
		/// in alarm.
		/// </summary>
		InAlarm = 1,
		/// <summary>
		/// restoring.
		/// </summary>
		Restoring = 2,
	}

	/// <summary>
	/// expansion slot type enum.
	/// </summary>
	public enum ExpansionType : byte
	{
		/// <summary>
		/// Unassigned (0) is the zero value, and the card kinds run 1 to 6 with no gaps.
		/// </summary>
		Unassigned = 0,
		InputOutputCard = 1,
		Cellular4GCard = 2,
		PstnCard = 3,
		SixOutputCard = 4,
		Sounder = 5,
		DualEthernetCard = 6
	};

	public enum FirmwareDownloadError : byte
	{
		/// <summary>
		/// NoError is 0, and codes 1 to 20 follow with no gaps, up to Cancelled at 20.
		/// </summary>
		NoError = 0,
		TimeoutError = 1,
		ConnectionError = 2,
		WriteFileError = 3,
		HardwareBusyError = 4,
		PacketInvalidError = 5,
		CrcError = 6,
		UnknownDeviceError = 7,
		UpdatePending = 8,
		BadBinFile = 9,
		BatteryLow = 10,
		NotEnoughSpace = 11,
		FailedToCreateEmptyFile = 12,
		UpdateFailed = 13,
		StartInstallationFailed = 14,
		DownloadBinaryFailed = 15,
		CalcHashFailed = 16,
		ActivationFailed = 17,
		ActivateRebootFailed = 18,
		RebootTimeout = 19,
		Cancelled = 20,
	}

	[Flags]
	public enum GenericAlarmType : byte
	{
		None						= 0,
		Tamper						= 1,
		Alarm						= 2,
		Fault						= 4,
		/// <summary>
		/// Only bits 0x01 to 0x04 are named, but All is 0xFF and also sets the five unnamed upper
		/// bits. InputAlarmType.All, by contrast, is exactly 7.
		/// </summary>
		All							= 0xFF
	}

	public enum GprsAccessTechnology : byte
	{
		Gsm = 0,
		GsmCompact = 1,
		Utran = 2,
		GsmWEGprs = 3,
		UtranWHsdpa = 4,
		UtranWHsupa = 5,
		UtranWHsdpaAndHsupa = 6,
		EUtran = 7,
		LTEAdv = 8,

		/// <summary>
		/// 255 is the top of the byte range and stands apart from the 0 to 8 sequence, so values 9
		/// to 254 have no name.
		/// </summary>
		Invalid = 255,
		}

	/// <summary>
	/// Int32 is the same type as int, so this enum is four bytes wide, while the other GPRS enums
	/// here are bytes.
	/// </summary>
	public enum GprsActiveSimType : Int32
	{
	   Unknown = 0,
	   Main = 1,
	   Backup = 2
	}

	public enum GprsNetworkRegistration : byte
	{
		/// <summary>
		/// Registered (1) and RegisteredRoaming (5) are separate values, so a test for ==
		/// Registered is false for RegisteredRoaming.
		/// </summary>
		NotRegistered = 0,
		Registered = 1,
		Searching = 2,
		RegistrationDenied = 3,
		Unknown = 4,
		RegisteredRoaming = 5
	}

	public enum GprsNetworkSignalStrength:byte
	{
		/// <summary>
		/// Poor, OK and Good are 0 to 2, but NoNetwork is 99 and Error is 255. An ordering test
		/// such as value &gt;= Good is therefore also true for those two.
		/// </summary>
		Poor = 0,
		OK = 1,
		Good = 2,
		NoNetwork = 99,
		Error = 255
	}

	public enum GprsPdpAuthenticationType : byte
	{
		/// <summary>
		/// PAPorCHAP is 3, which equals PAP | CHAP numerically, although the type is not marked
		/// Flags.
		/// </summary>
		None = 0,
		PAP = 1,
		CHAP = 2,
		PAPorCHAP = 3
	}

	public enum GprsPortKnownFailureCode:byte
	{
		/// <summary>
		/// Success is 0 and ServiceNotConfigured is 255; the codes 1 to 30 are contiguous.
		/// </summary>
		Success = 0,
		ModemPowerDownTimeout = 1,
		ModemPowerUpTimeout = 2,
		ModemInitializationFailure = 3,
		ModemSIMSocketChangeFailure = 4,
		ModemInvalidSIM = 5,
		ModemNetworkOperatorSelectionFailure = 6,
		ModemPdpContextInitializationFailure = 7,
		ModemContextDeactivationFailure = 8,
		ModemContextActivationFailure = 9,
		ModemContextRemoteIPAddressFailure = 10,
		ModemSocketShutdownFailure = 11,
		ModemSocketConfigurationFailure = 12,
		ModemSocketClosingFailure = 13,
        EvaluatingSignalStrengthAndRegistration = 14,
        /// <summary>
        /// The five UnknownFailure members fill 15 to 19, so every code from 0 to 30 has a name and
        /// SimCardLocked_Report stays at 20.
        /// </summary>
        UnknownFailure_15 = 15,
        UnknownFailure_16 = 16,
        UnknownFailure_17 = 17,
        UnknownFailure_18 = 18,
        UnknownFailure_19 = 19,
        SimCardLocked_Report = 20,
        NoSignal = 21,
        ModemFileIOError = 22,
        ModemInterfaceAcquisitionFailed = 23,
        ModemInterfaceConfigurationFailed = 24,
        ModemStatusMonitorAcquisitionFailed = 25,
        TcpConnectionFailure = 26,
        DnsResolutionFailure = 27,
        TcpSendFailure = 28,
        TcpReceiveFailure = 29,
        UnknownNeworkInterfaceError = 30,

		ServiceNotConfigured = 255
	}

	public enum GprsSocketStatus : byte
	{
		/// <summary>
		/// Nine states run 0 to 8. Unknown is the last value (8), not 0, so a zero-initialized
		/// status reads as Closed.
		/// </summary>
		Closed = 0,
		ActiveWithActiveDataTransfer = 1,
		Suspended = 2,
		SuspendedWithPendingData = 3,
		Listening = 4,
		WithIncommingConnection = 5,
		ResolvingDNS = 6,
		Connecting = 7,
		Unknown = 8
	}

	/// <summary>
	/// IP Interface Status Type.
	/// </summary>
	public enum IPInterfaceStatusType : byte
	{
		/// <summary>
		/// Disabled is 0, so a zeroed status reads as disabled; DhcpPending and Dhcp are separate
		/// single values.
		/// </summary>
		Disabled = 0,
		DhcpPending = 1,
		Dhcp = 2,
		Static = 3,
	}

	public enum InovonicsMarketIdType : byte
	{
		SerialReceiver = 0x00,
		Repeater = 0x01,
		Transmitters = 0xB2,
	}

	/// <summary>
	/// input alarm flags.
	/// </summary>
	[Flags]
	public enum InputAlarmType : byte
	{
		/// <summary>
		/// Tamper, Alarm and Fault use the same bit values as in GenericAlarmType, so a cast
		/// between the two keeps those bits under the same names; All here is 7, exactly the OR of
		/// the three.
		/// </summary>
		None						= 0,
		Tamper						= 1,
		Alarm						= 2,
		Fault						= 4,
		All							= 7,
	}

	[Flags]
	public enum InputAreaMaskFlags : byte
	{
		/// <summary>
		/// Modes combine as bits; for example, Armed | Partial = 5. The first three bits line up
		/// with the AreaState values as 1 &lt;&lt; state.
		/// </summary>
		None						= 0,
		Armed						= 1,
		Disarmed					= 2,
		Partial						= 4,
		Custom1						= 8,
		Custom2						= 16,
	}

	/// <summary>
	/// input category enum.
	/// </summary>
	public enum InputCategoryType : int
	{
		/// <summary>
		/// Based on int. Categories run 0 to 9 and None is 255, so None is not the default: an
		/// unset field reads as Normal (0).
		/// </summary>
		Normal = 0,
		Tamper = 1,
		Pir = 2,
		Vault = 3,
		Vibration =4,
		Raid= 5,
		Fire = 6,
		PreFire = 7,
		FireFault = 8,
		FireTestKey = 9,
		None = 255,
	}


	[Flags]
	public enum InputFlags : ushort
	{
		/// <summary>
		/// Thirteen bits, 0x0001 to 0x1000, are named, which leaves the top three bits of the
		/// ushort unnamed.
		/// </summary>
		None						= 0x0000,
		MonitorWhileInactive		= 0x0001,
		LatchAlarm					= 0x0002,
		PrimaryEntry				= 0x0004,
		SecondaryEntry				= 0x0008,
		OnExitPath					= 0x0010,
		/// <summary>
		/// if set, if the trouble flag is set in the input when it changes state, it will be reported as a normal alarm instead of the trouble type. e.g. a short while secure flags indicate an alarm will be reported as an alarm type
		/// </summary>
		ReportTroubleAsNormalAlarm	= 0x0020,
		HighPriority				= 0x0040,
		/// <summary>
		/// ARC n's no-report bit is 0x0080 &lt;&lt; (n - 1): ARC1 is 0x0080, ARC2 0x0100 and ARC3
		/// 0x0200.
		/// </summary>
		ARC1NoReport				= 0x0080,
		ARC2NoReport				= 0x0100,
		ARC3NoReport				= 0x0200,
		EgressEnabled				= 0x0400,
		/// <summary>
		/// LatchAlarm (0x0002), LatchTamper (0x0800) and LatchFault (0x1000) are separate bits, so
		/// each kind of latching is set on its own.
		/// </summary>
		LatchTamper					= 0x0800,
		LatchFault					= 0x1000,
	}

	[Flags]
	public enum InputState : byte
	{
		/// <summary>
		/// Unknown is 0, with no bit set, and the eight named states use every bit of the byte.
		/// Several can be set at once; for example, Alarm | TamperOrTrouble = 0x12.
		/// </summary>
		Unknown						= 0x00,
		Sealed						= 0x01,
		Alarm						= 0x02,
		Open						= 0x04,
		Short						= 0x08,
		TamperOrTrouble				= 0x10,
		Fault						= 0x20,
		RangeReduction				= 0x40,
		Masking						= 0x80,
	}

/// <summary>
/// input switch flags.	
/// </summary>
[Flags]
public enum InputSwitchFlags : byte
{
	/// <summary>
	/// Resistance 1 - Alarm condition is open.
	/// </summary>
	Resistance1NormallyOpen = 0x01,
	/// <summary>
	/// Resistance 2 - Sealed condition is open.
	/// </summary>
	Resistance2NormallyOpen = 0x02,
	/// <summary>
	/// Resistance 3 - Range Reduction condition is open.
	/// </summary>
	Resistance3NormallyOpen = 0x04,
	/// <summary>
	/// Resistance n is bit n - 1, so Resistance4 is 0x08 and Resistance5 is 0x10; bits 0x20 to 0x80
	/// have no name.
	/// </summary>
	Resistance4NormallyOpen = 0x08,
	Resistance5NormallyOpen = 0x10,
}

/// <summary>
/// input type enum.
/// </summary>
public enum InputType : int
{
	/// <summary>
	/// Based on int with values 0 to 3, and Digital (0) is what an unset field holds.
	/// </summary>
	Digital = 0,
	Analog = 1,
	PulseCount = 2,
	DynamicUserInput = 3,
}

	/// <summary>
	/// Macro action enum.
	/// </summary>
	public enum MacroActionType : ushort
	{
		/// <summary>
		/// General
		/// </summary>
		FirstGeneralList = 0x0000,
		/// <summary>
		/// EmptyAction and FirstGeneralList share 0. Enum.ToString on 0 may return either name, and
		/// comparisons cannot tell them apart.
		/// </summary>
		EmptyAction = 0x0000,
		SetTrigger = 0x0001,
		/// <summary>
		/// The general block ends at 0x00FF. Each later category takes the next 0x100 block, with
		/// its First marker at 0xNN00 and its Last marker at 0xNNFF.
		/// </summary>
		LastGeneralList = 0x00FF,

		/// <summary>
		/// Input
		/// </summary>
		FirstInputActionListItem = 0x0100,
		/// <summary>
		/// The input block has only its two markers, so no input action is named between 0x0100 and
		/// 0x01FF.
		/// </summary>
		LastInputActionListItem = 0x01FF,

		/// <summary>
		/// Output
		/// </summary>
		FirstOutputActionListItem = 0x0200,
		/// <summary>
		/// Output actions start one above their First marker, at 0x0201, so the marker value 0x0200
		/// is not itself an action.
		/// </summary>
		ActivateOutput = 0x0201,
		DeactivateOutput = 0x0202,
		ActivateOutputOnInputActive = 0x0203,
		DeactivateOutputOnInputRestore = 0x0204,
		LastOutputActionListItem = 0x02FF,

		/// <summary>
		/// Area
		/// </summary>
		FirstAreaActionListItem = 0x0300,
		/// <summary>
		/// An action's category is its high byte. ArmArea is 0x0301, and 0x0301 &gt;&gt; 8 = 3,
		/// which lies inside FirstAreaActionListItem 0x0300 to LastAreaActionListItem 0x03FF.
		/// </summary>
		ArmArea = 0x0301,
		DisarmArea = 0x0302,
		PartialArmArea = 0x0303,
		ChangeAreaModeAndRestoreAllInputsAndOutputsInArea = 0x0304,
		RestoreAllInputsAndOutputsInArea = 0x0305,
		LastAreaActionListItem = 0x03FF,

		/// <summary>
		/// Device
		/// </summary>
		FirstDeviceActionListItem = 0x0400,
		/// <summary>
		/// Like the input block, the device, reader, door, ARC, time schedule, calendar and user
		/// blocks (0x0400 to 0x0AFF) contain only their First and Last markers.
		/// </summary>
		LastDeviceActionListItem = 0x04FF,

		/// <summary>
		/// Reader
		/// </summary>
		FirstReaderActionListItem = 0x0500,
		LastReaderActionListItem = 0x05FF,

		/// <summary>
		/// Door
		/// </summary>
		FirstDoorActionListItem = 0x0600,
		LastDoorActionListItem = 0x06FF,

		/// <summary>
		/// Arc
		/// </summary>
		FirstArcActionListItem = 0x0700,
		LastArcActionListItem = 0x07FF,

		/// <summary>
		/// Time schedule
		/// </summary>
		FirstTimeScheduleActionListItem = 0x0800,
		LastTimeScheduleActionListItem = 0x08FF,

		/// <summary>
		/// Calendar
		/// </summary>
		FirstCalendarActionListItem = 0x0900,
		LastCalendarActionListItem = 0x09FF,

		/// <summary>
		/// User
		/// </summary>
		FirstUserActionListItem = 0x0A00,
		LastUserActionListItem = 0x0AFF,

		/// <summary>
		/// Last Item
		/// </summary>
		LastMacroActionType = 0x1FFF,
	}

	/// <summary>
	/// Macro condition operator enum.
	/// </summary>
	public enum MacroConditionOperatorEnum : byte
	{
		/// <summary>
		/// Values start at 1, so 0, which an unset field holds, has no operator name.
		/// </summary>
		Or = 1,
		And = 2,
		Then = 3,
	}

	/// <summary>
	/// Macro condition paranethesis enum.
	/// </summary>
	public enum MacroConditionParenthesisEnum : byte
	{
		/// <summary>
		/// NoParanethesis is 0, so a condition left at its default has no parenthesis.
		/// </summary>
		NoParanethesis = 0,
		OpenParanethesis = 1,
		CloseParanethesis = 2,
	}

	/// <summary>
	/// Macro condition trigger enum.
	/// </summary>
	public enum MacroConditionTriggerEnum : byte
	{
		/// <summary>
		/// LevelTriggered is 0, so it is the trigger kind when no value has been set.
		/// </summary>
		LevelTriggered = 0,
		EdgeTriggered = 1,
	}
}
