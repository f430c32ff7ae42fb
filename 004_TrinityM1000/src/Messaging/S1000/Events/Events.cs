/*
 * Each class here is one event message: it writes its fields into a string-keyed dictionary,
 * rebuilds them from a MessagePack map, grades its severity and formats itself for logs. Writing
 * goes through GetObjectData. The base class adds its entries first, then the subclass adds its
 * own short keys, such as "ID" or "ST". Reading goes the other way through the map constructor,
 * which runs the base constructor on the whole map and then picks out only the keys its class
 * knows. Enum fields cross the wire as plain byte or ushort numbers and are cast back on read, so
 * each key's writer and reader must agree on the width. DataType gives each class a fixed type
 * tag.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Reports an area's arm state, its sub-state and its schedule state. Grade turns the state
    /// into an alarm or restore severity.
    /// </summary>
    public class ArmEvent : MessageDataEventBase
    {
        public ushort LogicalId; // Logical ID of the area
        public AreaState State;  // The area can be in a few areas or sub areas.
        public AreaSubState Mode; // The modes that the panel is capable of. Currently only UL
        public AreaState ScheduleState; // Either armed or disarmed.
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ArmEvent; } }

        /// <summary>
        /// These defaults apply only to objects built directly. The map constructor does not chain
        /// here, so on a map without "ST" or "SST" those fields keep the enum's zero value, not
        /// Armed.
        /// </summary>
        public ArmEvent()
        {
            State = AreaState.Armed;
            Mode = AreaSubState.None;
            ScheduleState = AreaState.Armed;
        }


        /// <summary>
        /// The base entries are added first, then these four keys. Dictionary.Add throws on a
        /// duplicate key, so a key here must never match one the base already wrote. The enums are
        /// narrowed to byte, which matches the AsByte reads in the map constructor.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("MOD", (byte)Mode);
            data.Add("ST", (byte)State);
            data.Add("SST", (byte)ScheduleState);
        }

        /// <summary>
        /// Field initializers and the base constructor run before this loop. Any key missing from
        /// the map leaves its field at its default. Keys this class does not know, including the
        /// base class's own, fall through the switch without effect.
        /// </summary>
        public ArmEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                // The explicit conversion assumes every key in the map is a MessagePack string.
                var Id = (string)item;

                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "ST": { State = (AreaState)map["ST"].AsByte(); break; };
                    case "SST": { ScheduleState = (AreaState)map["SST"].AsByte(); break; };
                    case "MOD": { Mode = (AreaSubState)map["MOD"].AsByte(); break; };
                }
            }
        }


        /// <summary>
        /// Only the Disarmed state counts as InAlarm. Every other state, including any sub-state,
        /// is graded Restoring.
        /// </summary>
        public override EventGradeType Grade
        {
            get
            {
                // assume all sub-sustates are armed.
                if (State == AreaState.Disarmed)
                    return EventGradeType.InAlarm;
                else
                    return EventGradeType.Restoring;
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }

        public override string ToString()
        {
            // When Mode is None the log shows "No Sub-State" instead of the enum name.
            return string.Format("{0} LogicalId={1} Status={2} Mode={3}", base.ToString(), LogicalId, State.ToString(), Mode == AreaSubState.None ? "No Sub-State" : Mode.ToString());
        }
    }

    /// <summary>
    /// Carries the pending status of an arm request for one area, written under "PS" as a byte. It
    /// keeps the base class's Grade.
    /// </summary>
    public class ArmPendingEvent : MessageDataEventBase
    {
        public ushort LogicalId; // Logical ID of the area
        public ArmAreaPendingType Status;
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ArmPendingEvent; } }

        public ArmPendingEvent()
        {
        }


        /// <summary>
        /// The Status enum is narrowed to byte and read back with AsByte. Widening either side
        /// alone would break the round trip.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("PS", (byte)Status);
        }

        /// <summary>
        /// Keys are matched one at a time, so their order in the map does not matter. An absent
        /// "PS" leaves Status at the enum's zero value.
        /// </summary>
        public ArmPendingEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "PS": { Status = (ArmAreaPendingType)map["PS"].AsByte(); break; };
                }
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Status={2}", base.ToString(), LogicalId, Status.ToString());
        }
    }

    /// <summary>
    /// Announces that a configuration has changed, identified by a 64-bit id under "FID". It does
    /// not override InformativeLogicalId.
    /// </summary>
    public class ConfigurationChangeEvent : MessageDataEventBase
    {
        public ulong ConfigurationId; // unique id, either controller or server
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ConfigurationChangeEvent; } }

        public ConfigurationChangeEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("FID", ConfigurationId);
        }

        /// <summary>
        /// ConfigurationId is read with AsUInt64 to match the ulong written in GetObjectData. If
        /// "FID" is absent it stays 0.
        /// </summary>
        public ConfigurationChangeEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "FID": { ConfigurationId = map["FID"].AsUInt64(); break; };
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ConfigurationId={1}", base.ToString(), ConfigurationId);
        }
    }

    /// <summary>
    /// Tells that a controller or device's configuration was reset to defaults, and why. The reason
    /// is written under "STR" as a byte.
    /// </summary>
    public class ConfigurationDefaultedEvent : MessageDataEventBase
    {
        public ushort LogicalId; // Controller or device logical ID - likely controller ID
        public ConfigurationDefaultReason Reason; // Reason for defaulting
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ConfigurationDefaultedEvent; } }

        public ConfigurationDefaultedEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("STR", (byte)Reason);
        }

        /// <summary>
        /// Reason is cast straight from the byte. A number the enum does not define is stored as it
        /// is, with no error.
        /// </summary>
        public ConfigurationDefaultedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "STR": { Reason = (ConfigurationDefaultReason)map["STR"].AsByte(); break; };
                }
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }
        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Reason={2}", base.ToString(), LogicalId, Reason.ToString());
        }
    }

    /// <summary>
    /// Reports a configuration that failed checks. It carries the configuration id, an error type
    /// and an extra value that ties the error to a code or object.
    /// </summary>
    public class ConfigurationInvalidEvent : MessageDataEventBase
    {
        public ulong ConfigurationId; // unique id, either controller or server
        public ConfigurationInvalidErrorType Error; // Error type that is
        public ushort ExtendedValue; // Error code or id linked to object that failed
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ConfigurationInvalidEvent; } }

        public ConfigurationInvalidEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("FID", ConfigurationId);
            // Error goes out as a ushort, unlike most enums in this file, which go as bytes. The
            // reader uses AsUInt16 to match, so both sides must change together.
            data.Add("ERR", (ushort)Error);
            data.Add("VAL", ExtendedValue);
        }

        public ConfigurationInvalidEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "FID": { ConfigurationId = map["FID"].AsUInt64(); break; };
                    case "ERR": { Error = (ConfigurationInvalidErrorType)map["ERR"].AsUInt16(); break; };
                    case "VAL": { ExtendedValue = map["VAL"].AsUInt16(); break; };
                }
            }
        }
        /// <summary>
        /// Whatever the error or value, an invalid configuration is always graded InAlarm.
        /// </summary>
        public override EventGradeType Grade { get { return EventGradeType.InAlarm; } }

        public override string ToString()
        {
            return string.Format("{0} ConfigurationId={1} Error={2}", base.ToString(), ConfigurationId, Error.AsString());
        }
    }

    /// <summary>
    /// Reports the result of uploading one kind of configuration for a logical id. The kind is
    /// itself a SerializedDataType number under "CT".
    /// </summary>
    public class ConfigurationUploadEvent : MessageDataEventBase
    {
        /// <summary>
        /// Error is the starting value, and field initializers also run for the map constructor. So
        /// a map without "ERR" reads as a failed upload, which Grade treats as InAlarm.
        /// </summary>
        public ConfigurationUploadStatus Status = ConfigurationUploadStatus.Error;	// Success or failure
        public ushort LogicalId;                   // Area ID
        public SerializedDataType ConfigurationType; // area, device, input, self, etc
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ConfigurationUploadEvent; } }

        public ConfigurationUploadEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("CT", (ushort)ConfigurationType);
            data.Add("ERR", (ushort)Status);
        }

        /// <summary>
        /// ConfigurationType and Status both travel as ushort and are read with AsUInt16, matching
        /// the casts in GetObjectData.
        /// </summary>
        public ConfigurationUploadEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "CT": { ConfigurationType = (SerializedDataType)map["CT"].AsUInt16(); break; };
                    case "ERR": { Status = (ConfigurationUploadStatus)map["ERR"].AsUInt16(); break; };
                }
            }
        }


        /// <summary>
        /// Only the Error status is an alarm. Success and any other status are graded
        /// GeneralInformation.
        /// </summary>
        public override EventGradeType Grade
        {
            get
            {
                if (Status == ConfigurationUploadStatus.Error)
                    return EventGradeType.InAlarm;
                else
                    return EventGradeType.GeneralInformation;
            }
        }
        public override ushort InformativeLogicalId { get { return LogicalId; } }

        public override string ToString()
        {
            // Any status other than Success is printed as "Error", not under its enum name.
            return string.Format("{0} Configuration={1} LogicalId={2} Status={3}", base.ToString(), ConfigurationType.AsString(), LogicalId, Status == ConfigurationUploadStatus.Success ? "Success" : "Error");
        }
    }

    /// <summary>
    /// Tells that a controller or device restarted and why. The reason is written under "RS" as a
    /// byte.
    /// </summary>
    public class ControllerRestartedEvent : MessageDataEventBase
    {
        public ushort LogicalId; // Controller or device LogicalId - should be controller ID if from controller
        public ControllerRestartReason RestartReason; // Reason for the restart
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ControllerRestartedEvent; } }

        public ControllerRestartedEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("RS", (byte)RestartReason);
        }

        public ControllerRestartedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "RS": { RestartReason = (ControllerRestartReason)map["RS"].AsByte(); break; };
                }
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }
        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Reason={2}", base.ToString(), LogicalId, RestartReason.ToString());
        }
    }


    /// <summary>
    /// Reports a device going online or offline, with its alarm latch status. Grade makes an
    /// offline device an alarm.
    /// </summary>
    public class DeviceOnlineEvent : MessageDataEventBase
    {
        /// <summary>
        /// Starts true, so a map without "O" gives an online device and a Restoring grade.
        /// </summary>
        public bool Online = true;
        public ushort LogicalId; // Device that has transitioned stages
        public AlarmLatchStatus LatchStatus;
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceOnlineEvent; } }

        public DeviceOnlineEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("O", Online);
            data.Add("LTH", LatchStatus);
        }

        /// <summary>
        /// "O" is read with AsBoolean to match the bool written above. "LTH" is read with AsByte
        /// and cast to AlarmLatchStatus.
        /// </summary>
        public DeviceOnlineEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "O": { Online = map["O"].AsBoolean(); break; };
                    case "LTH": { LatchStatus = (AlarmLatchStatus)map["LTH"].AsByte(); break; };
                }
            }
        }

        /// <summary>
        /// The grade depends only on Online. For example, Online=false gives InAlarm and
        /// Online=true gives Restoring, whatever LatchStatus holds.
        /// </summary>
        public override EventGradeType Grade
        {
            get
            {
                if (Online)
                    return EventGradeType.Restoring;
                else
                    return EventGradeType.InAlarm;
            }
        }
        public override ushort InformativeLogicalId { get { return LogicalId; } }

        public override string ToString()
        {
            // An id equal to CommonConsts.ControllerLogicalId is shown as "Controller" instead of
            // a number.
            return string.Format("{0} DeviceId={1} Online=[{2}] LatchStatus=[{3}]", base.ToString(), LogicalId == CommonConsts.ControllerLogicalId ? "Controller" : LogicalId.ToString(), Online ? "Yes" : "No", LatchStatus.AsString());
        }
    }

    /// <summary>
    /// Records a change to which alarm types are inhibited on an input. It keeps both the new set
    /// and the previous set, together with the input's area.
    /// </summary>
    public class InputInhibitEvent : MessageDataEventBase
    {
        public ushort LogicalId; // Input for which the inhibit has been set for.
        public ushort AreaLogicalId;    // Area associated with the input
        public InputAlarmType InhibitedAlarms;
        public InputAlarmType PreviousInhibitedAlarms;
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.InputInhibitEvent; } }

        public InputInhibitEvent()
        {
        }

        /// <summary>
        /// "IHF" holds the new inhibited set and "IHP" the previous one. The map constructor reads
        /// both with AsByte and casts them to InputAlarmType.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("A", AreaLogicalId);
            data.Add("IHF", InhibitedAlarms);
            data.Add("IHP", PreviousInhibitedAlarms);
        }


        public InputInhibitEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "A": { AreaLogicalId = map["A"].AsUInt16(); break; };
                    case "IHF": { InhibitedAlarms = (InputAlarmType)map["IHF"].AsByte(); break; };
                    case "IHP": { PreviousInhibitedAlarms = (InputAlarmType)map["IHP"].AsByte(); break; };
                }
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }
        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Area={2} InhibitedAlarms=[{3}] PreviousInhbitedAlarms=[{4}]", base.ToString(), LogicalId, AreaLogicalId.ToString(), InhibitedAlarms.ToString(), PreviousInhibitedAlarms.ToString());
        }
    }

    /// <summary>
    /// Like the inhibit event, but for isolation. It uses the keys "ISF" and "ISP" for the new and
    /// previous sets of isolated alarm types on an input in an area.
    /// </summary>
    public class InputIsolateEvent : MessageDataEventBase
    {
        public ushort LogicalId; // Input for which the isolate has been set for.
        public ushort AreaLogicalId;    // Area associated with the input
        public InputAlarmType IsolatedAlarms;
        public InputAlarmType PreviousIsolatedAlarms;
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.InputIsolateEvent; } }

        public InputIsolateEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("A", AreaLogicalId);
            data.Add("ISF", IsolatedAlarms);
            data.Add("ISP", PreviousIsolatedAlarms);
        }

        public InputIsolateEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "A": { AreaLogicalId = map["A"].AsUInt16(); break; };
                    case "ISF": { IsolatedAlarms = (InputAlarmType)map["ISF"].AsByte(); break; };
                    case "ISP": { PreviousIsolatedAlarms = (InputAlarmType)map["ISP"].AsByte(); break; };
                }
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }
        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Area={2} IsolatedAlarms=[{3}] PreviousIsolatedAlarms=[{4}]", base.ToString(), LogicalId, AreaLogicalId.ToString(), IsolatedAlarms.ToString(), PreviousIsolatedAlarms.ToString());
        }
    }

    /// <summary>
    /// Adds operator access details to the access fields of AccessEventBase: how the operator
    /// identified themselves, whether the access was local or remote, and which keypad version was
    /// used.
    /// </summary>
    public class OperatorAccessEvent : AccessEventBase
    {
        public OperatorAccessType AccessType; // access type method (card, pin, card/pin)
        public OperatorAccessEventSource Source; // remote or local
        /// <summary>
        /// Zero means no keypad id. IsKeypadIDValid tests exactly that.
        /// </summary>
        public byte KeypadId; // keypad version id (hits Keypad change file)
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.OperatorAccessEvent; } }

        public OperatorAccessEvent()
        {
            KeypadId = 0;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("AT", (byte)AccessType);
            data.Add("SRC", (byte)Source);
            data.Add("VID", KeypadId);
        }

        /// <summary>
        /// The base map constructor handles the inherited access fields. This loop picks out only
        /// "AT", "SRC" and "VID", all read as bytes.
        /// </summary>
        public OperatorAccessEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "AT": { AccessType = (OperatorAccessType)map["AT"].AsByte(); break; };
                    case "SRC": { Source = (OperatorAccessEventSource)map["SRC"].AsByte(); break; };
                    case "VID": { KeypadId = map["VID"].AsByte(); break; };
                }
            }
        }

        /// <summary>
        /// Unlike the other events, the logical id reported here is the inherited reader's id, not
        /// one of this class's own fields.
        /// </summary>
        public override ushort InformativeLogicalId { get { return ReaderLogicalId; } }
        public override string ToString()
        {
            return string.Format("{0} AccessType={1} AccessSource={2}", base.ToString(), AccessType.ToString(), Source.ToString());
        }

        /// <summary>
        /// True only for a non-zero KeypadId, so both a new object and a map without "VID" count as
        /// invalid.
        /// </summary>
        public bool IsKeypadIDValid()
        {
            return KeypadId != 0;
        }
    }

    /// <summary>
    /// Has no fields of its own. It writes, reads and prints only what the base class holds, and
    /// its type tag is the only thing that sets it apart.
    /// </summary>
    public class RequestLastEventVersionEvent : MessageDataEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.RequestLastEventVersionEvent; } }

        public RequestLastEventVersionEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
        }

        public RequestLastEventVersionEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }

        public override string ToString()
        {
            return string.Format("{0}", base.ToString());
        }
    }


    /// <summary>
    /// Carries the controller's capacity limits as seventeen integers, each under its own short
    /// key. The initializers set the values used when a key is missing from the map.
    /// </summary>
    public class SystemLimitsEvent : MessageDataEventBase
    {
        /// <summary>
        /// Initializers run before the map constructor's body, so these counts, such as 8 inputs or
        /// 300 queued events, stay in place for any key the map leaves out.
        /// </summary>
        public int MaxLogicalInputs = 8;
        public int MaxLogicalOutputs = 5;
        public int MaxCardHolders = 100;
        public int MaxMacroBlocks = 100;
        public int MaxTimeSchedules = 50;
        public int MaxLogicalAreas = 8;
        public int MaxLogicalReaders = 16;
        public int MaxLogicalDoors = 8;
        public int MaxLogicalKeypads = 8;
        public int MaxLogicalDevices = 16;
        /// <summary>
        /// MaxUserId, MaxUserPin and MaxUserAccessProfiles have no initializer, so they default to
        /// 0 unless the map supplies them.
        /// </summary>
        public int MaxUserId;
        public int MaxUserPin;
        public int MaxUserRoles = 50;
        public int MaxUserAccessProfiles;
        public int MaxCalendarEntries = 50;
        public int MaxArcs = 10;
        public int MaxEventQueueLength = 300;
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.SystemLimitsEvent; } }

        public SystemLimitsEvent()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("I", MaxLogicalInputs);
            data.Add("O", MaxLogicalOutputs);
            data.Add("CH", MaxCardHolders);
            data.Add("M", MaxMacroBlocks);
            data.Add("T", MaxTimeSchedules);
            data.Add("A", MaxLogicalAreas);
            data.Add("R", MaxLogicalReaders);
            data.Add("D", MaxLogicalDoors);
            data.Add("K", MaxLogicalKeypads);
            data.Add("DV", MaxLogicalDevices);
            data.Add("UI", MaxUserId);
            data.Add("UP", MaxUserPin);
            data.Add("UR", MaxUserRoles);
            data.Add("UA", MaxUserAccessProfiles);
            data.Add("CE", MaxCalendarEntries);
            data.Add("AR", MaxArcs);
            data.Add("EV", MaxEventQueueLength);
        }

        /// <summary>
        /// Each limit is read with AsInt32, matching the int written by GetObjectData. The short
        /// keys here must stay in step with the ones written there.
        /// </summary>
        public SystemLimitsEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "I": { MaxLogicalInputs = map["I"].AsInt32(); break; };
                    case "O": { MaxLogicalOutputs = map["O"].AsInt32(); break; };
                    case "CH": { MaxCardHolders = map["CH"].AsInt32(); break; };
                    case "M": { MaxMacroBlocks = map["M"].AsInt32(); break; };
                    case "T": { MaxTimeSchedules = map["T"].AsInt32(); break; };
                    case "A": { MaxLogicalAreas = map["A"].AsInt32(); break; };
                    case "R": { MaxLogicalReaders = map["R"].AsInt32(); break; };
                    case "D": { MaxLogicalDoors = map["D"].AsInt32(); break; };
                    case "K": { MaxLogicalKeypads = map["K"].AsInt32(); break; };
                    case "DV": { MaxLogicalDevices = map["DV"].AsInt32(); break; };
                    case "UI": { MaxUserId = map["UI"].AsInt32(); break; };
                    case "UP": { MaxUserPin = map["UP"].AsInt32(); break; };
                    case "UR": { MaxUserRoles = map["UR"].AsInt32(); break; };
                    case "UA": { MaxUserAccessProfiles = map["UA"].AsInt32(); break; };
                    case "CE": { MaxCalendarEntries = map["CE"].AsInt32(); break; };
                    case "AR": { MaxArcs = map["AR"].AsInt32(); break; };
                    case "EV": { MaxEventQueueLength = map["EV"].AsInt32(); break; };
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} Inputs={1} Outputs={2} CardHolders={3} Macros={4} TimeSchedules={5} Areas={6} Readers={7} Doors={8} Keypads={9} Devices={10} UserId={11} UserPin={12} MaxUserRoles={13} UserProfiles={14} Calendars={15} Arcs={16} EventQueueLength={17}", base.ToString(), MaxLogicalInputs, MaxLogicalOutputs, MaxCardHolders, MaxMacroBlocks, MaxTimeSchedules, MaxLogicalAreas, MaxLogicalReaders, MaxLogicalDoors, MaxLogicalKeypads, MaxLogicalDevices, MaxUserId, MaxUserPin, MaxUserRoles, MaxUserAccessProfiles, MaxCalendarEntries, MaxArcs, MaxEventQueueLength);
        }
    }

    /// <summary>
    /// Reports a tamper on a controller or device becoming active or being restored, with its latch
    /// status.
    /// </summary>
    public class TamperActiveEvent : MessageDataEventBase
    {
        /// <summary>
        /// Starts true, so a map without "STP" reads as an active tamper and is graded InAlarm.
        /// </summary>
        public bool Active = true;
        public ushort LogicalId; // Controller or device LogicalId - will be controller ID if from controller
        public AlarmLatchStatus LatchStatus;
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.TamperActiveEvent; } }

        public TamperActiveEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("STP", Active);
            data.Add("LTH", LatchStatus);
        }

        public TamperActiveEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "STP": { Active = map["STP"].AsBoolean(); break; };
                    case "LTH": { LatchStatus = (AlarmLatchStatus)map["LTH"].AsByte(); break; };
                }
            }
        }

        /// <summary>
        /// The grade depends only on Active: true gives InAlarm, false gives Restoring.
        /// </summary>
        public override EventGradeType Grade
        {
            get
            {
                if (Active)
                    return EventGradeType.InAlarm;
                else
                    return EventGradeType.Restoring;
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }
        public override string ToString()
        {
            return string.Format("{0} DeviceId={1} Tamper=[{2}] LatchStatus=[{3}]", base.ToString(), LogicalId == CommonConsts.ControllerLogicalId ? "Controller" : LogicalId.ToString(), Active ? "Active" : "Restored", LatchStatus.AsString());
        }

    }


    /// <summary>
    /// Reports a temperature reading for a device at a given location. The value is an int in
    /// thousandths of a degree.
    /// </summary>
    public class TemperatureChangedEvent : MessageDataEventBase
    {
        public ushort LogicalId; // Device that has transitioned stages
        public TemperatureLocationType Location;
        /// <summary>
        /// Thousandths of a degree: 25 * 1000 = 25000 means 25 C. ToString prints it as "25C".
        /// </summary>
        public int TemperatureValue = 25 * 1000;
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.TemperatureChangedEvent; } }

        public TemperatureChangedEvent()
        {
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("L", (byte)Location);
            // The int is cast to uint for writing. For example, -5000 (-5 C) is written as
            // 4294962296, and the reader turns it back into an int.
            data.Add("STT", (uint)TemperatureValue);
        }

        public TemperatureChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                var Id = (string)item;
                switch (Id)
                {
                    case "ID": { LogicalId = map["ID"].AsUInt16(); break; };
                    case "L": { Location = (TemperatureLocationType)map["L"].AsByte(); break; };
                    // When the value is stored as a uint, an unchecked cast brings back the signed
                    // number. For example, 4294962296 becomes -5000 again. Otherwise AsInt32 reads
                    // it directly. IsTypeOf gives a nullable bool, hence the comparison with true.
                    case "STT": { TemperatureValue = map["STT"].IsTypeOf<uint>() == true ? unchecked((int)map["STT"].AsUInt32()) : map["STT"].AsInt32(); break; };
                }
            }
        }

        public override ushort InformativeLogicalId { get { return LogicalId; } }
        public override string ToString()
        {
            // The value is divided by 1000.0 as a double, so 23500 prints as 23.5C.
            return string.Format("{0} LogicalId={1} Location={2} Value={3}C", base.ToString(), LogicalId, Location.ToString(), (TemperatureValue / 1000.0d).ToString());
        }
    }
}
