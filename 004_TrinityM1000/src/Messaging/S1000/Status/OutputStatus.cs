namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <summary>
    /// Status of an output.
    /// </summary>
    public class OutputStatus : MessageDataStatusBase
    {
        #region Public Constructors

        public OutputStatus()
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
            get { return SerializedDataType.OutputStatus; }
        }


        #region OutputStatus specific member fields

        /// <summary>
        /// Logical id of the output.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// True if the output is active.
        /// </summary>
        public bool Active;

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

            data.Add("ID", this.LogicalId);
            // "ST" holds a bool for this type. InputStatus uses the same key for a byte, so decode
            // it by the object's type, not by the key alone.
            data.Add("ST", this.Active);
        }

        /// <summary>
        /// Deserialise a OutputStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a OutputStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public OutputStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // A key missing from the map leaves LogicalId at 0 or Active false. Other keys are
            // ignored.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    case "ID":
                        this.LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ST":
                        this.Active = map["ST"].AsBoolean();
                        break;
                }
            }
        }

        /// <summary>
        /// Convert the object to a human readable string.
        /// </summary>
        public override string ToString()
        {
            // {0} is the base text, followed by the fields in declaration order.
            return string.Format("{0} LogicalId={1} Active={2}", base.ToString(), this.LogicalId, this.Active);
        }
        #endregion
    }
}
