namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using global::LORVEVIK.Embedded.Messaging.S1000.Utils;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <summary>
    /// Status of the controller's cellular (GPRS / 3G / 4G) port and of its wireless module.
    /// </summary>
    public class GprsPortStatus : MessageDataStatusBase
    {
        #region Public Constructors

        /// <summary>
        /// A fresh instance has no null strings: they start empty and the address starts as
        /// IPAddress.Any, so ToString and GetObjectData can run on it at once.
        /// </summary>
        public GprsPortStatus()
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
            get { return SerializedDataType.GprsPortStatus; }
        }


        #region GprsPortStatus specific member fields

        /// <summary>
        /// True if the port is enabled.
        /// </summary>
        public bool GprsPortEnabled;

        public GprsNetworkSignalStrength SignalStrength;

        public GprsAccessTechnology AccessTechnology;

        /// <summary>
        /// 99 unknown, otherwise between 0..31
        /// </summary>
        public byte SignalQualityMeasure;

        public GprsNetworkRegistration NetworkRegistration;

        /// <summary>
        /// Active SIM card.
        /// </summary>
        public GprsActiveSimType ActiveSim;

        public string NetworkOperator = string.Empty;

        /// <summary>
        /// Local IP address of the modem.
        /// </summary>
        public IPAddress LocalIPAddress = IPAddress.Any;

        /// <summary>
        /// Local port number of the modem.
        /// </summary>
        public ushort LocalPortNumber;

        public GprsSocketStatus ModemSocketStatus;

        public string ModemModel = string.Empty;

        public string ModemFWVersion = string.Empty;

        public GprsPortKnownFailureCode ModemFailureCode;

        /// <summary>
        /// Firmware version of the WiFi module.
        /// </summary>
        public string WiFiFirmwareVersion = string.Empty;

        public WirelessConnectionStatus WirelessStatus;

        public WifiSignalStrengthStatus WifiStatus;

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
            // The base entries go in first. Dictionary.Add throws on a duplicate key, so none of
            // the keys below may match a key the base adds.
            base.GetObjectData(ref data);

            // These keys are the field names on the wire. Each must match a case in the map
            // constructor, or the value is silently lost on the way back. Enum values travel as
            // their numeric value.
            data.Add("E4G", this.GprsPortEnabled);
            data.Add("CSGS", (byte)this.SignalStrength);
            data.Add("CSGT", (byte)this.AccessTechnology);
            data.Add("CSGQ", this.SignalQualityMeasure);
            data.Add("CNRG", (byte)this.NetworkRegistration);
            // ActiveSim is widened to int here, not cast to byte like the other enums. The
            // constructor reads it back with AsInt32, so change both sides together.
            data.Add("SIME", (int)this.ActiveSim);
            data.Add("COP", this.NetworkOperator);
            // The address travels as text and is parsed again by the map constructor.
            data.Add("CLIP", this.LocalIPAddress.ToString());
            data.Add("CLP", this.LocalPortNumber);
            data.Add("CSS", (byte)this.ModemSocketStatus);
            data.Add("CMM", this.ModemModel);
            data.Add("CMFW", this.ModemFWVersion);
            data.Add("CGFS", (byte)this.ModemFailureCode);
            data.Add("CWFW", this.WiFiFirmwareVersion);
            data.Add("WCS", (byte)this.WirelessStatus);
            data.Add("WFS", (byte)this.WifiStatus);
        }

        /// <summary>
        /// Deserialise a GprsPortStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a GprsPortStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public GprsPortStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // A field whose key is absent keeps its initializer or default, and unknown keys are
            // ignored. The base constructor has already read the shared keys from the same map.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    case "E4G":
                        this.GprsPortEnabled = map["E4G"].AsBoolean();
                        break;

                    case "CSGS":
                        // A cast from a number to an enum does not check that the value is
                        // defined. An unknown code is kept as it is and is written back unchanged.
                        this.SignalStrength = (GprsNetworkSignalStrength)map["CSGS"].AsByte();
                        break;

                    case "CSGT":
                        this.AccessTechnology = (GprsAccessTechnology)map["CSGT"].AsByte();
                        break;

                    case "CSGQ":
                        this.SignalQualityMeasure = map["CSGQ"].AsByte();
                        break;

                    case "CNRG":
                        this.NetworkRegistration = (GprsNetworkRegistration)map["CNRG"].AsByte();
                        break;

                    case "SIME":
                        this.ActiveSim = (GprsActiveSimType)map["SIME"].AsInt32();
                        break;

                    case "COP":
                        this.NetworkOperator = map["COP"].AsString();
                        break;

                    case "CLIP":
                        this.LocalIPAddress = IPAddress.Parse(map["CLIP"].AsString());
                        break;

                    case "CLP":
                        this.LocalPortNumber = map["CLP"].AsUInt16();
                        break;

                    case "CSS":
                        this.ModemSocketStatus = (GprsSocketStatus)map["CSS"].AsByte();
                        break;

                    case "CMM":
                        this.ModemModel = map["CMM"].AsString();
                        break;

                    case "CMFW":
                        this.ModemFWVersion = map["CMFW"].AsString();
                        break;

                    case "CGFS":
                        this.ModemFailureCode = (GprsPortKnownFailureCode)map["CGFS"].AsByte();
                        break;

                    case "CWFW":
                        this.WiFiFirmwareVersion = map["CWFW"].AsString();
                        break;

                    case "WCS":
                        this.WirelessStatus = (WirelessConnectionStatus)map["WCS"].AsByte();
                        break;

                    case "WFS":
                        this.WifiStatus = (WifiSignalStrengthStatus)map["WFS"].AsByte();
                        break;
                }
            }
        }

        /// <summary>
        /// Convert the object to a human readable string.
        /// </summary>
        public override string ToString()
        {
            // The placeholder indexes must stay in step with the argument list. {0} is the base
            // text, and the 16 fields follow in declaration order.
            return string.Format("{0} GprsPortEnabled={1} SignalStrength={2} AccessTechnology={3} SignalQualityMeasure={4} NetworkRegistration={5} ActiveSim={6} NetworkOperator={7} LocalIPAddress={8} LocalPortNumber={9} ModemSocketStatus={10} ModemModel={11} ModemFWVersion={12} ModemFailureCode={13} WiFiFirmwareVersion={14} WirelessStatus={15} WifiStatus={16}", base.ToString(), this.GprsPortEnabled, this.SignalStrength, this.AccessTechnology, this.SignalQualityMeasure, this.NetworkRegistration, this.ActiveSim, this.NetworkOperator, this.LocalIPAddress, this.LocalPortNumber, this.ModemSocketStatus, this.ModemModel, this.ModemFWVersion, this.ModemFailureCode, this.WiFiFirmwareVersion, this.WirelessStatus, this.WifiStatus);
        }
        #endregion
    }
}
