/*
 * Carries a device's logical id, its battery level and a charging flag, converting them to and
 * from a MessagePack map. GetObjectData writes ID, BLV and BCHG after the base entries. The map
 * constructor reads the same keys after the base constructor, so names and types must match on
 * both sides.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Device battery level event.
    /// </summary>
    public class DeviceBatteryLevelEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Battery level in percent.
        /// </summary>
        public byte BatteryLevel;

        /// <summary>
        /// true = the battery is charging.
        /// </summary>
        public bool Charging;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceBatteryLevelEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DeviceBatteryLevelEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // The level is a byte, so any value from 0 to 255 is written and read back unchanged.
            data.Add("BLV", BatteryLevel);
            data.Add("BCHG", Charging);
        }

        public DeviceBatteryLevelEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are skipped. Missing keys leave a zero level or a false flag, which
            // look the same as real zeros.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "BLV":
                        // AsByte reads the level back into the same one-byte range it was written
                        // from.
                        BatteryLevel = map["BLV"].AsByte();
                        break;

                    case "BCHG":
                        Charging = map["BCHG"].AsBoolean();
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
            // Example: id 2 at 80 while charging prints as "LogicalId=2 BatteryLevel=80
            // Charging=True" after the base text.
            return string.Format("{0} LogicalId={1} BatteryLevel={2} Charging={3}", base.ToString(), LogicalId, BatteryLevel, Charging);
        }

        #endregion
    }
}
