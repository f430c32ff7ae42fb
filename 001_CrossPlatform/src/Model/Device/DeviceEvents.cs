/*
 * Keeps one node's view of a controller's hardware, such as an input, output, tamper, temperature
 * sensor, power supply, port, door, area or the controller itself, and updates it from incoming
 * status messages and events. OnDeviceStatusReceived and OnDeviceEventReceived both switch on the
 * message's DataType and cast it to the matching concrete type. They copy its fields into this
 * node when the node type, and in most cases the logical ID, match. Cases that set returnVal give
 * back _nodeIndex, so the caller knows which entry changed; the rest return -1. InitiWithEvent
 * builds a node from a single event: it sets the identity fields from the event type, then replays
 * the event through OnDeviceEventReceived with _initFromEvent raised. Some messages also push
 * state into the BrireliaSiteService and S1000Controller singletons.
 */
using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Events;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using static LORVEVIK.Embedded.Messaging.S1000.Status.StatusPairLists;
using Mobile.Common.Services.Sockets;
using BLEApp.CrossPlatform.Services;

namespace BLEApp.CrossPlatform.Model.Device
{
    /// <summary>
    /// Implementation of DeviceNode
    /// </summary>
    public class DeviceNodeImpl : DeviceNode
    {
        /// <summary>
        /// Sets only the node type and output state. The index and logical ID are left as they are,
        /// and InitiWithEvent can overwrite the type and logical ID later from an event.
        /// </summary>
        public DeviceNodeImpl()
        {
            NodeType = DeviceNodeType.Input;
            OutputStatus = OutputNodeStatus.Off;
        }

        /// <summary>
        /// index is the value the two update methods return when this node changes. logicalId is
        /// compared with each message's LogicalId to decide whether the message belongs to this
        /// node.
        /// </summary>
        public DeviceNodeImpl(int index, DeviceNodeType type, int logicalId)
        {
            _nodeIndex = index;
            NodeType = type;
            OutputStatus = OutputNodeStatus.Off;
            LogicalId = logicalId;
        }

