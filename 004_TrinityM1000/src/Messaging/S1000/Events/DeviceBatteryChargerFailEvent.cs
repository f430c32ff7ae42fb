/*
 * Carries a device's logical id and its battery charger status, converting them to and from a
 * MessagePack map. GetObjectData writes ID and BCF after the base entries. The map constructor
 * reads them back after the base constructor, restoring the PowerSupplyAlarmEnum value from one
 * byte.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Device battery charger failure event.
    /// </summary>
    public class DeviceBatteryChargerFailEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Battery charger status.
        /// </summary>
        public PowerSupplyAlarmEnum BatteryChargerStatus;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceBatteryChargerFailEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DeviceBatteryChargerFailEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // The status goes out as a single byte, matching the AsByte read in the map
            // constructor.
            data.Add("BCF", (byte)BatteryChargerStatus);
        }

        public DeviceBatteryChargerFailEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are ignored. A missing BCF leaves the status at the enum's zero value.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "BCF":
                        // There is no range check: a byte of 2 becomes (PowerSupplyAlarmEnum)2
                        // whether or not the enum names it, and ToString prints its name or a bare
                        // "2".
                        BatteryChargerStatus = (PowerSupplyAlarmEnum)map["BCF"].AsByte();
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
            return string.Format("{0} LogicalId={1} BatteryChargerStatus={2}", base.ToString(), LogicalId, BatteryChargerStatus);
        }

        #endregion
    }
}
