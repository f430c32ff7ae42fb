namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using global::LORVEVIK.Embedded.Messaging.S1000.Utils;
    using System;
    using System.Collections.Generic;

    #endregion Using Directives

    public class EthernetPortStatus : MessageDataStatusBase
    {
        #region Public Constructors

        public EthernetPortStatus()
        {
        }
        #endregion Public Constructors


        #region Public Properties

        /// <summary>
        /// The serialized data type of this instance.
        /// </summary>
        [global::MsgPack.Serialization.MessagePackIgnore]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.EthernetPortStatus; }
        }


        #region EthernetPortStatus specific member fields

        /// <summary>
        /// Logical id of the device.
        /// </summary>
        public ushort LogicalId;

        public string MACAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }
        private string macAddress = string.Empty;	// When set to null, SmartSerializer fails, defaulting serializes as nil.

        /// <summary>
        /// The addresses default to IPAddress.Any so that GetObjectData and ToString, which call
        /// ToString on each one, never hit a null field that was never set.
        /// </summary>
        public IPAddress IPAddress = IPAddress.Any;

        public IPAddress Mask = IPAddress.Any;

        public IPAddress DefaultGateway = IPAddress.Any;

        public bool EthernetCableStatus;

        public IPAddress DomainNameServer1 = IPAddress.Any;

        public IPAddress DomainNameServer2 = IPAddress.Any;

        public IPAddress DomainNameServer3 = IPAddress.Any;

        public IPInterfaceStatusType InterfaceStatus;

        public bool EthernetEnabled;
        #endregion

        #endregion Public Properties

        #region Methods


        /// <summary>
        /// Convert the object to a dictionary object which can be used for
        /// json serialization and deserialization.
        /// As Json is string based and has no notion of constants, we convert
        /// each of the known data members into a shortened dictionary key.
        /// </summary>
        ///
        /// <param name="data">Output dictionary containing all the data that needs to be serialized.</param>
        /// <returns>The dictionary.</returns>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Agent controller shared members
            data.Add("ID", this.LogicalId);
            // Addresses go out as text and are rebuilt with IPAddress.Parse, so each one's
            // ToString form must be one that Parse accepts.
            data.Add("IPA", this.IPAddress.ToString());
            data.Add("IPM", this.Mask.ToString());
            data.Add("IPG", this.DefaultGateway.ToString());
            data.Add("CBL", this.EthernetCableStatus);
            // This array always has exactly three entries, in order, because the reader indexes 0,
            // 1 and 2 directly.
            data.Add("DNS", new[] { this.DomainNameServer1.ToString(), this.DomainNameServer2.ToString(), this.DomainNameServer3.ToString() });
            // The status is written as a byte and the reader parses its text form. Enum.Parse
            // accepts a numeric string as well as a member name.
            data.Add("ST", (byte)InterfaceStatus);
            data.Add("MAC", this.MACAddress);
            data.Add("EETH", this.EthernetEnabled);
        }

        /// <summary>
        /// Deserialise a EthernetPortStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a EthernetPortStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public EthernetPortStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // Any exception, such as a DNS list with fewer than three entries, ends the whole
            // loop. Fields read before the failure keep their values, every later key is skipped,
            // and the object is still constructed, so the result depends on key order.
            try
            {
                foreach (var mapItem in map.Keys)
                {
                    string key = (string)mapItem;

                    switch (key)
                    {
                        // EthernetPortStatus members:
                        case "ID":
                            this.LogicalId = map["ID"].AsUInt16();
                            break;

                        case "IPA":
                            this.IPAddress = IPAddress.Parse(map["IPA"].ToString());
                            break;

                        case "IPM":
                            this.Mask = IPAddress.Parse(map["IPM"].ToString());
                            break;

                        case "IPG":
                            this.DefaultGateway = IPAddress.Parse(map["IPG"].ToString());
                            break;

                        case "CBL":
                            this.EthernetCableStatus = map["CBL"].AsBoolean();
                            break;

                        case "DNS":
                            // Only the first three entries are read, so extra DNS entries are
                            // ignored.
                            IList<MsgPack.MessagePackObject> dnsServers = map["DNS"].AsList();
                            this.DomainNameServer1 = IPAddress.Parse(dnsServers[0].ToString());
                            this.DomainNameServer2 = IPAddress.Parse(dnsServers[1].ToString());
                            this.DomainNameServer3 = IPAddress.Parse(dnsServers[2].ToString());
                            break;

                        case "ST":
                            this.InterfaceStatus = (IPInterfaceStatusType)Enum.Parse(typeof(IPInterfaceStatusType), map["ST"].ToString());
                            break;

                        case "MAC":
                            this.MACAddress = map["MAC"].ToString();
                            break;

                        case "EETH":
                            this.EthernetEnabled = map["EETH"].AsBoolean();
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Convert the object to a human readable string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Cable={2} IPConfiguration={3} IPAddress={4} Mask={5} Gateway={6} DNS1={7} DNS2={8} DNS3={9} MAC={10}",
                base.ToString(),
                this.LogicalId,
                this.EthernetCableStatus ? "Plugged" : "Unplugged",
                this.InterfaceStatus.ToString(),
                this.IPAddress.ToString(),
                this.Mask.ToString(),
                this.DefaultGateway.ToString(),
                this.DomainNameServer1.ToString(),
                this.DomainNameServer2.ToString(),
                this.DomainNameServer3.ToString(),
                this.MACAddress.ToString());
        }
        #endregion
    }
}
