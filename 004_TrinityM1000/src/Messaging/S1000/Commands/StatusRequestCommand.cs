/*
 * Requests status for nodes chosen by node type and logical id, and converts the request to and
 * from MessagePack maps under TS, STY and SID. The defaults, NodeType All and LogicalId 0, come
 * from field initializers. Those run before the base constructor, so they also hold for a parsed
 * map that lacks STY or SID.
 */
using System;
using LORVEVIK.Embedded.Common;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class StatusRequestCommand : MessageDataCommandBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.StatusRequestCommand; } }

        public DateTime Timestamp = DateTime.Now;
        public RequestStatusNodeType NodeType = RequestStatusNodeType.All;
        public ushort LogicalId = 0;

        public StatusRequestCommand() { }

        public StatusRequestCommand(RequestStatusNodeType nodeStatus, ushort statusLogicalId)
        {
            Timestamp = DateTime.Now;
            NodeType = nodeStatus;
            LogicalId = statusLogicalId;
        }

        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());   // DateTime
            // NodeType is sent as a ushort and read back with AsUInt16 before the cast, so sender
            // and receiver use the same width.
            data.Add("STY", (ushort)NodeType);   // Status type
            data.Add("SID", LogicalId);         // Logical ID
        }
        #endregion Json

        #region Serialization
        public StatusRequestCommand(MessagePackObjectDictionary map) : base(map)
        {
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "TS":      // Timestamp
                        // A received TS replaces the DateTime.Now set by the initializer.
                        Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;
                    case "STY":     // Status type
                        NodeType = (RequestStatusNodeType)map["STY"].AsUInt16();
                        break;
                    case "SID":     // Logical ID
                        LogicalId = map["SID"].AsUInt16();
                        break;
                }
            }
        }
        #endregion Serialization

        public override string ToString()
        {
            return string.Format("{0} TimeStamp={1} NodeType={2} LogicalId={3}", base.ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"), NodeType.ToString(), LogicalId);
        }
    }
}
