using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Identification of controller's event of communication state - controller is running from one of the backup supervisory lines.
    /// </summary>
    public class ControllerRunningFromBackupCommsEvent : MessageDataEventBase
    {
        /// <summary>
        /// Controller unique id.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Indication that controller is running from backup supervisory line.
        /// </summary>
        public Boolean Restore = true;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ControllerRunningFromBackupCommsEvent; } }

        /// <summary>
        /// Private constructor for message packer.
        /// </summary>
        public ControllerRunningFromBackupCommsEvent()
        {
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public ControllerRunningFromBackupCommsEvent(MessagePackObjectDictionary map)
        : base(map)
        {
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID" : this.LogicalId = map["ID"].AsUInt16();
                        break;
                    case "RS" : this.Restore = map["RS"].AsBoolean();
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
            data.Add("RS", this.Restore);       //Restore
        }

        /// <summary>
        /// Returns string that represents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            return String.Format("[{0}], Id={1}, Restore={2}", base.ToString(), LogicalId, Restore);
        }
    }
}
