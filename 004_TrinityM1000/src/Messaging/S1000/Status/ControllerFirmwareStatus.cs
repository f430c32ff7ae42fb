namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using global::LORVEVIK.Embedded.Messaging.S1000.Utils;
    using System;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <summary>
    /// Firmware versions reported for the active bank and the other, passive bank of one device,
    /// carried as a status message.
    /// </summary>
    public class ControllerFirmwareStatus : MessageDataStatusBase
    {
        #region Public Constructors

        public ControllerFirmwareStatus() 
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
            get { return SerializedDataType.ControllerFirmwareStatus; }
        }

        #region ControllerFirmwareStatus specific member fields

        /// <summary>
        /// Logical id of the device.
        /// </summary>
        public ushort LogicalId;

        // Active bank
        public byte CurrentBank;

        public byte FirmwareMajor;

        public byte FirmwareMinor;
      
        public UInt16 Build;

        /// <summary>
        /// Defaults to construction time, so a map without "FD" leaves the time the object was
        /// built, not a build date. The same holds for OtherBuildDate and Timestamp.
        /// </summary>
        public DateTime BuildDate = DateTime.Now;

        public string CustomBankId = string.Empty;

        // Other bank (passive)
        public byte OtherBank;

        public byte OtherFirmwareMajor;

        public byte OtherFirmwareMinor;

        public ushort OtherBuild;

        public DateTime OtherBuildDate = DateTime.Now;

        public string OtherCustomBankId = string.Empty;

        public DateTime Timestamp = DateTime.Now;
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
            // Dictionary.Add throws on a duplicate key, so these keys must stay distinct from each
            // other and from any the base class writes.
            base.GetObjectData(ref data);

            // Agent controller shared members
            data.Add("ID", this.LogicalId);
            data.Add("CFB", this.CurrentBank);
            data.Add("FJ", this.FirmwareMajor);
            data.Add("FI", this.FirmwareMinor);
            data.Add("FB", this.Build);
            // The local time is converted before it is stored, and the map constructor reads it
            // back as a UInt32 through FromLorvevikTime.
            data.Add("FD", this.BuildDate.ToLorvevikTimeFromLocal());
            data.Add("FS", this.CustomBankId);

            // The other bank is keyed "SFB" because "OFB" is already taken by OtherBuild.
            data.Add("SFB", this.OtherBank);
            data.Add("OFJ", this.OtherFirmwareMajor);
            data.Add("OFI", this.OtherFirmwareMinor);
            data.Add("OFB", this.OtherBuild);
            data.Add("OFD", this.OtherBuildDate.ToLorvevikTimeFromLocal());
            data.Add("OFS", this.OtherCustomBankId);

            data.Add("TS", this.Timestamp.ToLorvevikTimeFromLocal());
        }

        /// <summary>
        /// Deserialise a ControllerFirmwareStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a ControllerFirmwareStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>        
        public ControllerFirmwareStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // Only keys present in the map are applied, and keys not listed here are skipped. A
            // missing key leaves the field default, such as 0 for numbers or string.Empty for bank
            // ids.
            foreach (var mapItem in map.Keys)
            {
                // Every key must be a MessagePack string for this cast.
                string key = (string)mapItem;

                switch (key)
                {
                    // ControllerFirmwareStatus members:
                    case "ID":
                        // Each case string must match the key written in GetObjectData, or the
                        // value is silently dropped.
                        this.LogicalId = map["ID"].AsUInt16();
                        break;

                    case "CFB":
                        this.CurrentBank = map["CFB"].AsByte();
                        break;

                    case "FJ":
                        this.FirmwareMajor = map["FJ"].AsByte();
                        break;

                    case "FI":
                        this.FirmwareMinor = map["FI"].AsByte();
                        break;

                    case "FB":
                        // Build is a UInt16, so it is read back at the same width it was written.
                        this.Build = map["FB"].AsUInt16();
                        break;

                    case "FD":
                        this.BuildDate = DateTimeUtils.FromLorvevikTime(map["FD"].AsUInt32());
                        break;

                    case "FS":
                        this.CustomBankId = map["FS"].AsString();
                        break;

                    case "SFB":
                        this.OtherBank = map["SFB"].AsByte();
                        break;

                    case "OFJ":
                        this.OtherFirmwareMajor = map["OFJ"].AsByte();
                        break;

                    case "OFI":
                        this.OtherFirmwareMinor = map["OFI"].AsByte();
                        break;

                    case "OFB":
                        this.OtherBuild = map["OFB"].AsUInt16();
                        break;

                    case "OFD":
                        this.OtherBuildDate = DateTimeUtils.FromLorvevikTime(map["OFD"].AsUInt32());
                        break;

                    case "OFS":
                        this.OtherCustomBankId = map["OFS"].AsString();
                        break;

                    case "TS":
                        this.Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                }
            }
        }

        /// <summary>
        /// Convert this object to string
        /// </summary>
        /// <returns>A string containing the object data</returns>
        public override string ToString()
        {
            // Only the version triples are shown, for example "[2.1.345]". Dates, bank ids and
            // CurrentBank are left out.
            return string.Format(
                "{0} LogicalId={1} CurrentBankVersion=[{2}.{3}.{4}] OtherBank={5} OtherBankVersion=[{6}.{7}.{8}]",
                base.ToString(),
                this.LogicalId,
                this.FirmwareMajor,
                this.FirmwareMinor,
                this.Build,
                this.OtherBank,
                this.OtherFirmwareMajor,
                this.OtherFirmwareMinor,
                this.OtherBuild);
        }
        #endregion
    }
}
