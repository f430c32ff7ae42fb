/*
 * Holds, in one flat record, every value that any device message may report about a node: input,
 * area, power supply, network port, door, configuration and resource limit data. Each instance
 * carries one event and is keyed by EventId, marked with the SQLite PrimaryKey attribute, so it
 * can be stored as a table row. Which fields mean anything depends on NodeType and on the message
 * that filled them; the rest keep their defaults. The constructor stamps the creation time and
 * gives a few fields non-default starting values, and ToString builds a short identifying line
 * from the key fields.
 */
using System;

using LORVEVIK.Embedded.Messaging.S1000;
using SQLite;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using LORVEVIK.Embedded.Messaging.S1000.Events;


namespace BLEApp.CrossPlatform.Model.Device
{
    /// <summary>
    /// The setters do no range or consistency checks, so the object accepts whatever mix of values
    /// a caller writes into it.
    /// </summary>
    public class DeviceNode
    {
        // the value that is given to the proprerty 'LogicalId' is irrelevant, but the value range is important
        // because it is used in the 'ExpandableTreeView' to determine whether the user clicked on a node for
        // which a message has to be sent. If there is an overlapping in the logical Ids of the different node
        // types then the reply message may not be sent.
        public static readonly ushort DeviceLogicalID = 65535;

        /// <summary>
        /// Only Date, NetworkOperatorName and inputType are set here; the other fields start at
        /// their language defaults or their property initializers.
        /// </summary>
        public DeviceNode()
        {
            // DateTime.Now is local time taken when the object is built, not when the device
            // raised the event, unless a caller overwrites Date later.
            Date = DateTime.Now;
            // Starting with an empty string keeps this field non-null by default, while the other
            // string fields, such as IPAddress or ModemModel, still start as null.
            NetworkOperatorName = "";
            // Digital is the starting input type, so a node that never receives an input message
            // still reports a defined type rather than the enum's zero value.
            inputType = InputType.Digital;
        }

        public S1000DeviceType Owner { get; set;}

        /// <summary>
        /// -1 is the starting value until a parent id is assigned, which lets callers tell an unset
        /// parent apart from an id of 0.
        /// </summary>
        public int OnParentId { get; set; } = -1;

        /// <summary>
        /// The backing field is protected, so a derived class can change the index directly without
        /// going through the NodeIndex setter; it also starts at -1 until set.
        /// </summary>
        protected int _nodeIndex = -1;
        public int NodeIndex
        {
            get { return _nodeIndex; } 
            set { _nodeIndex = value; }
        }

