namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;

    #endregion Using Directives

    /// <summary>
    /// Status of the second Ethernet port (units with two boards). Carries the same members as EthernetPortStatus.
    /// </summary>
    public class EthernetPort2Status : EthernetPortStatus
    {
        #region Public Constructors

        public EthernetPort2Status()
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
            // Only this type tag differs from EthernetPortStatus. Keys, fields and parsing are all
            // inherited, so this value is the only thing that tells the two port statuses apart.
            get { return SerializedDataType.EthernetPort2Status; }
        }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Deserialise a EthernetPort2Status object, see EthernetPortStatus.
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public EthernetPort2Status(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
        }
        #endregion
    }
}
