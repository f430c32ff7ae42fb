/*
 * Defines view-side status models for device nodes. DeviceNodeEventViewItem describes one event,
 * with its identifiers and a DeviceNodeViewItemStatus. That status holds one slot per node kind
 * (input, output, power, door, and so on), and each slot is a plain holder class. Only
 * CellularNetworkStatus and Input.LatchingStatus set defaults, and only LatchingStatus computes
 * anything. DeviceNodeSelection pairs a node index with an output status.
 */
using System;
using BLEApp.CrossPlatform.Model.Device;

namespace BLEApp.CrossPlatform.View.Models
{
	/// <summary>
	/// Only the code that sets the fields decides which ones are filled for a given event; nothing
	/// here checks them against NodeType or EventSubtype.
	/// </summary>
	public class DeviceNodeEventViewItem
	{
		public DateTime Date { get; set; }

        public DeviceNodeType NodeType { get; set; }

        public string Name { get; set; }

        public long LogicalId { get; set; }

		public long ReaderId { get; set; }

		public long DoorId { get; set; }

        public long AreaId { get; set; }

		public long KeypadId { get; set; }

		public string CardNumber { get; set; }

		public bool AreaDuressRestore { get; set; }

        public ushort ServiceID { get; set; }

		public ushort PathID { get; set; }

        public bool Online { get; set; }

        public bool OnPrimary { get; set; }

        public long ConfigurationId { get; set; }

        /// <summary>
        /// Refers to the node that raised the event, alongside the copied identifiers above.
        /// </summary>
        public DeviceNode Node { get; set; }

        public ushort ConfigurationChangeNodeType { get; set; }

        public ushort ConfigurationChangeNodeId { get; set; }

        /// <summary>
        /// Stays null until a caller assigns it, because there is no constructor.
        /// </summary>
        public DeviceNodeViewItemStatus Status { get; set; }

        public long EventId { get; set; }

        public bool IsSynchronized { get; set; }

        public DeviceEventSubtype EventSubtype { get; set; } 
	}

    public class CellularNetworkStatus
    {
        /// <summary>
        /// A new instance reads as offline, with no signal, no network generation, an empty
        /// operator and an unknown SIM, until real values are written.
        /// </summary>
        public CellularNetworkStatus()
        {
            NetworkState = CellularState.Offline;
            NetworkSignalStrength = NetworkSignalStrength.NoNetwork;
            NetworkGeneration = NetworkGeneration.NoGeneration;
            // Starts as an empty string rather than null, so string members can be called on it
            // before it is set.
            NetworkOperator = "";
            ActiveSim = LORVEVIK.Embedded.Messaging.S1000.GprsActiveSimType.Unknown;
        }

        public CellularState NetworkState { get; set; }
        public NetworkGeneration NetworkGeneration { get; set; }
        public NetworkSignalStrength NetworkSignalStrength { get; set; }
        public string NetworkOperator { get; set; }
        public LORVEVIK.Embedded.Messaging.S1000.GprsActiveSimType ActiveSim { get; set; }
    }

    /// <summary>
    /// TemperatureFailed is kept apart from Temperature, so a reading of 0 does not by itself mean
    /// the sensor failed.
    /// </summary>
    public class Sensor
    {
        public SensorState SensorStatus { get; set; }
        public int Temperature { get; set; }
        public bool TemperatureFailed { get; set; }
    }

    public class Power
    {
        public PowerState PowerStatus { get; set; }
        public int Voltage { get; set; }
        public int Current { get; set; }
        public LORVEVIK.Embedded.Messaging.S1000.BatteryTypes BatteryType { get; set; }
        public byte batteryLevel { get; set; }
        public bool BatteryOk { get; set; }
        public bool batteryChargeFlag { get; set; }
        public bool batteryChargerOk { get; set; }
    }

    public class MainController
    {
        public DeviceEventSubtype Subtype { get; set; }
        public LORVEVIK.Embedded.Messaging.S1000.OperatorAccessType OperatorAccessStatus { get; set; }
        public string Source { get; set; }
        public bool Online { get; set; }
        public LORVEVIK.Embedded.Messaging.S1000.ControllerRestartReason RestartReason { get; set; }
        public byte PowerACState { get; set; }
    }

