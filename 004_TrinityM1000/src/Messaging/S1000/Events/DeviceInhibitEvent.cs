/*
 * Reports a change in which alarm types are inhibited on a device, carrying the new set and the
 * previous set in one event with the device's logical id. GetObjectData packs both sets as 16-bit
 * numbers under "IHF" and "IHP" with "ID", and the map constructor rebuilds them from AsUInt16.
 * ToString prints the before and after values side by side.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class DeviceInhibitEvent : MessageDataEventBase
    {
        #region Properties and Fields

        public ushort LogicalId;

        /// <summary>
        /// Packed as a ushort, so every value used here must fit in 16 bits.
        /// </summary>
        public DeviceAlarmType InhibitedAlarms;
        public DeviceAlarmType PreviousInhibitedAlarms;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceInhibitEvent; } }

        #endregion Properties and Fields

        #region Construction

        public DeviceInhibitEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // Both sets are cast to ushort for packing, matching the AsUInt16 reads in the map
            // constructor.
            data.Add("IHF", (ushort)InhibitedAlarms);
            data.Add("IHP", (ushort)PreviousInhibitedAlarms);
        }

        public DeviceInhibitEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Missing keys leave the field at zero, so an absent "IHP" reads as no previously
            // inhibited alarms.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "IHF":
                        InhibitedAlarms = (DeviceAlarmType)map["IHF"].AsUInt16();
                        break;

                    case "IHP":
                        PreviousInhibitedAlarms = (DeviceAlarmType)map["IHP"].AsUInt16();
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
            return string.Format("{0} LogicalId={1} InhibitedAlarms=[{2}] PreviousInhibitedAlarms=[{3}]",
                base.ToString(),
                LogicalId,
                InhibitedAlarms.ToString(),
                PreviousInhibitedAlarms.ToString());
        }
        #endregion
    }
}
