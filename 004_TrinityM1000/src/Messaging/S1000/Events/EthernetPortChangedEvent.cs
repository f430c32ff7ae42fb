/*
 * Reports an Ethernet interface on a device going up or down, carrying the device's logical id, an
 * interface index and a status flag. GetObjectData packs them under "ID", "IF" and "ST" after the
 * base fields, and the map constructor reads the same keys back. ToString names the controller
 * specially and prints the status as Up or Down.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class EthernetPortChangedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Index of the interface on the device; it is packed and read as a ushort.
        /// </summary>
        public ushort InterfaceIndex;

        /// <summary>
        /// Defaults to up. The initializer also runs for the map constructor, so a map without "ST"
        /// gives true.
        /// </summary>
        public bool Status = true;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.EthernetPortChangedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public EthernetPortChangedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("ST", Status);
            data.Add("IF", InterfaceIndex);
        }

        public EthernetPortChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are ignored, and missing "ID" or "IF" leave 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ST":
                        Status = map["ST"].AsBoolean();
                        break;

                    case "IF":
                        InterfaceIndex = map["IF"].AsUInt16();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        public override ushort InformativeLogicalId
        {
            get
            {
                return LogicalId;
            }
        }

        public override string ToString()
        {
            // A LogicalId equal to CommonConsts.ControllerLogicalId prints "DeviceId=Controller";
            // any other id prints as a number, followed by the interface index and "Up" or "Down".
            return string.Format("{0} DeviceId={1} InterfaceIndex={2} Status={3}",
                base.ToString(),
                LogicalId == CommonConsts.ControllerLogicalId ? "Controller" : LogicalId.ToString(),
                InterfaceIndex,
                 Status ? "Up" : "Down");
        }
        #endregion
    }
}
