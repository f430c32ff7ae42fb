using System;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Identification of controller's event that user database is 90% full.
    /// </summary>
    public class UserDatabase90PercentsFullEvent : MessageDataEventBase
    {
        /// <summary>
        /// Controller unique id.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Indication that there are maximum of allowed users and no more users can be added to the database.
        /// </summary>
        public Boolean Restore;

        /// <summary>
        /// Time indication of the event occurred.
        /// </summary>
        public DateTime TimeStamp;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.UserDatabase90PercentsFullEvent; } }

        /// <summary>
        /// Private constructor for message packer.
        /// </summary>
        public UserDatabase90PercentsFullEvent()
        {
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public UserDatabase90PercentsFullEvent(MessagePackObjectDictionary map)
        : base(map)
        {
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID": this.LogicalId = map["ID"].AsUInt16();
                        break;
                    case "RS": this.Restore = map["RS"].AsBoolean();
                        break;
                    case "TS": this.TimeStamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                }
            }
        }

        /// <summary>
        /// Returns string that represents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            return String.Format("[{0}], Id={1}, Restored={2}, TimeStamp={3}", base.ToString(), LogicalId, Restore, TimeStamp);
        }
    }
}
