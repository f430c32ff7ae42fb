using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// ARC configuration.
    /// </summary>
    public class ArcConfiguration : MessageDataConfigurationBase
    {
        /// <summary>
        /// Arc unique id.
        /// </summary>
        public ushort LogicalId { get; set; }

        /// <summary>
        /// Type identifier for this configuration.
        /// </summary>
        public ArcTypeIdentifier TypeIdentifier;

        /// <summary>
        /// ARC Transport Layer.
        /// </summary>
        public ArcTransportLayerType TransportLayer;

        /// <summary>
        /// ARC Protocol.
        /// </summary>
        public ArcProtocolType Protocol;

        /// <summary>
        ///  Indicates a primary ARC to send to.
        /// </summary>
        public bool IsPrimary;

        /// <summary>
        /// ARC remote port number.
        /// </summary>
        public ushort PortNumber;

        /// <summary>
        /// ARC remote ip address.
        /// </summary>
        public string Address;

        /// <summary>
        /// Array of reporting events for this controller.
        /// </summary>
        public ArcTable Table;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ArcConfiguration; } }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public ArcConfiguration()
        {
            // The parameterless constructor leaves TypeIdentifier and IsPrimary at their CLR
            // defaults (zero and false). Address starts empty rather than null, so GetObjectData
            // can truncate it.
            LogicalId = 0;
            PortNumber = 0;
            Address = string.Empty;
            Table = ArcTable.Unassigned;
            Protocol = ArcProtocolType.Websocket;
            TransportLayer = ArcTransportLayerType.TCPOverETH;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcConfiguration"/> class.
        /// </summary>
        /// <param name="logicalId"></param>
        /// <param name="portNumber"></param>
        /// <param name="address"></param>
        /// <param name="table"></param>
        /// <param name="arcProtocol"></param>
        /// <param name="layerType"></param>
        /// <param name="typeIdentifier"></param>
        /// <param name="primary">true indicates we are sending a config for a primary arc</param>
        public ArcConfiguration(
            ushort logicalId,
            ushort portNumber,
            string address,
            ArcTable table,
            ArcProtocolType arcProtocol,
            ArcTransportLayerType layerType,
            ArcTypeIdentifier typeIdentifier,
            bool primary = false)
        {
            LogicalId = logicalId;
            PortNumber = portNumber;
            Address = address;
            Table = table;
            Protocol = arcProtocol;
            TransportLayer = layerType;
            TypeIdentifier = typeIdentifier;
            IsPrimary = primary;
        }

        /// <summary>
        /// Gets object data that is to be serialized
        /// </summary>
        /// <param name="data"></param>
        public override void GetObjectData(ref Dictionary<String, Object> data)
        {
            // These keys are the wire names, and the map constructor matches them exactly.
            // Renaming a key on one side only breaks the round trip.
            data.Add("ID", LogicalId);                                      //ID
            // Each enum goes out as a single byte, so a value must fit in 0–255 to survive the
            // cast.
            data.Add("ATI", (Byte)TypeIdentifier);                          //ATI
            data.Add("ATL", (Byte)TransportLayer);                          //ATL
            data.Add("APT", (Byte)Protocol);                                //APT
            data.Add("APP", IsPrimary);                                     //APP
            // Address must not be null here. It is cut to at most 63 characters: a 70-character
            // address sends its first 63, and a 10-character one is sent whole.
            data.Add("ADD", Address.Substring(0, Math.Min(Address.Length, 63)));    //ADD
            data.Add("PN", PortNumber);                                     //PN
            data.Add("AT", (Byte)Table);                                    //AT
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public ArcConfiguration(MessagePackObjectDictionary map)
        : base(map)
        {
            // This constructor does not run the parameterless one. Fields whose key is absent keep
            // CLR defaults: Address stays null and the enums stay zero. Keys not listed below are
            // ignored.
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID":
                        this.LogicalId = map["ID"].AsUInt16();
                        break;
                    case "PN":
                        this.PortNumber = map["PN"].AsUInt16();
                        break;
                    case "ADD":
                        this.Address = map["ADD"].AsString();
                        break;
                    case "AT":
                        // The byte is cast without range checking, so an undefined value is stored
                        // as is.
                        this.Table = (ArcTable)map["AT"].AsByte();
                        break;
                    case "ATI":
                        this.TypeIdentifier = (ArcTypeIdentifier)map["ATI"].AsByte();
                        break;
                    case "ATL":
                        this.TransportLayer = (ArcTransportLayerType)map["ATL"].AsByte();
                        break;
                    case "APT":
                        this.Protocol = (ArcProtocolType)map["APT"].AsByte();
                        break;
                    case "APP":
                        this.IsPrimary = map["APP"].AsBoolean();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a string representation of the Transport Layer option.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the transport layer.</returns>
        public string TransportLayerTypeAsString()
        {
            // Any value without a case, including undefined bytes read from a map, is reported as
            // "Other".
            switch (TransportLayer)
            {
                case ArcTransportLayerType.TCPOverETH:
                    return "TCP over Ethernet";

                case ArcTransportLayerType.TCPOverGPRS:
                    return "TCP over GPRS";

                case ArcTransportLayerType.UDPOverETH:
                    return "UDP over Ethernet";

                case ArcTransportLayerType.UDPOverGPRS:
                    return "UDP over GPRS";

                case ArcTransportLayerType.PSTN:
                    return "PSTN";
                
                case ArcTransportLayerType.TCPOverWiFi:
                    return "TCP over WiFi";
                
                case ArcTransportLayerType.UDPOverWiFi:
                    return "UDP over WiFi";

                case ArcTransportLayerType.TCPOverETH2:
                    return "TCP over Ethernet 2";

                case ArcTransportLayerType.UDPOverETH2:
                    return "UDP over Ethernet 2";

                default:
                    return "Other";
            }
        }

        /// <summary>
        /// Returns string that represents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            return String.Format("{0} LogicalId={1} Address={2} Port={3}, AT={4}", base.ToString(), LogicalId, Address, PortNumber, Table);
        }
    }
}
