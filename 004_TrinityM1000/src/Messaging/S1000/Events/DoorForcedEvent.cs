/*
 * Reports a door forced open, or the clearing of that condition, using the door logical id and a
 * restore flag. GetObjectData adds the base entries and then "ID" and "RS". The map constructor
 * reads the same keys back, so renaming a key on one side only would leave the field at its
 * default.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Door forced open event.
    /// </summary>
    public class DoorForcedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the door.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// true = the door forced condition is restored, false = it is active.
        /// </summary>
        public bool Restored;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DoorForcedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DoorForcedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Dictionary.Add throws if the base already added this key, so the names here must
            // stay apart from the base's keys.
            data.Add("ID", LogicalId);
            // Stored as a boolean, to match the AsBoolean read below.
            data.Add("RS", Restored);
        }

        public DoorForcedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // If "RS" is absent, Restored stays false and the door reads as still forced. If "ID"
            // is absent, LogicalId stays 0.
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

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        public override string ToString()
        {
            // Example: door 3 restored gives "<base> LogicalId=3 Restored=True".
            return string.Format("{0} LogicalId={1} Restored={2}", base.ToString(), LogicalId, Restored);
        }

        #endregion
    }
}
