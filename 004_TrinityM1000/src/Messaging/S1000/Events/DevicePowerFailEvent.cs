/*
 * Reports a failure of a device's AC power supply, with the device logical id and an alarm status.
 * GetObjectData adds the base entries first and then adds "ID" and "ACF". The map constructor
 * reads those same keys back. The key names and value types on the two sides must stay matched, or
 * a field silently stays at its default.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Device AC power supply failure event.
    /// </summary>
    public class DevicePowerFailEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// AC power supply status.
        /// </summary>
        public PowerSupplyAlarmEnum PowerSupplyACFailed;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DevicePowerFailEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DevicePowerFailEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Dictionary.Add throws on a duplicate key, so "ID" must not be a key that
            // base.GetObjectData already wrote.
            data.Add("ID", LogicalId);
            // The enum goes out as one byte, which matches the AsByte read and the cast back in
            // the map constructor.
            data.Add("ACF", (byte)PowerSupplyACFailed);
        }

        public DevicePowerFailEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys are handled in whatever order the map holds them. A key that is absent leaves
            // its field at 0, and unknown keys fall to default and are skipped.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ACF":
                        // The enum cast does not check the byte, so a value with no matching
                        // member is kept as the raw number.
                        PowerSupplyACFailed = (PowerSupplyAlarmEnum)map["ACF"].AsByte();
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
            return string.Format("{0} LogicalId={1} PowerSupplyACFailed={2}", base.ToString(), LogicalId, PowerSupplyACFailed);
        }

        #endregion
    }
}
