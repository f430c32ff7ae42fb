/*
 * Reports a change in a door's operation state, using the door logical id, a restore flag and the
 * new state. GetObjectData adds the base entries and then "ID", "RS" and "OP". The map constructor
 * reads these keys back, so each key name and value type must match on both sides.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Door operation state changed event.
    /// </summary>
    public class DoorStateChangedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the door.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Restore flag of the event (true = restored, false = active).
        /// </summary>
        public bool Restored;

        /// <summary>
        /// The new operation state of the door.
        /// </summary>
        public DoorOperationState OperationState;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DoorStateChangedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DoorStateChangedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Dictionary.Add throws on a duplicate key, so these names must not clash with any key
            // the base wrote.
            data.Add("ID", LogicalId);
            data.Add("RS", Restored);
            // The state is sent as one byte and is cast back from that byte on the read side.
            data.Add("OP", (byte)OperationState);
        }

        public DoorStateChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys come in the map's own order. Any key that is missing leaves its field at the
            // default, so a map without "OP" yields the enum member whose value is 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "RS":
                        Restored = map["RS"].AsBoolean();
                        break;

                    case "OP":
                        // The cast does not check the byte, so a value with no defined state is
                        // kept as the raw number.
                        OperationState = (DoorOperationState)map["OP"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        public override string ToString()
        {
            // The state is printed before the restore flag, unlike the write order, for example
            // "<base> LogicalId=2 OperationState=<state> Restored=False".
            return string.Format("{0} LogicalId={1} OperationState={2} Restored={3}", base.ToString(), LogicalId, OperationState, Restored);
        }

        #endregion
    }
}
