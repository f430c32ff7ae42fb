/*
 * Reports a change in which alarm types are isolated on a device, carrying the new set and the
 * previous set in one event with the device's logical id. GetObjectData packs both sets as 16-bit
 * numbers under "ISF" and "ISP" with "ID", and the map constructor rebuilds them from AsUInt16.
 * ToString prints the before and after values side by side.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class DeviceIsolateEvent : MessageDataEventBase
    {
        #region Properties and Fields

        public ushort LogicalId;

        /// <summary>
        /// Packed as a ushort, so every value used here must fit in 16 bits.
        /// </summary>
        public DeviceAlarmType IsolatedAlarms;
        public DeviceAlarmType PreviousIsolatedAlarms;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceIsolateEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DeviceIsolateEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // Both sets are cast to ushort for packing, matching the AsUInt16 reads in the map
            // constructor.
            data.Add("ISF", (ushort)IsolatedAlarms);
            data.Add("ISP", (ushort)PreviousIsolatedAlarms);
        }

        public DeviceIsolateEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Missing keys leave the field at zero, so an absent "ISP" reads as no previously
            // isolated alarms.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ISF":
                        IsolatedAlarms = (DeviceAlarmType)map["ISF"].AsUInt16();
                        break;

                    case "ISP":
                        PreviousIsolatedAlarms = (DeviceAlarmType)map["ISP"].AsUInt16();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        /// <summary>
        /// Lets generic event handling find the device this event is about without knowing this
        /// class.
        /// </summary>
        public override ushort InformativeLogicalId
        {
            get
            {
                return LogicalId;
            }
        }

        public override string ToString()
        {
            // The enum ToString prints the name of a value, or its number when the value has no
            // name.
            return string.Format("{0} LogicalId={1} IsolatedAlarms=[{2}] PreviousIsolatedAlarms=[{3}]",
                base.ToString(),
                LogicalId,
                IsolatedAlarms.ToString(),
                PreviousIsolatedAlarms.ToString());
        }
        #endregion
    }
}
