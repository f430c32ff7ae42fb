/*
 * Asks for alarms to be restored on one node, chosen by node type and logical id, and which alarms
 * depends on the type. Device or controller nodes carry DeviceAlarmType flags, input nodes carry
 * InputAlarmType flags, and other types carry a single bool. GetObjectData writes exactly one of
 * RDF, RIF or ROF beside TS, CTY and CID, and the map constructor reads whichever one is present.
 * FlagsAsString picks the matching flags for the log line.
 */
using System;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;
using System.Collections.Generic;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class RestoreCommand : MessageDataCommandBase
    {
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.RestoreCommand; }
        }

        public DateTime Timestamp;
        public RequestConfigurationNodeType NodeType;
        public ushort LogicalId;
        /// <summary>
        /// These initializers give All, and the parameterless constructor then sets None. The map
        /// constructor keeps All for whichever flag key the map lacks, because initializers run
        /// before any constructor body.
        /// </summary>
        public DeviceAlarmType DeviceAlarms = DeviceAlarmType.All;
        public InputAlarmType InputAlarms = InputAlarmType.All;
        public bool Other;

        public RestoreCommand()
        {
            Timestamp = DateTime.Now;
            LogicalId = 0;
            NodeType = RequestConfigurationNodeType.None;
            DeviceAlarms = DeviceAlarmType.None;
            InputAlarms = InputAlarmType.None;
            Other = false;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
            data.Add("CTY", (ushort)NodeType);
            data.Add("CID", LogicalId);

            // Only the key that fits NodeType is written. For example, InputConfiguration sends
            // InputAlarms as RIF and nothing for device alarms, while None and any other type fall
            // through to ROF.
            if (NodeType == RequestConfigurationNodeType.ControllerConfiguration ||
                NodeType == RequestConfigurationNodeType.DeviceConfiguration)
            {
                data.Add("RDF", (ushort)DeviceAlarms);
            }
            else if (NodeType == RequestConfigurationNodeType.InputConfiguration)
            {
                // InputAlarmType is narrowed to a byte, so only its low eight bits travel.
                data.Add("RIF", (byte)InputAlarms);
            }
            else
            {
                data.Add("ROF", Other);
            }
        }

        public RestoreCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            // Each key is read independently of CTY, so the order of keys in the map does not
            // matter.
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
                    case "RDF":
                        DeviceAlarms = (DeviceAlarmType)map["RDF"].AsUInt16();
                        break;
                    case "RIF":
                        InputAlarms = (InputAlarmType)map["RIF"].AsByte();
                        break;
                    case "ROF":
                        Other = map["ROF"].AsBoolean();
                        break;
                }
            }
        }

        private string FlagsAsString()
        {
            switch (NodeType)
            {
                // Only DeviceConfiguration and InputConfiguration print flag names; every other
                // type, ControllerConfiguration included, prints the fixed text.
                case RequestConfigurationNodeType.DeviceConfiguration:
                    return DeviceAlarms.ToString();
                case RequestConfigurationNodeType.InputConfiguration:
                    return InputAlarms.ToString();
                default:
                    return "All Alarms";
            }
        }

        public override string ToString()
        {
            return string.Format("{0} TimeStamp={1} NodeType={2} LogicalId={3} Alarms to Restore={4}",
                base.ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"), NodeType.ToString(), LogicalId, FlagsAsString());
        }
    }
}
