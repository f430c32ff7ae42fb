using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Device substitution event class encapsulating information like logical id, substitution type.
    /// </summary>
    public class DeviceSubstitutionEvent : MessageDataEventBase
    {
        /// <summary>
        /// Device unique identifier.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Device substitution status.
        /// </summary>
        public Boolean SubstitutionStatus = true;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceSubstitutionEvent; } }

        /// <summary>
        /// Private constructor for message packer.
        /// </summary>
        public DeviceSubstitutionEvent()
        {
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public DeviceSubstitutionEvent(MessagePackObjectDictionary map)
        : base(map)
        {
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID": this.LogicalId = map["ID"].AsUInt16();
                        break;
                    case "SUB": this.SubstitutionStatus = map["SUB"].AsBoolean();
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

            data.Add("ID", this.LogicalId);                 //LogicalId
            data.Add("SUB", this.SubstitutionStatus);      //Substituted
        }

        /// <summary>
        /// Returns string that represents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            return String.Format("[{0}], Id={1}, SubstitutionStatus={2}", base.ToString(), LogicalId, SubstitutionStatus);
        }
    }
}
