/*
 * Carries a device's logical id and its battery failure status, converting them to and from a
 * MessagePack map. GetObjectData writes ID and BFS after the base entries. The map constructor
 * reads them back after the base constructor, turning the BFS byte back into a
 * PowerSupplyAlarmEnum.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Device battery failure event.
    /// </summary>
    public class DeviceBatteryFailEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Battery failure status.
        /// </summary>
        public PowerSupplyAlarmEnum BatteryFailedStatus;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceBatteryFailEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DeviceBatteryFailEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // The status is written as one byte, matching the AsByte read below.
            data.Add("BFS", (byte)BatteryFailedStatus);
        }

        public DeviceBatteryFailEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are skipped. A missing BFS leaves BatteryFailedStatus at the enum's
            // zero value.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "BFS":
                        // The cast is unchecked: any byte, such as 3, becomes
                        // (PowerSupplyAlarmEnum)3 even if no member has that value, and it prints
                        // as "3".
                        BatteryFailedStatus = (PowerSupplyAlarmEnum)map["BFS"].AsByte();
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
            return string.Format("{0} LogicalId={1} BatteryFailedStatus={2}", base.ToString(), LogicalId, BatteryFailedStatus);
        }

        #endregion
    }
}
