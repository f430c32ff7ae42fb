using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Input state changed event.
    /// </summary>
    public class InputChangedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the input.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// The MRT logical id of the area of the input.
        /// </summary>
        public ushort AreaLogicalId;

        /// <summary>
        /// The current state of the input.
        /// </summary>
        public InputState CurrentState;

        /// <summary>
        /// The measured resistance of the input.
        /// </summary>
        public uint Resistace;

        /// <summary>
        /// The isolated alarms of the input.
        /// </summary>
        public InputAlarmType IsolatedAlarms;

        /// <summary>
        /// The inhibited alarms of the input.
        /// </summary>
        public InputAlarmType InhibitedAlarms;

        /// <summary>
        /// The alarm latch status of the input.
        /// </summary>
        public AlarmLatchStatus AlarmLatchStatus;

        /// <summary>
        /// The tamper latch status of the input.
        /// </summary>
        public AlarmLatchStatus TamperLatchStatus;

        /// <summary>
        /// The fault latch status of the input.
        /// </summary>
        public AlarmLatchStatus FaultLatchStatus;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.InputChangedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public InputChangedEvent()
            : base()
        {
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so no key here may reuse one the base has
        /// already written. Enum values go out as single bytes and the resistance as a uint.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("A", AreaLogicalId);
            // A cast to byte keeps only the low eight bits, so each of these enums must stay
            // within one byte to round-trip.
            data.Add("ST", (byte)CurrentState);
            data.Add("OM", Resistace);
            data.Add("IS", (byte)IsolatedAlarms);
            data.Add("IH", (byte)InhibitedAlarms);
            data.Add("ALTH", (byte)AlarmLatchStatus);
            data.Add("TLTH", (byte)TamperLatchStatus);
            data.Add("FLTH", (byte)FaultLatchStatus);
        }

        /// <summary>
        /// Keys may arrive in any order, unknown keys are ignored, and missing ones leave their
        /// fields zero. If a value does not fit the requested type, the As call throws, for example
        /// a 300 read with AsByte.
        /// </summary>
        public InputChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "A":
                        AreaLogicalId = map["A"].AsUInt16();
                        break;

                    case "ST":
                        // The byte is cast without checking it against InputState, so undefined
                        // bits are carried into CurrentState unchanged.
                        CurrentState = (InputState)map["ST"].AsByte();
                        break;

                    case "OM":
                        // "OM" carries the measured resistance as an unsigned 32-bit value.
                        Resistace = map["OM"].AsUInt32();
                        break;

                    case "IS":
                        IsolatedAlarms = (InputAlarmType)map["IS"].AsByte();
                        break;

                    case "IH":
                        InhibitedAlarms = (InputAlarmType)map["IH"].AsByte();
                        break;

                    case "ALTH":
                        AlarmLatchStatus = (AlarmLatchStatus)map["ALTH"].AsByte();
                        break;

                    case "TLTH":
                        TamperLatchStatus = (AlarmLatchStatus)map["TLTH"].AsByte();
                        break;

                    case "FLTH":
                        FaultLatchStatus = (AlarmLatchStatus)map["FLTH"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        /// <summary>
        /// Each enum prints by name, or as a number when no member matches.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} AreaLogicalId={2} CurrentState={3} Resistace={4} IsolatedAlarms={5} InhibitedAlarms={6} AlarmLatchStatus={7} TamperLatchStatus={8} FaultLatchStatus={9}", base.ToString(), LogicalId, AreaLogicalId, CurrentState, Resistace, IsolatedAlarms, InhibitedAlarms, AlarmLatchStatus, TamperLatchStatus, FaultLatchStatus);
        }

        #endregion
    }
}
