/*
 * Reports a door isolation and carries only the door logical id beyond the base event data.
 * GetObjectData writes the id under "ID" after the base entries. The map constructor reads "ID"
 * back and skips every other key it does not recognise.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Door isolate event.
    /// </summary>
    public class DoorIsolateEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the door.
        /// </summary>
        public ushort LogicalId;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DoorIsolateEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DoorIsolateEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Dictionary.Add throws on a duplicate key, so "ID" must not be a key the base writes.
            data.Add("ID", LogicalId);
        }

        public DoorIsolateEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // If "ID" is missing from the map, LogicalId keeps its default of 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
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
            // For door 4 this gives "<base> LogicalId=4".
            return string.Format("{0} LogicalId={1}", base.ToString(), LogicalId);
        }

        #endregion
    }
}
