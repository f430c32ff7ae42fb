namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <summary>
    /// Status of the controller's BLE module.
    /// </summary>
    public class BleStatus : MessageDataStatusBase
    {
        #region Public Constructors

        /// <summary>
        /// Fields start as an empty firmware string and false, and the map constructor keeps these
        /// for any missing key.
        /// </summary>
        public BleStatus()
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
            get { return SerializedDataType.BleStatus; }
        }


        #region BleStatus specific member fields

        /// <summary>
        /// Firmware version of the BLE module.
        /// </summary>
        public string BleFirmwareVersion = string.Empty;

        /// <summary>
        /// True if the BLE module is on.
        /// </summary>
        public bool BleModuleStatus;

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
            // Base entries go in first, and Dictionary.Add throws if a key below repeats one the
            // base already added.
            base.GetObjectData(ref data);

            // "BFW" and "BS" are the keys the map constructor switches on. Renaming one side alone
            // silently drops that field when reading.
            data.Add("BFW", this.BleFirmwareVersion);
            data.Add("BS", this.BleModuleStatus);
        }

        /// <summary>
        /// Deserialise a BleStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a BleStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public BleStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // Every key in the map is visited, including the base's own. Keys other than "BFW" and
            // "BS" match no case and are skipped.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    case "BFW":
                        this.BleFirmwareVersion = map["BFW"].AsString();
                        break;

                    case "BS":
                        this.BleModuleStatus = map["BS"].AsBoolean();
                        break;
                }
            }
        }

        /// <summary>
        /// Convert the object to a human readable string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} BleFirmwareVersion={1} BleModuleStatus={2}", base.ToString(), this.BleFirmwareVersion, this.BleModuleStatus);
        }
        #endregion
    }
}
