using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Analog input alarm event class encapsulating information like logical id, alarmed flag.
    /// </summary>
    public class AnalogInputAlarmEvent : MessageDataEventBase
    {
        /// <summary>
        /// Analog input unique identifier.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Analog input alarm event.
        /// </summary>
        public Int16  AnalogValue = 100;
        
        /// <summary>
        /// Indication that analog input is alarmed.
        /// </summary>
        public Boolean Alarmed = true;
        
        /// <summary>
        /// Sensor type
        /// </summary>
        public UInt16 SensorType;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AnalogInputAlarmEvent; } }

        /// <summary>
        /// Private constructor for message packer.
        /// </summary>
        public AnalogInputAlarmEvent()
        {
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public AnalogInputAlarmEvent(MessagePackObjectDictionary map)
        : base(map)
        {
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID": this.LogicalId = map["ID"].AsUInt16();
                        break;
                    case "ST": this.AnalogValue = map["ST"].AsInt16();
                        break;
                    case "STY": this.SensorType = map["STY"].AsByte();
                        break;
                    case "ALM": this.Alarmed = map["ALM"].AsBoolean();
                        break;
                }
            }
        }

        /// <summary>
        /// Gets object data that is to be serialized
        /// </summary>
        /// <param name="data"></param>
        public override void GetObjectData(ref Dictionary<String, Object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", this.LogicalId);     //LogicalId
            data.Add("ST", this.AnalogValue);   //Alarm level
            data.Add("STY", this.SensorType);   //Sensor Type
            data.Add("ALM", this.Alarmed);      //Alarmed
        }

        /// <summary>
        /// Returns string that represents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            return String.Format("{0} LogicalId={1} AnalogValue={2}, SensorType={3}, Alarmed={4}",
                                 base.ToString(), LogicalId, AnalogValue, SensorType, Alarmed);
        }
    }
}
