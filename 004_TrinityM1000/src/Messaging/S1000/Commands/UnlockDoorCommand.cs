/*
 * Command message with the same fields and data keys as the lock command (ID, DT and TS) but its
 * own type code. It packs and unpacks through the same paths, and the type code picks this class
 * on receipt.
 */
using System.Collections.Generic;
using System.Text;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class UnlockDoorCommand : MessageDataCommandBase
    {
        public ushort LogicalId;
        public ushort Duration;
        /// <summary>
        /// Through its enum name, this type code decides that received data is built as this class
        /// under the Commands namespace.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.UnlockDoorCommand; } }
        public System.DateTime Timestamp = System.DateTime.Now;

        #region Constructors    

        public UnlockDoorCommand() : base()
        {
            // do nothing
        }

        /// <summary>
        /// ID, DT and TS are added after base, whose command version adds nothing, and the map
        /// constructor below reads them back.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("ID", LogicalId);
            data.Add("DT", Duration);
            data.Add("TS", LORVEVIK.Embedded.Messaging.DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
        }


        /// <summary>
        /// Missing keys leave the fields at zero and the timestamp at the creation time.
        /// </summary>
        public UnlockDoorCommand(MessagePackObjectDictionary map) : base(map)
        {
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "ID": LogicalId = map["ID"].AsUInt16(); break;
                    case "DT": Duration = map["DT"].AsUInt16(); break;
                    case "TS": Timestamp = LORVEVIK.Embedded.Messaging.DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32()); break;
                }
            }
        }

        #endregion // Constructors    

        public override string ToString()
        {
            var description = new StringBuilder();
            description.AddLogicalId("LogicalId", LogicalId);
            description.AddDescription("Duration", Duration);
            description.AddDescription("Timestamp", Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
            return string.Format("{0} {1}", base.ToString(), description.ToString());
        }
    }
}