    public class Expansion
    {
        public ExpansionState ExpansionStatus { get; set; }
        public LORVEVIK.Embedded.Messaging.S1000.ExpansionType ConnectedTo { get; set; }
    }

    /// <summary>
    /// Subtype is a public field while the other members are properties.
    /// </summary>
    public class Area
    {
        public DeviceEventSubtype Subtype;
        public LORVEVIK.Embedded.Messaging.S1000.AreaState AreaStatus { get; set; }
        public LORVEVIK.Embedded.Messaging.S1000.AreaArmPendingState AreaArmPendingStatus { get; set; }
        public string AreaName { get; set; }
    }

    public class Door
	{
		public LORVEVIK.Embedded.Messaging.S1000.DoorOperationState Status;
		public DeviceEventSubtype Subtype;		
		public string Name;
		public bool Locked;
		public bool Unlocked;
		public bool Open;
		public bool IsRestored;
	}

	/// <summary>
	/// Status, Subtype and Name are fields. latchingStatus is a property with no default, so it
	/// stays null until assigned.
	/// </summary>
	public class Input
	{
		// latching status
		public class LatchingStatus
		{
			// default constructor
			public LatchingStatus()
			{
				// All three channels start NotLatched, so SuspectAlarm and Latched both return
				// false on a new instance.
				inputAlarmLatched = LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.NotLatched;
				inputTamperLatched = LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.NotLatched;
				inputFaultLatched = LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.NotLatched;
			}

			// latching status
			public LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus inputAlarmLatched { get; set; }
			public LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus inputTamperLatched { get; set; }
			public LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus inputFaultLatched { get; set; }

			// suspect alarm check
			public bool SuspectAlarm()
			{
				// True if any one channel holds SuspectAlarmActivation. For example, alarm
				// NotLatched, tamper SuspectAlarmActivation and fault NotLatched gives true.
				return (inputAlarmLatched == LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.SuspectAlarmActivation) ||
					(inputTamperLatched == LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.SuspectAlarmActivation) ||
					(inputFaultLatched == LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.SuspectAlarmActivation);
			}

			// latched check
			public bool Latched()
			{
				// The same any-channel test, but against ConfiguredToBeLatched. A channel in
				// SuspectAlarmActivation does not count here, so both methods return true only
				// when different channels hold those two values.
				return (inputAlarmLatched == LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.ConfiguredToBeLatched) ||
					(inputTamperLatched == LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.ConfiguredToBeLatched) ||
					(inputFaultLatched == LORVEVIK.Embedded.Messaging.S1000.AlarmLatchStatus.ConfiguredToBeLatched);
			}
		}        

		public LORVEVIK.Embedded.Messaging.S1000.InputState Status;
		public DeviceEventSubtype Subtype;
		public string Name;
		public LatchingStatus latchingStatus { get; set; }

	}

	public class Output
	{
		public OutputNodeStatus Status { get; set; }
        public string Name { get; set; }
	}

	public class EthernetPort
	{
		public DeviceEventSubtype Subtype;
		public EthernetPortState Status { get; set; }
	}

	/// <summary>
	/// Nothing is initialized here, so the class-typed slots (Input, Output, Sensor, Power,
	/// Expansion, MainController, Area, EthernetPort, CellularNetworkStatus, Door) are null until
	/// filled.
	/// </summary>
	public class DeviceNodeViewItemStatus
    {
		public Input InputStatus { get; set; }
		public Output OutputStatus { get; set; }
		public Sensor SensorStatus { get; set; }
		public PortState PortStatus { get; set; }
        public ModuleState ModuleStatus { get; set; }
        public CardState CardStatus { get; set; }
        public TamperState TamperStatus { get; set; }
        public Power PowerStatus { get; set; }
        public Expansion ExpansionStatus { get; set; }
        public MainController Controller { get; set; }
        public Area AreaStatus { get; set; }
        public EthernetPort EthernetPortStatus { get; set; }
        public CellularNetworkStatus CellularStatus { get; set; }
        public WifiSignalLevelState WifiLevel { get; set; }
        public Door DoorStatus { get; set; }


        public AnalogValue AnalogInputStatus { get; set; }
    }

	/// <summary>
	/// Ties an output status to a node by its position index.
	/// </summary>
	public class DeviceNodeSelection
	{
		public int NodeIndex { get; set; }
		public OutputNodeStatus OutputStatus { get; set; }
    }
}
