/*
 * Reports a floor selection on a device, with the device logical id and a failure flag.
 * GetObjectData adds the base entries and then "ID" and "FAIL". The map constructor reads those
 * keys back, so the key names and types must match on both sides.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Floor select event.
    /// </summary>
    public class FloorSelectEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// true = the floor selection failed.
        /// </summary>
        public bool FloorSelectionFail;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.FloorSelectEvent; } }

        #endregion Properties and Fields

        #region Construction

        public FloorSelectEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Dictionary.Add throws on a duplicate key, so these keys must stay distinct from the
            // base's keys.
            data.Add("ID", LogicalId);
            // Written as a boolean, to match the AsBoolean read in the map constructor.
            data.Add("FAIL", FloorSelectionFail);
        }

        public FloorSelectEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // If "FAIL" is absent, FloorSelectionFail stays false and the selection reads as
            // successful. If "ID" is absent, LogicalId stays 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "FAIL":
                        FloorSelectionFail = map["FAIL"].AsBoolean();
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
            // Example: a failed selection on device 5 gives "<base> LogicalId=5
            // FloorSelectionFail=True".
            return string.Format("{0} LogicalId={1} FloorSelectionFail={2}", base.ToString(), LogicalId, FloorSelectionFail);
        }

        #endregion
    }
}
