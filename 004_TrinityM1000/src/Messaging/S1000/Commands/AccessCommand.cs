/*
 * Holds an access command for one logical id, with a duration and a timestamp, and converts it to
 * and from MessagePack maps. GetObjectData adds the keys ID, DT and TS after the base class
 * entries, and the map constructor reads the same keys back, so a key renamed on one side must be
 * renamed on the other. This class ignores any other keys. A missing key leaves the field's
 * initializer value, for example Duration stays 10.
 */
using System;
using LORVEVIK.Embedded.Common;
using MsgPack;
using MsgPack.Serialization;
using System.Text;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class AccessCommand : MessageDataCommandBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessCommand; } }

        public DateTime Timestamp = DateTime.Now;
        public ushort LogicalId = 0;
        public ushort Duration = 10;

        public AccessCommand() { }

        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);          // Logical ID
            data.Add("DT", Duration);           // Duration
            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());   // DateTime
        }
        #endregion Json

        #region Serialization
        public AccessCommand(MessagePackObjectDictionary map) : base(map)
        {
            // Keys are handled in whatever order the map yields them. Timestamp keeps the
            // DateTime.Now set by its initializer when TS is absent.
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "ID":      // Logical ID
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "DT":      // Duration
                        Duration = map["DT"].AsUInt16();
                        break;

                    case "TS":      // Timestamp
                        Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;
                }
            }
        }
        #endregion Serialization
        
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AddLogicalId("LogicalId", LogicalId);
            sb.AddDescription("Duration", Duration);
            sb.AddDescription("Timestamp", Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
            return string.Format("{0} {1}", base.ToString(), sb.ToString());
        }
    }
}
