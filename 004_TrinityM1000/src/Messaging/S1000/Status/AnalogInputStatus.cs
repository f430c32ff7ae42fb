/*
 * Holds an analog input's logical id, reading and sensor type, which GetObjectData writes to a
 * string-keyed map under "ID", "ST" and "STY" and the map constructor reads back from the same
 * keys.
 */
using System.Collections.Generic;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    public class AnalogInputStatus : Common.S1000.MessageDataStatusBase
    {
        public ushort LogicalId;
        /// <summary>
        /// This initial 100 is what remains when a deserialized map has no "ST" key.
        /// </summary>
        public short AnalogValue = 100;
        public ushort SensorType;

        [MsgPack.Serialization.MessagePackIgnoreAttribute]
        public override Common.S1000.SerializedDataType DataType
        {
            get { return Common.S1000.SerializedDataType.AnalogInputStatus; }
        }

        public AnalogInputStatus()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("ST", AnalogValue);
            data.Add("STY", SensorType);
        }

        public AnalogInputStatus(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys with no matching case are ignored, and absent keys keep the field initializers,
            // so partial maps still deserialize.
            foreach (MessagePackObject item in map.Keys)
            {
                var key = (string)item;
                switch (key)
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "ST":
                        // AsInt16 keeps the sign, so negative readings survive the round trip.
                        AnalogValue = map["ST"].AsInt16();
                        break;
                    case "STY":
                        SensorType = map["STY"].AsByte();
                        break;                    
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} AnalogValue={2}, SensorType={3}", base.ToString(), LogicalId,
                             AnalogValue, SensorType);
        }
    }
}