        /// <summary>
        /// As the primary key, EventId must be unique per stored row; a second row with the same
        /// value clashes with the existing one.
        /// </summary>
        [PrimaryKey]
        public long EventId { get; set; }
        public DateTime Date { get; set; }
        public DeviceNodeType NodeType { get; set; }
        /// <summary>
        /// Being an int, this property holds the ushort value 65535 of DeviceLogicalID without
        /// wrapping, alongside the logical ids of the other node types.
        /// </summary>
        public int LogicalId { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Starts at -1 so that "no user or pin given" is distinct from index 0.
        /// </summary>
        public int PinId { get; set; } = -1; // can be an user id, or an area pin index

        public OutputNodeStatus OutputStatus { get; set; }

        public bool tamperActive { get; set; }
        public DeviceEventSubtype EventSubtype { get; set; }
        public DeviceAlarmType AlarmType { get; set; }

        // Input Message
        public InputType inputType { get; set; }
        public ushort inputArea { get; set; }

        public InputState inputState { get; set; }

        public uint inputResistance { get; set; }
        public bool inputIsolated { get; set; }
        public bool inputInhibited { get; set; }

        // Analog Input Message
        public short AnalogInputValue { get; set; }
        public ushort AnalogInputSensorType { get; set; }

        // self-test
        public bool InputSelfTestRestore { get; set; }
        public byte InputSelfTestFailReason { get; set; }

        // input alarm latched
        public AlarmLatchStatus inputAlarmLatched { get; set; }
        // input tamper latched
        public AlarmLatchStatus inputTamperLatched { get; set; }
        //input fault latched
        public AlarmLatchStatus inputFaultLatched { get; set; }

        //analog input alarmed
        public bool AnalogInputAlarmed { get; set; }

        // area status message
        public AreaState areaState { get; set; }
        public AreaSubState areaMode { get; set; }
        public ArmAreaPendingType armAreaPendingType { get; set; }

        /// <summary>
        /// Unlike the other bool flags, which default to false, this one starts as true.
        /// </summary>
        public bool UserDBRestored { get; set; } = true;


        // area events
        public bool AreaDuressRestore { get; set; }
        public bool AreaConfirmedAlarm {get; set;}

        public bool AreaModeChangeSuccess { get; set; }

        public AreaState NewAreaMode {
            get; set;
        }
        public AreaFailedToArmReason FailedToArmReason
        {
            get;
            set; 
        }

         public bool ControllerUsingNormalConfig { get; set; }

        public bool GPRSSignalFailed
        {
            get;
            set;
        }

        public bool DeviceSubstitutionStatus
        {
            get;
            set;
        }

        public SelfTestStatus STStatus { get; set; }

        //  self-test behavior
        public SelfTestBehavior STBehavior { get; set; }

        public bool FloorSelectionFail 
        {
            get;
            set;
        }

        public ushort ServiceID {
            get;
            set;
        }
        public ushort PathID
        {
            get;
            set;
        }

        public int Temperature{ get; set; }

        public bool TemperatureFailed
        {
            get;
            set;
        }

        // power supply message
        public BatteryTypes batteryTypes { get; set; }

        /// <summary>
        /// The voltage and current values are plain ints, stored as received with no scaling or
        /// unit conversion in this class.
        /// </summary>
        public int voltageInput 
        {
            get;
            set;
        }

        public int voltageMain
        {
            get;
            set;
        }

        public int voltageBattery
        {
            get;
            set;
        }

        public int voltageBatteryCurrent
        {
            get;
            set;
        }

        public int batteryCapacity
        {
            get;
            set;
        }

        public bool batteryChargeFlag
        {
            get;
            set;
        }

        /// <summary>
        /// A byte, so the level is limited to 0 through 255.
        /// </summary>
        public byte batteryLevel
        {
            get;
            set;
        }

        public bool batteryOkStatus
        {
            get;
            set;
        }

        public bool batteryChargerOkStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as a raw byte rather than an enum, so its values carry no named meaning here.
        /// </summary>
        public byte powerSupplyACStatus
        {
            get;
            set;
        }

        public ExpansionType expansionSlot { get; set; }

        // validation
        public UserCredentialType CredentialType { get; set; }
        /// <summary>
        /// The uint type keeps UserId apart from PinId, which is a signed int with -1 as its unset
        /// value.
        /// </summary>
        public uint UserId { get; set; }
        public ushort ReaderLogicalId { get; set; }
        public string CardNumber { get; set; }
        
        public ushort KeypadLogicalId { get; set; }
        public ushort DoorLogicalId { get; set; }
        public ushort AreaLogicalId { get; set; } // Area Logical Id from S1000

        public OperatorAccessType AccessType { get; set; }
        public OperatorAccessEventSource OperatorAccessSource { get; set; }

        public bool Online { get; set; }
        public bool OnPrimary { get; set; }

        // configuration defaulted & invalid message
        public long ConfigurationId { get; set; }
        public ConfigurationDefaultReason ConfigDefaultedReason { get; set; }
        public ConfigurationInvalidErrorType ConfigError { get; set; }
        public ushort ConfigurationNodeId { get; set; }
        public ushort ConfigurationType { get; set; }

        // configuration status message
        public ConfigurationUploadStatus ConfigUploadStatus { get; set; }

        // controller restart
        public ControllerRestartReason RestartReason { get; set; }

        // Ethernet Port
        // Ethernet Port State message
        public bool EthernetPortState { get; set; }
        public ushort EthernetPortInterfaceIndex { get; set; }
        /// <summary>
        /// The address fields are plain strings; nothing here parses or checks their format.
        /// </summary>
        public string IPAddress { get; set; }
        public string IPSubnetMask { get; set; }
        public string GatewayIPAddress { get; set; }
        public string MACAddress { get; set; }
        public string DNS1 { get; set; }
        public string DNS2 { get; set; }
        public string DNS3 { get; set; }

        // Bluetooth Module State
        public bool BleModuleState { get; set; }

        // Cellular Port
        // Cellular Module Status
        public bool CellularPortEnabled { get; set; }
        public GprsNetworkSignalStrength CellularNetSignalStrength { get; set; }
        public byte CellularSignalQualityMeasure { get; set; }
        public GprsActiveSimType SimType { get; set; }
        /// <summary>
        /// Already set to an empty string by the constructor.
        /// </summary>
        public string NetworkOperatorName { get; set; }
        public GprsAccessTechnology CellularNetGeneration { get; set; }
        public string ModemModel { get; set; }
        public string ModemFWVersion { get; set; }
        public GprsPortKnownFailureCode ModemFailureCode { get; set; }

        // Cellular Port state message
        public string ModemLocalIPAddress { get; set; }
        public ushort ModemPort { get; set; }
        public GprsSocketStatus ModemSocketStatus { get; set; }

        // Wireless
        public string WifiVersion { get; set; }
        // Wireless Module Status
        public WirelessConnectionStatus WirelessStatus { get; set; }
        public WifiSignalStrengthStatus WifiStatus { get; set; }

        // Door State
        public DoorOperationState DoorState{ get; set; }
        public bool DoorLocked { get; set; }
        public bool DoorUnlocked{ get; set; }
        public bool DoorOpen{ get; set; }

        public bool RestoredDoorFlag { get; set; }

        // maximum device resources message
        public int MaxLogicalInputs { get; set; }
        public int MaxLogicalOutputs{ get; set; }
        public int MaxCardHolders{ get; set; }
        public int MaxMacroBlocks{ get; set; }
        public int MaxTimeSchedules{ get; set; }
        public int MaxLogicalAreas{ get; set; }
        public int MaxLogicalReaders{ get; set; }
        public int MaxLogicalDoors{ get; set; }
        public int MaxLogicalKeypads{ get; set; }
        public int MaxLogicalDevices{ get; set; }
        public int MaxUserId{ get; set; }
        public int MaxUserPin{ get; set; }
        public int MaxUserGroups{ get; set; }
        public int MaxUserAccessProfiles{ get; set; }
        public int MaxCalendarEntries{ get; set; }
        public int MaxArcs{ get; set; }



        /// <summary>
        /// Only LogicalId, NodeType, NodeIndex and EventId appear in the text. For example, a fresh
        /// node whose LogicalId and EventId are still 0 gives "DeviceNode. id=0,
        /// Type=&lt;NodeType&gt;, nodeIdx=-1. EventId=0", where &lt;NodeType&gt; is the enum's
        /// default name.
        /// </summary>
        public override string ToString()
        {
            return String.Format("DeviceNode. id={0}, Type={1}, nodeIdx={2}. EventId={3}", LogicalId, NodeType, NodeIndex, EventId);
        }

    }
}
