/*
 * Carries one analog input reading and converts it to and from a MessagePack map with short string
 * keys. GetObjectData appends ID, ST and STY after the base entries, and the map constructor reads
 * those same keys after the base has read its own. The key names and numeric types must therefore
 * stay matched on both sides.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Analog input value changed event.
    /// </summary>
    public class AnalogInputChangedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// Analog input unique identifier.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Analog input value.
        /// </summary>
        public short AnalogValue;

        /// <summary>
        /// Sensor type.
        /// </summary>
        public ushort SensorType;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AnalogInputChangedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public AnalogInputChangedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Base entries are added first. Dictionary.Add throws on a repeated key, so ID, ST and
            // STY must not clash with any key the base adds.
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // The value is signed: -5 is written as -5 under ST, and AsInt16 restores it as -5.
            data.Add("ST", AnalogValue);
            data.Add("STY", SensorType);
        }

        public AnalogInputChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // A key missing from the map leaves its field at zero. Any key not listed here falls
            // to default and is skipped.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ST":
                        AnalogValue = map["ST"].AsInt16();
                        break;

                    case "STY":
                        SensorType = map["STY"].AsUInt16();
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
            return string.Format("{0} LogicalId={1} AnalogValue={2} SensorType={3}", base.ToString(), LogicalId, AnalogValue, SensorType);
        }

        #endregion
    }
}