        /// <summary>
        /// Called when any device status is received
        /// </summary>
        /// <param name="statusMsg">Status</param>
        /// <returns>Return the index in the device collection if it's updated, otherwise return -1</returns>
        public int OnDeviceStatusReceived(MessageDataStatusBase statusMsg)
        {
            // Starts at -1, meaning "not applied to this node". Only the cases below that assign
            // _nodeIndex change the result, so a case that stores fields but skips that assignment
            // still returns -1.
            int returnVal = -1;
            // Each case casts to the concrete status class named by DataType with 'as' and then
            // guards on NodeType and/or LogicalId. The same message can therefore be offered to
            // many nodes, and only the matching ones take its values.
            switch(statusMsg.DataType)
            {
                case SerializedDataType.ControllerDomainStatus:
                {
                    // The domain status carries two lists. Expansions feeds the three expansion
                    // node types, and ArcConnections feeds the site connection state further down.
                    LORVEVIK.Embedded.Messaging.S1000.Status.ControllerDomainStatus status = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.ControllerDomainStatus;
                    List<LORVEVIK.Embedded.Messaging.S1000.Status.StatusPairLists.ExpansionPair> expansions = status.Expansions;
                    // Expansion nodes pick their entry by position, not by logical ID: Expansion1
                    // reads index 0, Expansion2 index 1, Expansion3 index 2. The list must hold at
                    // least that many entries. For example, an Expansion2 node copies
                    // expansions[1].Type into expansionSlot and reports its index.
                    if (NodeType == DeviceNodeType.Expansion1)
                    {
                        expansionSlot = expansions[0].Type;
                        returnVal = _nodeIndex;
                    }
                    else if (NodeType == DeviceNodeType.Expansion2)
                    {
                        expansionSlot = expansions[1].Type;
                        returnVal = _nodeIndex;
                    }
                    else if (NodeType == DeviceNodeType.Expansion3)
                    {
                        expansionSlot = expansions[2].Type;
                        returnVal = _nodeIndex;
                    }

                    // The ARC connection list is read for every node type, but it is only used
                    // when the status's LogicalId equals this node's.
                    List<ArcConnectionPair> arcConnList = status.ArcConnections;

                    if (status.LogicalId == LogicalId)
                    {
                        // Both flags are OR-ed across all pairs. Take a list of (Online false,
                        // ConnectedOnPrimary false) and (Online true, ConnectedOnPrimary false):
                        // the result is online true and onPrimary false. An empty list leaves both
                        // false, which reports Offline.
                        bool online = false;
                        bool onPrimary = false;
                        foreach (var arcConnectionPair in arcConnList)
                        {
                            if (arcConnectionPair.Online)
                                online = true;

                            if (arcConnectionPair.ConnectedOnPrimary)
                                onPrimary = true;
                        }
                        // Pushes the aggregated state to the shared site service. This branch does
                        // not touch returnVal, so the result depends only on the expansion check
                        // above.
                        BrireliaSiteService.Instance.UpdateDeviceStatus(online ? BrireliaSiteStatus.Connected : BrireliaSiteStatus.Offline, onPrimary);
                    }

                    break;
                }
                case SerializedDataType.InputStatus:
                {
                    var status = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.InputStatus;
                    // Input status applies only to Input nodes with the same logical ID. Area,
                    // state and resistance are copied as delivered.
                    if (NodeType == DeviceNodeType.Input && status.LogicalId == LogicalId)
                    {
                        inputArea = status.Area;
                        inputState = status.State;
                        inputResistance = status.Resistance;
                        // Isolated and inhibited are reduced to booleans: any alarm type other
                        // than None counts as true.
                        inputIsolated = status.IsolatedAlarms != InputAlarmType.None ? true : false;
                        inputInhibited = status.InhibitedAlarms != InputAlarmType.None ? true : false;
                        returnVal = _nodeIndex;
                    }
                    break;
                }

                case SerializedDataType.AnalogInputStatus:
                    {
                        var status = statusMsg as AnalogInputStatus;
                        // Analog input status is matched by logical ID alone, with no NodeType
                        // check. Any node with that ID takes the analog value and sensor type and
                        // reports its index.
                        if (LogicalId == status.LogicalId)
                        {
                            AnalogInputValue = status.AnalogValue;
                            AnalogInputSensorType = status.SensorType;
                            returnVal = _nodeIndex;
                        }
                        break;
                    }

                case SerializedDataType.OutputStatus:
                {
                    var status = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.OutputStatus;
                    if (NodeType == DeviceNodeType.Output && status.LogicalId == LogicalId)
                    {
                        // The output's Active flag is mapped onto the two-state OutputNodeStatus
                        // enum: true gives On and false gives Off.
                        OutputStatus = status.Active ? OutputNodeStatus.On : OutputNodeStatus.Off;
                        returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.TamperStatus:
                {
                    var tamper = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.TamperStatus;
                    // Tamper state is taken only by Tamper nodes with the matching logical ID.
                    if (NodeType == DeviceNodeType.Tamper && tamper.LogicalId == LogicalId)
                    {
                        tamperActive = tamper.Active;
                        returnVal = _nodeIndex;
                    }
                    break;
                }

                case SerializedDataType.TemperatureStatus:
                {
                    // Any of the three sensor node types accepts the temperature status, with no
                    // logical ID check. GetTemperature then picks the reading whose location
                    // matches this node's type and also sets TemperatureFailed.
                    if (NodeType == DeviceNodeType.SensorOnCPU || NodeType == DeviceNodeType.SensorOnBoard || NodeType == DeviceNodeType.SensorExternal)
                    {
                        var temperature = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.TemperatureStatus;
                        Temperature = GetTemperature(temperature.Temperature);
                        returnVal = _nodeIndex;
                    }
                    break;
                }

                case SerializedDataType.AreaStatus:
                {
                    var status = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.AreaStatus;
                    // Area status is matched by logical ID only. It copies state, mode and the
                    // arm-pending status that ArmPendingEvent also writes.
                    if (LogicalId == status.LogicalId)
                    {
                        areaState = status.State;
                        areaMode = status.Mode;
                        armAreaPendingType = status.ArmPendingStatus;
                        returnVal = _nodeIndex;
                    }
    
                    break;
                }
                case SerializedDataType.ControllerPowerStatus:
                {
                    // Both power node types take the same controller power status without a
                    // logical ID check, so they end up holding identical battery and voltage
                    // fields.
                    if (NodeType == DeviceNodeType.PowerInputVoltage || NodeType == DeviceNodeType.PowerBatterySupply)
                    {
                        var power = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.ControllerPowerStatus;
                        batteryTypes = power.BatteryType;
                        batteryCapacity = power.BatteryCapacity;
                        batteryLevel = power.BatteryLevel;
                        batteryChargeFlag = power.BatteryCharging;
                        // The battery and charger count as OK only while their fail latch is
                        // NotLatched. Any other latch status makes them false.
                        batteryOkStatus = power.BatteryFailLatchStatus == AlarmLatchStatus.NotLatched;
                        batteryChargerOkStatus = power.BatteryChargerFailLatchStatus == AlarmLatchStatus.NotLatched;
                        // Copies the voltage and current readings by reading type. See
                        // UpdatePowerStatus for how missing or repeated readings behave.
                        UpdatePowerStatus(power.PowerSupplyReadings);
                        returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.DeviceStatus:
                {
                    var status = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.DeviceStatus;
                    // Device status updates Online only for expansion nodes whose logical ID
                    // matches. This case does not set returnVal, so it returns -1.
                    if (NodeType == DeviceNodeType.Expansion1 || NodeType == DeviceNodeType.Expansion2 || NodeType == DeviceNodeType.Expansion3)
                    {
                        if (LogicalId == status.LogicalId)
                        {
                            Online = status.Online;
                        }
                    }
                    break;
                }
                
                case SerializedDataType.EthernetPortStatus:
                {
                    // Every PortEthernet node takes this status, with no logical ID check. The
                    // addresses and DNS servers are stored as strings through ToString, and the
                    // MAC address is stored as delivered.
                    if (NodeType == DeviceNodeType.PortEthernet)
                    {
                        var ethernetPortStatus = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.EthernetPortStatus;

                        EthernetPortState = ethernetPortStatus.EthernetCableStatus;
                        IPAddress = ethernetPortStatus.IPAddress.ToString();
                        IPSubnetMask = ethernetPortStatus.Mask.ToString();
                        GatewayIPAddress = ethernetPortStatus.DefaultGateway.ToString();
                        MACAddress = ethernetPortStatus.MACAddress;

                        DNS1 = ethernetPortStatus.DomainNameServer1.ToString();
                        DNS2 = ethernetPortStatus.DomainNameServer2.ToString();
                        DNS3 = ethernetPortStatus.DomainNameServer3.ToString();

                        returnVal = _nodeIndex;
                    }
                    break;
                }

                case SerializedDataType.BleStatus:
                {
                    // Only Module nodes take the BLE module state. No logical ID check is made.
                    if (NodeType == DeviceNodeType.Module)
                    {
                        var bleStatus = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.BleStatus;
                        BleModuleState = bleStatus.BleModuleStatus;
                       returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.GprsPortStatus:
                {
                    // Only GPRSCard nodes take the cellular status. It copies the cellular, Wi-Fi,
                    // SIM, network operator and modem fields in one pass, with no logical ID
                    // check.
                    if (NodeType == DeviceNodeType.GPRSCard)
                    {
                        var gprsPortStatus = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.GprsPortStatus;
                        CellularPortEnabled = gprsPortStatus.GprsPortEnabled;
                        CellularNetSignalStrength = gprsPortStatus.SignalStrength;
                        CellularNetGeneration = gprsPortStatus.AccessTechnology;
                        CellularSignalQualityMeasure = gprsPortStatus.SignalQualityMeasure;
                        WirelessStatus = gprsPortStatus.WirelessStatus;
                        WifiVersion = gprsPortStatus.WiFiFirmwareVersion;
                        WifiStatus = gprsPortStatus.WifiStatus;

                        SimType = gprsPortStatus.ActiveSim;
                        NetworkOperatorName = gprsPortStatus.NetworkOperator;
                        // The modem's local IP address is kept as a string, like the Ethernet
                        // addresses above, while the port number stays numeric.
                        ModemLocalIPAddress = gprsPortStatus.LocalIPAddress.ToString();
                        ModemPort = gprsPortStatus.LocalPortNumber;

                        ModemSocketStatus = gprsPortStatus.ModemSocketStatus;

                        ModemModel = gprsPortStatus.ModemModel;
                        ModemFWVersion = gprsPortStatus.ModemFWVersion;

                        ModemFailureCode = gprsPortStatus.ModemFailureCode;

                        returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.DoorStatus:
                {
                    var status = statusMsg as DoorStatus;
                    // Door status applies only to Door nodes with the matching logical ID.
                    if (NodeType == DeviceNodeType.Door && LogicalId == status.LogicalId)
                    {
                        // DoorState must be assigned first, because the next two lines read it.
                        DoorState = status.State;
                        // Locked or unlocked is true if either the message flag says so or the
                        // operation state is the matching permanent state. For example, DoorLocked
                        // false with state LockedPermanently still gives DoorLocked true.
                        DoorLocked = status.DoorLocked ||  (DoorState == DoorOperationState.LockedPermanently);
                        DoorUnlocked = status.DoorUnlocked || (DoorState == DoorOperationState.UnlockedPermanently);
                        returnVal = _nodeIndex;
                    }
                    break;

                }
                case SerializedDataType.ControllerFirmwareStatus:
                {
                   // Firmware status is only taken by a Controller node whose LogicalId equals
                   // DeviceNode.DeviceLogicalID. It is forwarded whole to the S1000Controller
                   // singleton instead of being stored here, and returnVal stays -1.
                   if (NodeType == DeviceNodeType.Controller && LogicalId == DeviceNode.DeviceLogicalID)
                   {
                       var status = statusMsg as LORVEVIK.Embedded.Messaging.S1000.Status.ControllerFirmwareStatus;
                       S1000Controller.Instance.UpdateControllerFirmwareStatus(status);
                   }
                   break;
                }
                
                // Status types not listed leave the node unchanged and return -1.
                default:
                    break;
            }

            return returnVal;
        }
        
        /// <summary>
        /// Scans the list for the first pair whose location matches this node's sensor type, copies
        /// its failed flag and returns its value. For example, a SensorOnBoard node given [Cpu 45,
        /// OnBoard 30] returns 30. If no pair matches, or the node is not a sensor, the result is 0
        /// and TemperatureFailed keeps its old value.
        /// </summary>
        private int GetTemperature(TemperatureList tempList)
        {
            if (NodeType == DeviceNodeType.SensorOnCPU)
            {
                foreach (var pair in tempList)
                    if (pair.Location == TemperatureLocationType.Cpu)
                    {
                        TemperatureFailed = pair.TemperatureFailed;
                        return pair.TemperatureValue;
                    }
            }
            if (NodeType == DeviceNodeType.SensorOnBoard)
            {
                foreach (var pair in tempList)
                    if (pair.Location == TemperatureLocationType.OnBoard)
                    {
                        TemperatureFailed = pair.TemperatureFailed;
                        return pair.TemperatureValue;
                    }
            }
            if (NodeType == DeviceNodeType.SensorExternal)
            {
                foreach (var pair in tempList)
                    if (pair.Location == TemperatureLocationType.External)
                    {
                        TemperatureFailed = pair.TemperatureFailed;
                        return pair.TemperatureValue;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Returns the event's temperature when the event's location matches this node's sensor
        /// type, otherwise 0.
        /// </summary>
        private int GetTemperatureFromEvent(TemperatureChangedEvent temperatureChangedEvent)
        {
            return IsSensorAt(temperatureChangedEvent.Location) ? temperatureChangedEvent.TemperatureValue : 0;
        }

        /// <summary>
        /// True only while InitiWithEvent replays its event through OnDeviceEventReceived. In that
        /// window the access and operator access branches also copy the event's AreaLogicalId into
        /// LogicalId.
        /// </summary>
        private bool _initFromEvent;

        /// <summary>
        /// Pairs each sensor node type with its one location. Any other node type gives false for
        /// every location.
        /// </summary>
        private bool IsSensorAt(TemperatureLocationType location)
        {
            return (NodeType == DeviceNodeType.SensorOnCPU && location == TemperatureLocationType.Cpu)
                || (NodeType == DeviceNodeType.SensorOnBoard && location == TemperatureLocationType.OnBoard)
                || (NodeType == DeviceNodeType.SensorExternal && location == TemperatureLocationType.External);
        }

        /// <summary>
        /// Each known reading type overwrites its own field. If a type appears twice, the later
        /// reading wins. Readings that are absent leave the previous value, and unknown types are
        /// ignored. The BatteryCurrent reading is stored in voltageBatteryCurrent.
        /// </summary>
        private void UpdatePowerStatus(PowerSupplyReadingList powers)
        {
            foreach (var reading in powers)
            {
                switch (reading.ReadingType)
                { 
                    case PowerSupplyReadingType.InputVoltage:
                        voltageInput = reading.Value;
                        break;
                    case PowerSupplyReadingType.MainVoltage:
                        voltageMain = reading.Value;
                        break;
                    case PowerSupplyReadingType.BatteryVoltage:
                        voltageBattery = reading.Value;
                        break;
                    case PowerSupplyReadingType.BatteryCurrent:
                        voltageBatteryCurrent = reading.Value;
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Called when any device event is received
        /// </summary>
        /// <param name="eventMsg">Event</param>
        /// <returns>Return the index in the device collection if it's updated, otherwise return -1</returns>
        public int OnDeviceEventReceived(MessageDataEventBase eventMsg)
        {
            // The same result rule as for status messages applies: _nodeIndex when a case marks
            // the node changed, otherwise -1. Several cases below store values without marking a
            // change.
            int returnVal = -1;

            // Besides copying values, some cases set EventSubtype. This matters most when the
            // method is replayed from InitiWithEvent, because it can complete the subtype there.
            switch (eventMsg.DataType)
            {
                case SerializedDataType.InputChangedEvent:
                {
                    var e = eventMsg as InputChangedEvent;
                    // The input changed event carries the alarm, tamper and fault latch statuses,
                    // which the input status message does not. It also sets EventSubtype to
                    // InputChanged.
                    if (NodeType == DeviceNodeType.Input && e.LogicalId == LogicalId)
                    {
                        EventSubtype = DeviceEventSubtype.InputChanged;
                        // The event's AreaLogicalId fills inputArea, the same field the status
                        // path fills from status.Area.
                        inputArea = e.AreaLogicalId;
                        inputState = e.CurrentState;
                        inputResistance = e.Resistace;
                        inputIsolated = e.IsolatedAlarms != InputAlarmType.None ? true : false;
                        inputInhibited = e.InhibitedAlarms != InputAlarmType.None ? true : false;
                        inputAlarmLatched = e.AlarmLatchStatus;
                        inputTamperLatched = e.TamperLatchStatus;
                        inputFaultLatched = e.FaultLatchStatus;
                        returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.AnalogInputChangedEvent:
                    {
                        var e = eventMsg as AnalogInputChangedEvent;
                        // Matched by logical ID alone, like the analog status. The values are
                        // copied but returnVal is not set.
                        if (LogicalId == e.LogicalId)
                        {
                            AnalogInputValue = e.AnalogValue;
                            AnalogInputSensorType = e.SensorType;
                        }
                        break;
                    }
                case SerializedDataType.OutputChangedEvent:
                {
                    var e = eventMsg as OutputChangedEvent;
                    // An output event is applied exactly as the output status is: Active maps to
                    // On or Off.
                    if (NodeType == DeviceNodeType.Output && e.LogicalId == LogicalId)
                    {
                        OutputStatus = e.Active ? OutputNodeStatus.On : OutputNodeStatus.Off;
                        returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.TamperActiveEvent:
                {
                    var e = eventMsg as TamperActiveEvent;
                    if (NodeType == DeviceNodeType.Tamper && e.LogicalId == LogicalId)
                    {
                        tamperActive = e.Active;
                        returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.TemperatureChangedEvent:
                {
                    // The node type must be a sensor, and IsSensorAt must also match the event's
                    // location. A SensorOnCPU node therefore ignores an OnBoard temperature event.
                    // No logical ID check is made.
                    if (NodeType == DeviceNodeType.SensorOnCPU || NodeType == DeviceNodeType.SensorOnBoard || NodeType == DeviceNodeType.SensorExternal)
                    {
                        var temperature = eventMsg as TemperatureChangedEvent;
                        if (IsSensorAt(temperature.Location))
                        {
                            // IsSensorAt has already passed here, so GetTemperatureFromEvent
                            // always returns the event's value on this path.
                            Temperature = GetTemperatureFromEvent(temperature);
                            returnVal = _nodeIndex;
                        }
                    }
                    break;
                }
                case SerializedDataType.TemperatureFailedEvent:
                {
                    // A failed sensor stores both the reported value and the failed flag when the
                    // location matches, but returnVal is not set.
                    if (NodeType == DeviceNodeType.SensorOnCPU || NodeType == DeviceNodeType.SensorOnBoard ||
                        NodeType == DeviceNodeType.SensorExternal)
                    {
                        var evt = eventMsg as TemperatureFailedEvent;
                        if (IsSensorAt(evt.Location))
                        {
                            Temperature = evt.TemperatureValue;
                            TemperatureFailed = evt.TemperatureFailed;
                        }
                    }
                    break;
                }
                case SerializedDataType.ControllerRestartedEvent:
                {
                    // Restart and defaulted reasons are stored by any Controller node, without a
                    // logical ID check.
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var e = eventMsg as ControllerRestartedEvent;
                        RestartReason = e.RestartReason;
                    }
                    break;
                }
                case SerializedDataType.ConfigurationDefaultedEvent:
                {
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var e = eventMsg as ConfigurationDefaultedEvent;
                        ConfigDefaultedReason = e.Reason;
                    }
                    break;
                }
                case SerializedDataType.InputIsolateEvent:
                {
                    var e = eventMsg as InputIsolateEvent;
                    // The isolate event sets the flag and records which way it went: an alarm type
                    // of None gives InputDeisolated, and anything else gives InputIsolated.
                    if (NodeType == DeviceNodeType.Input && e.LogicalId == LogicalId)
                    {
                        inputIsolated = e.IsolatedAlarms != InputAlarmType.None ? true : false;
                        EventSubtype = inputIsolated ? DeviceEventSubtype.InputIsolated : DeviceEventSubtype.InputDeisolated;
                        returnVal = _nodeIndex;
                    }
                    break;
                }
                // All access event types share one handler through AccessEventBase. Only
                // Controller nodes take them, with no logical ID check.
                case SerializedDataType.AccessGrantedEvent:
                case SerializedDataType.AccessDeniedEvent:
                case SerializedDataType.AccessGrantedDuressEvent:
                case SerializedDataType.AccessGrantedAntipassbackEvent:
                case SerializedDataType.AccessNotTakenEvent:
                case SerializedDataType.AccessDeniedCardNotProgrammedEvent:
                case SerializedDataType.AccessDeniedCardBlockedEvent:
                case SerializedDataType.AccessDeniedCardExpiredEvent:
                case SerializedDataType.AccessDeniedReaderLockedEvent:
                case SerializedDataType.AccessDeniedAntipassbackEvent:
                case SerializedDataType.AccessDeniedCardAccessRightsSuspendedEvent:
                case SerializedDataType.AccessGrantedEgressEvent:
                case SerializedDataType.AccessDeniedEgressEvent:
                case SerializedDataType.AccessTakenEvent:
                {
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var e = eventMsg as AccessEventBase;
                        CredentialType = e.CredentialType;
                        UserId = e.UserId;
                        ReaderLogicalId = e.ReaderLogicalId;
                        // The raw card bytes are turned into text by GetCardNumber. All-zero bytes
                        // give an empty string.
                        CardNumber = GetCardNumber(e);
                        DoorLogicalId = e.DoorLogicalId;
                        AreaLogicalId = e.AreaLogicalId;
                        // During the replay from InitiWithEvent the node's LogicalId becomes the
                        // event's area ID. For egress events this replaces the door ID that
                        // InitiWithEvent set just before.
                        if (_initFromEvent)
                            LogicalId = e.AreaLogicalId;

                    }
                    break;
                }
                case SerializedDataType.ArmEvent:
                {
                    // An arm event needs an Area node with the matching logical ID. It updates
                    // state and mode and sets the ArmEvent subtype.
                    if (NodeType == DeviceNodeType.Area)
                    {
                        var evnt = eventMsg as ArmEvent;
                        if (LogicalId == evnt.LogicalId)
                        {
                            EventSubtype = DeviceEventSubtype.ArmEvent;
                            areaState = evnt.State;
                            areaMode = evnt.Mode;
                            returnVal = _nodeIndex;
                        }
                    }
                    break;
                }
                case SerializedDataType.InputInhibitEvent:
                {
                    var e = eventMsg as InputInhibitEvent;
                    // The inhibit event mirrors the isolate event: None gives InputUninhibited,
                    // and any other alarm type gives InputInhibited.
                    if (NodeType == DeviceNodeType.Input && e.LogicalId == LogicalId)
                    {
                        inputInhibited = e.InhibitedAlarms != InputAlarmType.None ? true : false;
                        EventSubtype = inputInhibited ? DeviceEventSubtype.InputInhibited : DeviceEventSubtype.InputUninhibited;
                        returnVal = _nodeIndex;
                    }
                    break;
                }
                case SerializedDataType.CommunicationPathFailedEvent:
                {
                    var e = eventMsg as CommunicationPathFailedEvent;
                    // The cast result is null-checked and there is no NodeType check, so any node
                    // with the matching logical ID takes the ARC service and path IDs.
                    if ((e != null) && (LogicalId == e.LogicalId))
                    {
                       ServiceID = e.ArcServiceLogicalID;
                       PathID = e.ArcPathLogicalID;
                       // Online follows IsPathRestored: a failure report sets it false and a
                       // restore report sets it true.
                       Online = e.IsPathRestored;
                    }
                    break;
                }
                case SerializedDataType.UserDatabase90PercentsFullEvent:
                {
                    // Any node takes the database-full restore flag. No type or logical ID check
                    // is made.
                    var e = eventMsg as UserDatabase90PercentsFullEvent;
                    if (e != null)
                    {
                        UserDBRestored = e.Restore;
                    }
                    break;
                }
                case SerializedDataType.ConfigurationChangeEvent:
                {
                    // The 64-bit configuration ID is stored as long. The audit node ID type is
                    // narrowed to UInt16 and shares the ConfigurationType field with the upload
                    // event below.
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var configEvt = eventMsg as ConfigurationChangeEvent;
                        ConfigurationId = (long)configEvt.ConfigurationId;
                        ConfigurationType = (UInt16)configEvt.Audit.NodeIdType;
                        ConfigurationNodeId = configEvt.Audit.NodeId;
                    }
                    break;
                }
                case SerializedDataType.ConfigurationInvalidEvent:
                {
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var configEvt = eventMsg as ConfigurationInvalidEvent;
                        // An invalid configuration records the error and the configuration ID, but
                        // leaves ConfigurationType and ConfigurationNodeId as they were.
                        ConfigError = configEvt.Error;
                        ConfigurationId = (long)configEvt.ConfigurationId;
                    }
                    break;
                }
                case SerializedDataType.ConfigurationUploadEvent:
                {
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var configEvt = eventMsg as ConfigurationUploadEvent;
                        ConfigurationType = (UInt16)configEvt.ConfigurationType;
                        ConfigUploadStatus = configEvt.Status;
                    }
                    break;
                }
                case SerializedDataType.OperatorAccessEvent:
                {
                    // Operator access copies the same identity fields as the access events, plus
                    // keypad, access type and source. There is no card number here, and
                    // area-to-LogicalId copying again happens only during the replay.
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var e = eventMsg as OperatorAccessEvent;
                        CredentialType = e.CredentialType;
                        UserId = e.UserId;
                        ReaderLogicalId = e.ReaderLogicalId;
                        DoorLogicalId = e.DoorLogicalId;
                        AreaLogicalId = e.AreaLogicalId;
                        KeypadLogicalId = e.KeypadId;
                        if (_initFromEvent)
                            LogicalId = e.AreaLogicalId;

                        AccessType = e.AccessType;
                        OperatorAccessSource = e.Source;
                    }
                    break;
                }
                case SerializedDataType.DeviceOnlineEvent:
                {
                    // Device online is taken by any Controller node, with no logical ID check.
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        DeviceOnlineEvent e = eventMsg as DeviceOnlineEvent;
                        Online = e.Online;
                    }
                    break;
                }
                case SerializedDataType.SystemLimitsEvent:
                {
                    // Copies the controller's capacity limits one by one. MaxUserRoles from the
                    // event is stored in MaxUserGroups.
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        SystemLimitsEvent e = eventMsg as SystemLimitsEvent;
                        MaxLogicalInputs = e.MaxLogicalInputs;
                        MaxLogicalOutputs = e.MaxLogicalOutputs;
                        MaxCardHolders = e.MaxCardHolders;
                        MaxMacroBlocks = e.MaxMacroBlocks;
                        MaxTimeSchedules = e.MaxTimeSchedules;
                        MaxLogicalAreas = e.MaxLogicalAreas;
                        MaxLogicalReaders = e.MaxLogicalReaders;
                        MaxLogicalDoors = e.MaxLogicalDoors;
                        MaxLogicalKeypads = e.MaxLogicalKeypads;
                        MaxLogicalDevices = e.MaxLogicalDevices;
                        MaxUserId = e.MaxUserId;
                        MaxUserPin = e.MaxUserPin;
                        MaxUserGroups = e.MaxUserRoles;
                        MaxUserAccessProfiles = e.MaxUserAccessProfiles;
                        MaxCalendarEntries = e.MaxCalendarEntries;
                        MaxArcs = e.MaxArcs;
                    }
                    break;
                }
                case SerializedDataType.ArmPendingEvent:
                {
                    // Arm pending needs an Area node with the matching logical ID. It updates the
                    // same pending field as the area status and sets the ArmPendingEvent subtype.
                    if (NodeType == DeviceNodeType.Area)
                    {
                        var evnt = eventMsg as ArmPendingEvent;
                        if (evnt.LogicalId == LogicalId)
                        {
                            EventSubtype = DeviceEventSubtype.ArmPendingEvent;
                            armAreaPendingType = evnt.Status;
                            returnVal = _nodeIndex;
                        }
                    }
                    break;
                }

                case SerializedDataType.EventVersionRollOverNotificationEvent:
                {
                    if (NodeType == DeviceNodeType.Controller)
                    {

                    }
                    break;
                }
                case SerializedDataType.UserPinChangedEvent:
                {
                    // For a PIN change only the credential type and user ID are stored, on any
                    // Controller node.
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        var e = eventMsg as UserPinChangedEvent;
                        CredentialType = e.CredentialType;
                        UserId = e.UserId;
                    }
                    break;
                }

                case SerializedDataType.EthernetPortChangedEvent:
                {
                    
                    var evnt = eventMsg as EthernetPortChangedEvent;
                    // The Ethernet port event needs a PortEthernet node with the matching logical
                    // ID, unlike the Ethernet status, which has no ID check.
                    if (NodeType == DeviceNodeType.PortEthernet && LogicalId == evnt.LogicalId)
                    {
                        EventSubtype = DeviceEventSubtype.EthernetPortChanged;
                        EthernetPortState = evnt.Status;
                        EthernetPortInterfaceIndex = evnt.InterfaceIndex;
                        returnVal = _nodeIndex;
                    }

                    break;
                }

                case SerializedDataType.ArcConnectionOnlineEvent:
                {
                    var evnt = eventMsg as ArcConnectionOnlineEvent;
                    // The connection change is logged and pushed to the site service before any
                    // node check. Every node given this event repeats the same push, whatever its
                    // type.
                    NetLogger.LogMessage(String.Format("ArcConnectionOnlineEvent: LogicalID={0}, online={1}, on primary path: {2}",
						evnt.LogicalId, evnt.Online, evnt.OnPrimary));
                    BrireliaSiteService.Instance.UpdateDeviceStatus(evnt.Online ? BrireliaSiteStatus.Connected : BrireliaSiteStatus.Offline, evnt.OnPrimary);

                    // Only the Controller node with the matching logical ID keeps its own copy of
                    // the online and primary-path flags.
                    if (NodeType == DeviceNodeType.Controller)
                    {
                        if (LogicalId == evnt.LogicalId)
                        {
                            Online = evnt.Online;
                            OnPrimary = evnt.OnPrimary;
                        }
                    }

                    break;
                }

                // Door Events
                case SerializedDataType.DoorAjarEvent:
                {
                    // Ajar and forced events store only their Restored flag, on the matching Door
                    // node.
                    var evnt = eventMsg as DoorAjarEvent;
                    if (NodeType == DeviceNodeType.Door && LogicalId == evnt.LogicalId)
                        RestoredDoorFlag = evnt.Restored;
                    break;
                }

                case SerializedDataType.DoorForcedEvent:
                {
                    var evnt = eventMsg as DoorForcedEvent;
                    if (NodeType == DeviceNodeType.Door && LogicalId == evnt.LogicalId)
                        RestoredDoorFlag = evnt.Restored;
                    break;
                }

                case SerializedDataType.DoorOpenEvent:
                {
                    var evnt = eventMsg as DoorOpenEvent;
                    if (NodeType == DeviceNodeType.Door && LogicalId == evnt.LogicalId)
                        DoorOpen = !evnt.Restored;
                    break;
                }

                case SerializedDataType.DoorStateChangedEvent:
                {
                    // Unlike the door status, locked and unlocked here come only from the
                    // operation state. For example, any state other than LockedPermanently clears
                    // DoorLocked.
                    var evnt = eventMsg as DoorStateChangedEvent;

                    if (NodeType == DeviceNodeType.Door && LogicalId == evnt.LogicalId)
                    {
                        RestoredDoorFlag = evnt.Restored;
                        DoorState = evnt.OperationState;
                        DoorLocked = evnt.OperationState == DoorOperationState.LockedPermanently;
                        DoorUnlocked = evnt.OperationState == DoorOperationState.UnlockedPermanently;
                    }

                    break;
                }

                // Battery and Charger Events
                case SerializedDataType.DeviceBatteryChargerFailEvent:
                {
                    var evnt = eventMsg as DeviceBatteryChargerFailEvent;

                    // The battery events check the cast for null and match by logical ID, with no
                    // NodeType check. The charger counts as OK for any status except Fail.
                    if (evnt != null && LogicalId == evnt.LogicalId)
                    {
                        batteryChargerOkStatus = evnt.BatteryChargerStatus !=  PowerSupplyAlarmEnum.Fail;
                    }
                    break;
                }
                case SerializedDataType.DeviceBatteryFailEvent:
                {
                    var evnt = eventMsg as DeviceBatteryFailEvent;
                    if (evnt != null && LogicalId == evnt.LogicalId)
                    {
                        // A battery failure forces the level to 0, whatever level was last
                        // reported.
                        batteryLevel = 0;
                        batteryOkStatus = evnt.BatteryFailedStatus != PowerSupplyAlarmEnum.Fail;
                    }
                    break;
                }
                case SerializedDataType.DeviceBatteryFullyChargedEvent:
                {
                    var evnt = eventMsg as DeviceBatteryFullyChargedEvent;
                    if (evnt != null && LogicalId == evnt.LogicalId)
                    {
                        // Fully charged forces the level to 100 and marks the battery OK.
                        batteryLevel = 100;
                        batteryOkStatus = true;
                    }
                    break;
                }
                case SerializedDataType.DeviceBatteryLevelEvent:
                {
                    var evnt = eventMsg as DeviceBatteryLevelEvent;
                    if (evnt != null && LogicalId == evnt.LogicalId)
                    {
                        // The level event updates the level and the charging flag, but not the OK
                        // flags.
                        batteryLevel = evnt.BatteryLevel;
                        batteryChargeFlag = evnt.Charging;
                    }
                    break;
                }

                case SerializedDataType.DevicePowerFailEvent:
                {
                    var evnt = eventMsg as DevicePowerFailEvent;
                    if (evnt != null && LogicalId == evnt.LogicalId)
                    {
                        // The AC failure value is narrowed to a byte.
                        powerSupplyACStatus = (byte)evnt.PowerSupplyACFailed;
                    }
                    break;
                }

                case SerializedDataType.AreaDuressEvent:
                    {
                        var evnt = eventMsg as AreaDuressEvent;
                        // The area, floor, alarm, comms, analog, arm-fail, signal, substitution
                        // and self-test events below all follow one pattern. Each checks the cast
                        // for null, matches by logical ID with no NodeType check, stores its
                        // fields and leaves returnVal at -1.
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            AreaDuressRestore = evnt.Restore;
                        }
                        break;
                    }

                case SerializedDataType.FloorSelectEvent:
                    {
                        var evnt = eventMsg as FloorSelectEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            FloorSelectionFail = evnt.FloorSelectionFail;
                        }
                        break;
                    }
                case SerializedDataType.AreaConfirmedAlarmEvent:
                    {
                        var evnt = eventMsg as AreaConfirmedAlarmEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            AreaConfirmedAlarm = evnt.AreaConfirmedAlarm;
                        }
                        break;
                    }
                case SerializedDataType.AreaModeChangeEvent:
                    {
                        var evnt = eventMsg as AreaModeChangeEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            AreaModeChangeSuccess = evnt.AreaModeChangeSuccess;
                            NewAreaMode = evnt.NewAreaMode;
                        }
                        break;
                    }
                case SerializedDataType.ControllerRunningFromBackupCommsEvent:
                    {
                        var evnt = eventMsg as ControllerRunningFromBackupCommsEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            // The Restore flag of the backup comms event is what fills
                            // ControllerUsingNormalConfig.
                            ControllerUsingNormalConfig = evnt.Restore;
                        }
                        break;
                    }
                case SerializedDataType.AnalogInputAlarmEvent:
                    {
                        var evnt = eventMsg as AnalogInputAlarmEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            AnalogInputAlarmed = evnt.Alarmed;
                        }
                        break;
                    }
                case SerializedDataType.ArmFailEvent:
                    {
                        var evnt = eventMsg as ArmFailEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            FailedToArmReason = evnt.FailedToArmReason;
                        }
                        break;
                    }
                case SerializedDataType.SignalFailEvent:
                    {
                        var evnt = eventMsg as SignalFailEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            GPRSSignalFailed = evnt.PortStatus;
                        }
                        break;
                    }
                case SerializedDataType.DeviceSubstitutionEvent:
                    {
                        var evnt = eventMsg as DeviceSubstitutionEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            DeviceSubstitutionStatus = evnt.SubstitutionStatus;
                        }
                        break;
                    }
                case SerializedDataType.InputSelfTestFailedEvent:
                    {
                        var evnt = eventMsg as InputSelfTestFailedEvent;
                        if (evnt != null && LogicalId == evnt.LogicalId)
                        {
                            // The self-test failure stores its reason and its restore flag
                            // together, so a restore keeps the last reason alongside it.
                            InputSelfTestFailReason = evnt.RSN;
                            InputSelfTestRestore = evnt.Restore;
                        }
                        break;
                    }
                case SerializedDataType.SelfTestStatusEvent:
                    {
                        var evnt = eventMsg as SelfTestStatusEvent;
                        // Self-test status has no type or logical ID filter, so every node given
                        // it copies STS and STBH.
                        STStatus = evnt.STS;
                        STBehavior = evnt.STBH;
                        break;
                    }
                default:
                    break;
            }
            return returnVal;
        }
        /// <summary>
        /// Create the node based on event received
        /// </summary>
        /// <param name="eventMsg">Event</param>
        /// <returns>Returns true - OK, False - event cannot be decoded</returns>
        public bool InitiWithEvent(MessageDataEventBase eventMsg)
        {
            // EventId and Date are set before the switch. They stay set even when an unsupported
            // or ignored event makes the method return false.
            EventId = (long)eventMsg.EventId;
            Date = eventMsg.Timestamp;
            // Each case sets NodeType and usually EventSubtype and LogicalId from the event type.
            // Cases that set no LogicalId, such as most access events, keep whatever the node
            // already had.
            switch (eventMsg.DataType)
            {
                case SerializedDataType.InputChangedEvent:
                {
                    var e = eventMsg as InputChangedEvent;
                    // No subtype is set here. The replay at the end reaches the InputChangedEvent
                    // branch, because NodeType and LogicalId now match, and sets InputChanged
                    // there.
                    NodeType = DeviceNodeType.Input;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.AnalogInputChangedEvent:
                    {
                        var e = eventMsg as AnalogInputChangedEvent;
                        NodeType = DeviceNodeType.Input;
                        EventSubtype = DeviceEventSubtype.AnalogInputChanged;
                        LogicalId = e.LogicalId;
                        break;
                    }
                case SerializedDataType.PulseCountInputChangedEvent:
                {
                    // The pulse count event sets only the type and subtype, and the replay has no
                    // branch for it.
                    NodeType = DeviceNodeType.Input;
                    EventSubtype = DeviceEventSubtype.PulseCountInputChanged;
                    break;
                }
                case SerializedDataType.OutputChangedEvent:
                {
                    var e = eventMsg as OutputChangedEvent;
                    NodeType = DeviceNodeType.Output;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.TamperActiveEvent:
                {
                    var e = eventMsg as TamperActiveEvent;
                    NodeType = DeviceNodeType.Tamper;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.TemperatureChangedEvent:
                {
                    var e = eventMsg as TemperatureChangedEvent;
                    // The sensor type comes from the event's location. If the location is none of
                    // the three, NodeType keeps its earlier value.
                    if (e.Location == TemperatureLocationType.Cpu)
                    {
                        NodeType = DeviceNodeType.SensorOnCPU;
                    }
                    else if (e.Location == TemperatureLocationType.OnBoard)
                    {
                        NodeType = DeviceNodeType.SensorOnBoard;
                    }
                    else if (e.Location == TemperatureLocationType.External)
                    {
                        NodeType = DeviceNodeType.SensorExternal;
                    }
                    EventSubtype = DeviceEventSubtype.TemperatureChanged;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.TemperatureFailedEvent:
                {
                    var evnt = eventMsg as TemperatureFailedEvent;
                    if (evnt.Location == TemperatureLocationType.Cpu)
                    {
                        NodeType = DeviceNodeType.SensorOnCPU;
                    }
                    else if (evnt.Location == TemperatureLocationType.OnBoard)
                    {
                        NodeType = DeviceNodeType.SensorOnBoard;
                    }
                    else if (evnt.Location == TemperatureLocationType.External)
                    {
                        NodeType = DeviceNodeType.SensorExternal;
                    }
                    EventSubtype = DeviceEventSubtype.TemperatureFailed;
                    LogicalId = evnt.LogicalId;
                    break;
                }
                case SerializedDataType.ControllerRestartedEvent:
                {
                    var e = eventMsg as ControllerRestartedEvent;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.ControllerRestarted;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.ConfigurationDefaultedEvent:
                {
                    var e = eventMsg as ConfigurationDefaultedEvent;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.ConfigurationDefaulted;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.InputIsolateEvent:
                {
                    var e = eventMsg as InputIsolateEvent;
                    NodeType = DeviceNodeType.Input;
                    // The isolated flag and subtype are worked out here, and the replay computes
                    // the same values again.
                    inputIsolated = e.IsolatedAlarms != InputAlarmType.None ? true : false;
                    EventSubtype = inputIsolated ? DeviceEventSubtype.InputIsolated : DeviceEventSubtype.InputDeisolated;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.AccessGrantedEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessGranted;
                    break;
                }
                case SerializedDataType.AccessDeniedEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDenied;
                    break;
                }
                case SerializedDataType.AccessGrantedDuressEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessGrantedDuress;
                    break;
                }
                case SerializedDataType.AccessGrantedAntipassbackEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessGrantedAntipassback;
                    break;
                }

                case SerializedDataType.AccessGrantedEgressEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessGrantedEgressEvent;
                    // Egress events take the door's logical ID. Because NodeType is Controller,
                    // the replay then replaces it with the area's logical ID.
                    var evnt = eventMsg as AccessGrantedEgressEvent;
                    LogicalId = evnt.DoorLogicalId;
                    break;
                }

                case SerializedDataType.AccessDeniedEgressEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedEgressEvent;
                    var evnt = eventMsg as AccessDeniedEgressEvent;
                    LogicalId = evnt.DoorLogicalId;
                    break;
                }

                case SerializedDataType.AccessTakenEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessTaken;
                    break;
                }
                case SerializedDataType.AccessNotTakenEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessNotTaken;
                    break;
                }
                case SerializedDataType.AccessDeniedCardNotProgrammedEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedCardNotProgrammed;
                    break;
                }
                case SerializedDataType.AccessDeniedCardBlockedEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedCardBlocked;
                    break;
                }
                case SerializedDataType.AccessDeniedCardExpiredEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedCardExpired;
                    break;
                }
                case SerializedDataType.AccessDeniedReaderLockedEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedReaderLocked;
                    break;
                }
                case SerializedDataType.AccessDeniedAntipassbackEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedAntipassback;
                    break;
                }
                case SerializedDataType.AccessDeniedCardAccessRightsSuspendedEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedCardAccessRightsSuspended;
                    break;
                }
                case SerializedDataType.ArmEvent:
                {
                    var e = eventMsg as ArmEvent;
                    NodeType = DeviceNodeType.Area;
                    EventSubtype = DeviceEventSubtype.ArmEvent;
                    LogicalId = e.LogicalId;
                    break;
                }
                case SerializedDataType.EstablishSubscriptionEvent:
                {
                    // Subscription and last-event-version events only classify the node. The
                    // replay finds no branch for them.
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.EstablishSubscription;
                    break;
                }
                case SerializedDataType.RequestLastEventVersionEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.RequestLastEventVersion;
                    break;
                }
                case SerializedDataType.InputInhibitEvent:
                {
                    var e = eventMsg as InputInhibitEvent;
                    NodeType = DeviceNodeType.Input;
                    LogicalId = e.LogicalId;
                    inputInhibited = e.InhibitedAlarms != InputAlarmType.None ? true : false;
                    EventSubtype = inputInhibited ? DeviceEventSubtype.InputInhibited : DeviceEventSubtype.InputUninhibited;
                    break;
                }
                case SerializedDataType.CommunicationPathFailedEvent:
                {
                    var evnt = eventMsg as CommunicationPathFailedEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.CommunicationPathFailed;
                    break;
                }
                case SerializedDataType.UserDatabase90PercentsFullEvent:
                {
                    var evnt = eventMsg as UserDatabase90PercentsFullEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.UserDatabase90PercentsFull;
                    break;
                }
                case SerializedDataType.AccessDeniedInvalidUserLoginEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.AccessDeniedInvalidUserLogin;
                    break;
                }
                case SerializedDataType.DeviceLockoutEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.DeviceLockout;
                    break;
                }
                case SerializedDataType.ConfigurationChangeEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.ConfigurationChange;
                    break;
                }
                case SerializedDataType.ConfigurationInvalidEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.ConfigurationInvalid;
                    break;
                }
                case SerializedDataType.ConfigurationUploadEvent:
                {
                    var evnt = eventMsg as ConfigurationUploadEvent;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.ConfigurationUpload;
                    LogicalId = evnt.LogicalId;
                    break;
                }
                case SerializedDataType.OperatorAccessEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.OperatorAccess;
                    break;
                }
                case SerializedDataType.DeviceOnlineEvent:
                {
                    var evnt = eventMsg as DeviceOnlineEvent;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.DeviceOnline;
                    LogicalId = evnt.LogicalId;
                    break;
                }
                case SerializedDataType.SystemLimitsEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.SystemLimits;
                    break;
                }
                case SerializedDataType.ArmPendingEvent:
                {
                    var evnt = eventMsg as ArmPendingEvent;
                    NodeType = DeviceNodeType.Area;
                    // No subtype is set here. The replay sets ArmPendingEvent, because NodeType is
                    // Area and the logical IDs now match.
                    LogicalId = evnt.LogicalId;
                    break;
                }
                case SerializedDataType.EventVersionRollOverNotificationEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.EventVersionRollOverNotification;
                    break;
                }
                case SerializedDataType.UserPinChangedEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.UserPinChanged;
                    break;
                }
                case SerializedDataType.EthernetPortChangedEvent:
                {
                    NodeType = DeviceNodeType.PortEthernet;
                    EventSubtype = DeviceEventSubtype.EthernetPortChanged;
                    var evnt = eventMsg as EthernetPortChangedEvent;
                    LogicalId = evnt.LogicalId;
                    break;
                }
                case SerializedDataType.ArcConnectionOnlineEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.ArcConnectionOnline;
                    var evnt = eventMsg as ArcConnectionOnlineEvent;
                    LogicalId = evnt.LogicalId;
                    break;
                }
                case SerializedDataType.DoorAjarEvent:
                {
                    var evnt = eventMsg as DoorAjarEvent;
                    // The Restored flag is copied here as well as in the replay, which writes the
                    // same value.
                    RestoredDoorFlag = evnt.Restored;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Door;
                    EventSubtype = DeviceEventSubtype.DoorAjarEvent;
                    break;
                }
                case SerializedDataType.DoorContactTroubleEvent:
                {
                    var evnt = eventMsg as DoorContactTroubleEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Door;
                    EventSubtype = DeviceEventSubtype.DoorContactTroubleEvent;
                    break;
                }
                case SerializedDataType.DoorForcedEvent:
                {
                    var evnt = eventMsg as DoorForcedEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Door;
                    EventSubtype = DeviceEventSubtype.DoorForcedEvent;
                    break;
                }
                case SerializedDataType.DoorOpenEvent:
                {
                    var evnt = eventMsg as DoorOpenEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Door;
                    EventSubtype = DeviceEventSubtype.DoorOpenEvent;
                    break;
                }
                case SerializedDataType.DoorStrikeTroubleEvent:
                {
                    var evnt = eventMsg as DoorStrikeTroubleEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Door;
                    EventSubtype = DeviceEventSubtype.DoorStrikeTroubleEvent;
                    break;
                }
                case SerializedDataType.DoorStateChangedEvent:
                {
                    var evnt = eventMsg as DoorStateChangedEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Door;
                    EventSubtype = DeviceEventSubtype.DoorStateChangedEvent;
                    break;
                }

                // Battery and Charger Events
                case SerializedDataType.DeviceBatteryChargerFailEvent:
                {
                    var evnt = eventMsg as DeviceBatteryChargerFailEvent;
                    LogicalId = evnt.LogicalId;
                    // All four battery events classify the node as PowerBatterySupply. Their
                    // replay branches match only by logical ID, which was just set.
                    NodeType = DeviceNodeType.PowerBatterySupply;
                    EventSubtype = DeviceEventSubtype.DeviceBatteryChargerFailEvent;
                    break;
                }
                case SerializedDataType.DeviceBatteryFailEvent:
                {
                    var evnt = eventMsg as DeviceBatteryFailEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.PowerBatterySupply;
                    EventSubtype = DeviceEventSubtype.DeviceBatteryFailEvent;
                    break;
                }
                case SerializedDataType.DeviceBatteryFullyChargedEvent:
                {
                    var evnt = eventMsg as DeviceBatteryFullyChargedEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.PowerBatterySupply;
                    EventSubtype = DeviceEventSubtype.DeviceBatteryFullyChargedEvent;
                    break;
                }
                case SerializedDataType.DeviceBatteryLevelEvent:
                {
                    var evnt = eventMsg as DeviceBatteryLevelEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.PowerBatterySupply;
                    EventSubtype = DeviceEventSubtype.DeviceBatteryLevelEvent;
                    break;
                }

                case SerializedDataType.KeypadLockedEvent:
                {
                    var evnt = eventMsg as KeypadLockedEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.KeypadLockedEvent;
                    break;
                }
                case SerializedDataType.KeypadTooManyInvalidLogonAttemptsEvent:
                {
                    var evnt = eventMsg as KeypadTooManyInvalidLogonAttemptsEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.KeypadTooManyInvalidLogonAttemptsEvent;
                    break;
                }
                case SerializedDataType.DeviceInhibitEvent:
                {
                    var evnt = eventMsg as DeviceInhibitEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.DeviceInhibitEvent;
                    // Inhibit and isolate device events keep the alarm type in AlarmType. The
                    // replay has no branch for either.
                    AlarmType = evnt.InhibitedAlarms;
                    break;
                }
                case SerializedDataType.DeviceIsolateEvent:
                {
                    var evnt = eventMsg as DeviceIsolateEvent;
                    LogicalId = evnt.LogicalId;
                    AlarmType = evnt.IsolatedAlarms;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.DeviceIsolateEvent;
                    break;
                }
                case SerializedDataType.DevicePowerFailEvent:
                {
                    var evnt = eventMsg as DevicePowerFailEvent;
                    LogicalId = evnt.LogicalId;
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.DevicePowerFailEvent;
                    break;
                }
                case SerializedDataType.BulkDataRequestEvent:
                case SerializedDataType.BulkDataRequestProccessingEvent:
                case SerializedDataType.BulkDataRequestSuccessEvent:
                case SerializedDataType.BulkDataRequestFailedEvent:
                {
                   // Bulk data events are logged and rejected with false before any type or ID is
                   // assigned. EventId and Date are already set at this point.
                   NetLogger.LogMessage(String.Format("DeviceNode::InitiWithEvent() -> BulkData event is ignored: {0}", eventMsg));
                   return false;
                }
                case SerializedDataType.TimeChangeEvent:
                {
                    NodeType = DeviceNodeType.Controller;
                    EventSubtype = DeviceEventSubtype.TimeChangedEvent;
                    break;
                }
                case SerializedDataType.AreaDuressEvent:
                    {
                        var evnt = eventMsg as AreaDuressEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.AreaDuressEvent;
                        break;
                    }
                case SerializedDataType.FloorSelectEvent:
                    {
                        var evnt = eventMsg as FloorSelectEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.FloorSelectEvent;
                        break;
                    }
                case SerializedDataType.DoorIsolateEvent:
                    {
                        var evnt = eventMsg as DoorIsolateEvent;
                        NodeType = DeviceNodeType.Door;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.DoorIsolateEvent;
                        break;
                    }
                case SerializedDataType.InputSelfTestFailedEvent:
                    {
                        var evnt = eventMsg as InputSelfTestFailedEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.InputSelfTestFailedEvent;
                        break;
                    }
                case SerializedDataType.AreaConfirmedAlarmEvent:
                    {
                        var evnt = eventMsg as AreaConfirmedAlarmEvent;
                        NodeType = DeviceNodeType.Area;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.AreaConfirmedAlarmEvent;
                        break;
                    }
                case SerializedDataType.AreaModeChangeEvent:
                    {
                        var evnt = eventMsg as AreaModeChangeEvent;
                        NodeType = DeviceNodeType.Area;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.AreaModeChangeEvent;
                        break;
                    }
                case SerializedDataType.ControllerRunningFromBackupCommsEvent:
                    {
                        var evnt = eventMsg as ControllerRunningFromBackupCommsEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.ControllerRunningFromBackupCommsEvent;
                        break;
                    }
                case SerializedDataType.AnalogInputAlarmEvent:
                    {
                        var evnt = eventMsg as AnalogInputAlarmEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.AnalogInputAlarmEvent;
                        break;
                    }
                case SerializedDataType.ArmFailEvent:
                    {
                        var evnt = eventMsg as ArmFailEvent;
                        NodeType = DeviceNodeType.Area;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.ArmFailEvent;
                        break;
                    }
                case SerializedDataType.SignalFailEvent:
                    {
                        var evnt = eventMsg as SignalFailEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.SignalFailEvent;
                        break;
                    }
                case SerializedDataType.DeviceSubstitutionEvent:
                    {
                        var evnt = eventMsg as DeviceSubstitutionEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.DeviceSubstitutionEvent;
                        break;
                    }
                case SerializedDataType.SelfTestStatusEvent:
                    {
                        var evnt = eventMsg as SelfTestStatusEvent;
                        NodeType = DeviceNodeType.Controller;
                        LogicalId = evnt.LogicalId;
                        EventSubtype = DeviceEventSubtype.SelfTestStatusEvent;
                        break;
                    }
                default:
                    {
                        // Any event type not listed is logged and rejected with false, so callers
                        // can drop the node.
                        NetLogger.LogMessage(String.Format("DeviceNode::InitiWithEvent() -> EVENT NOT SUPPORTED YET: {0}", eventMsg));
                        return false;
                    }
            }
            //Init values
            _initFromEvent = true;
            OnDeviceEventReceived(eventMsg);
            _initFromEvent = false;
            
            // True means the event was classified and its values copied.
            return true;
        }


        /// <summary>
        /// Formats the access event's card bytes as text. For example, {0x0A, 0x05, 0xFF} becomes
        /// "A-5-FF". If every byte is zero, or there are no bytes, it returns an empty string.
        /// </summary>
        private string GetCardNumber(AccessEventBase accessEvent)
        {
            string cardNumber = string.Empty;
            byte[] cardNo = accessEvent.CardNumber;
            bool isValidCardNo = false;

            // The first pass only looks for a non-zero byte, so an all-zero array skips formatting
            // completely.
            for (int i = 0; i < cardNo.Length; i++)
            {
                if (cardNo[i] != 0)
                {
                    isValidCardNo = true;
                    break;
                }
            }

            if (isValidCardNo)
            {
                for (int i = 0; i < cardNo.Length; i++)
                {
                    // The "X" format writes uppercase hex without padding, so 0x05 gives "5" and
                    // 0x00 gives "0". Bytes of different values can therefore give parts of
                    // different lengths.
                    cardNumber += cardNo[i].ToString("X");
                    // A dash goes between bytes but not after the last one.
                    if (i < (cardNo.Length - 1))
                    {
                        cardNumber += "-";
                    }
                }
            }

            if (!isValidCardNo)
            {
                return string.Empty;
            }
            else
            {
                return cardNumber;
            }
        }

    }
}
