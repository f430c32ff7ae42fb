/*
 * Asks for one configuration node, identified by node type and logical id, to be deleted, and
 * converts the request to and from MessagePack maps under TS, CTY and CID. NodeType travels as a
 * ushort and is cast back to RequestConfigurationNodeType on receipt, so a number outside the enum
 * is kept rather than rejected.
 */
using System;
using LORVEVIK.Embedded.Common;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class DeleteConfigurationCommand : MessageDataCommandBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeleteConfigurationCommand; } }

        public DateTime Timestamp;
        public RequestConfigurationNodeType NodeType;
        public ushort LogicalId = 0;
        
        public DeleteConfigurationCommand()
        {
            Timestamp = DateTime.Now;
            LogicalId = 0;
            NodeType = RequestConfigurationNodeType.None;
        }

        public DeleteConfigurationCommand(RequestConfigurationNodeType configurationNodeType, ushort logicalId)
        {
            Timestamp = DateTime.Now;
            LogicalId = logicalId;
            NodeType = configurationNodeType;
        }

        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());     // DateTime
            // The enum is cast to ushort for the wire, and the map constructor reads it with
            // AsUInt16, so both sides use the same width.
            data.Add("CTY", (ushort)NodeType);                      // Config type
            data.Add("CID", LogicalId);                         // Logical ID
        }
        #endregion Json

        #region Serialization
        public DeleteConfigurationCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            // Missing keys keep their defaults: LogicalId is 0 from its initializer, NodeType is
            // the enum's zero value and Timestamp is default(DateTime). The parameterless
            // constructor's values are not applied here.
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "TS":      // Timestamp
               		    Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;
                    case "CTY":     // Config type
                        NodeType = (RequestConfigurationNodeType)map["CTY"].AsUInt16();
                        break;
                    case "CID":     // Logical ID
                        LogicalId = map["CID"].AsUInt16();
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
