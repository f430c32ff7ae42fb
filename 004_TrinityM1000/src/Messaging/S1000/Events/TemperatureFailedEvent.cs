/*
 * Reports a temperature reading for a location going out of range or back into it, carrying the
 * logical id, the location, a failed flag, the value in thousandths of a degree Celsius, and the
 * latch status. GetObjectData packs the signed value as a uint, and the map constructor accepts
 * either a uint or a signed int under "STT" and turns both back into the same int. ToString
 * divides by 1000 to print degrees.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class TemperatureFailedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the 
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// The measurement is located?
        /// </summary>
        public TemperatureLocationType Location;

        /// <summary>
        /// true = out of range
        /// false = in range
        /// </summary>
        public bool TemperatureFailed;

        /// <summary>
        /// Temperature value
        ///  Celsius/C distances (x1000; e.g. 40.845 C.)
        /// </summary>
        public int TemperatureValue = 25000;           

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.TemperatureFailedEvent; } }

        /// <summary>
        /// Is the temperature fialure latch or non latch event
        /// </summary>
        public AlarmLatchStatus LatchStatus;

        #endregion Properties and Fields

        #region Construction

        public TemperatureFailedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("L", (byte)Location);
            data.Add("STF", TemperatureFailed);
            // The int is reinterpreted as a uint, so a negative reading survives. For example,
            // -5000 (-5.0 C) is packed as 4294962296.
            data.Add("STT", (uint)TemperatureValue);
            data.Add("LTH", (byte)LatchStatus);
        }

        public TemperatureFailedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are ignored. A missing "STT" leaves the default of 25000.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "L":
                        Location = (TemperatureLocationType)map["L"].AsByte();
                        break;

                    case "STF":
                        TemperatureFailed = map["STF"].AsBoolean();
                        break;

                    case "STT":
                        // A uint comes back through an unchecked cast, turning 4294962296 into
                        // -5000 again. Any other number is read as a signed int directly.
                        TemperatureValue = map["STT"].IsTypeOf<uint>() == true
                            ? unchecked((int)map["STT"].AsUInt32())
                            : map["STT"].AsInt32();
                        break;

                    case "LTH":
                        LatchStatus = (AlarmLatchStatus)map["LTH"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        /// <summary>
        /// Lets generic event handling find the item this event is about without knowing this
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
            // The value is divided by 1000.0 for display, so 40845 prints as "Value=[40.845C]".
            return string.Format("{0} LogicalId={1} Location=[{2}] Value=[{3}C] Status=[{4}] LatchStatus=[{5}]",
                base.ToString(), LogicalId, 
                Location.ToString(),
                (TemperatureValue/1000.0).ToString(),
                TemperatureFailed ? "Out of Range" : "In Range",
                LatchStatus.AsString());
        }

        #endregion
    }
}
