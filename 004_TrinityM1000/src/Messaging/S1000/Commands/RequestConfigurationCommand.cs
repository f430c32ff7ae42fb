/*
 * Requests the configuration of one node, given by a node type and a logical id. GetObjectData
 * adds TS, CTY and CID after the base entries, and the map constructor reads those three keys back
 * and ignores the others.
 */
using System;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;
using System.Collections.Generic;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class RequestConfigurationCommand : MessageDataCommandBase
    {
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.RequestConfigurationCommand; }
        }

        public RequestConfigurationNodeType NodeType;
        public ushort LogicalId;
        /// <summary>
        /// Set whenever the object is built, including when it is built from a map, so it holds the
        /// construction time until a TS key overwrites it.
        /// </summary>
        public DateTime Timestamp = DateTime.Now;


        public RequestConfigurationCommand()
        {
        }

        /// <summary>
        /// Only the id and the type are supplied; Timestamp comes from its initializer.
        /// </summary>
        public RequestConfigurationCommand(ushort logicalId, RequestConfigurationNodeType nodeType)
        {
            LogicalId = logicalId;
            NodeType = nodeType;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
            // The node type enum goes out as its ushort value and comes back through a cast, so an
            // unknown number still gives an enum value without error.
            data.Add("CTY", (ushort)NodeType);
            data.Add("CID", LogicalId);
        }

        public RequestConfigurationCommand(MessagePackObjectDictionary map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                string skey = (string)key;
                switch (skey)
                {
                    case "TS":
                        Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                    case "CTY":
                        NodeType = (RequestConfigurationNodeType)map["CTY"].AsUInt16();
                        break;
                    case "CID":
                        LogicalId = map["CID"].AsUInt16();
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} Timestamp={1} NodeType={2} LogicalId={3}",
            base.ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"), NodeType.ToString(), LogicalId);
        }
    }
}
