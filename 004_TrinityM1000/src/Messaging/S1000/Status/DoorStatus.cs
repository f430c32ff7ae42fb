namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using System.Collections.Generic;
    using System.Text;

    #endregion Using Directives

    /// <summary>
    /// Defines the door module state class.
    /// </summary>
    public class DoorStatus : MessageDataStatusBase
    {
        #region Public Constructors

        public DoorStatus()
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
            get { return SerializedDataType.DoorStatus; }
        }


        #region Doorstatus specific member fields

        /// <summary>
        /// Logical id of the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Sent as its byte value under "OPS" and rebuilt by casting that byte back.
        /// </summary>
        public DoorOperationState State;

        public bool DoorLocked;

        /// <summary>
        /// Stored apart from DoorLocked, and nothing here keeps the two flags mutually exclusive.
        /// </summary>
        public bool DoorUnlocked;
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
            // Dictionary.Add throws on a duplicate key, so the door keys must not repeat any key
            // the base class adds.
            base.GetObjectData(ref data);

            // Door shared members
            data.Add("ID", this.LogicalId);
            data.Add("OPS", (byte)this.State);
            data.Add("LCK", this.DoorLocked);
            data.Add("ULCK", this.DoorUnlocked);
        }



        /// <summary>
        /// Deserialise a DoorStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a DoorStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>        
        public DoorStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys missing from the map leave their defaults: LogicalId 0, State at its zero
            // value, and both lock flags false.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    // DoorModuleState shared members:
                    case "ID":
                        this.LogicalId = map["ID"].AsUInt16();
                        break;

                    case "OPS":
                        // There is no range check, so an undefined byte still becomes that numeric
                        // DoorOperationState.
                        this.State = (DoorOperationState)map["OPS"].AsByte();
                        break;

                    case "LCK":
                        this.DoorLocked = map["LCK"].AsBoolean();
                        break;

                    case "ULCK":
                        this.DoorUnlocked = map["ULCK"].AsBoolean();
                        break;
                }
            }
        }

        /// <summary>
        /// Convert this object to a human readable string
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AddLogicalId("LogicalId", this.LogicalId);
            // Enum.ToString gives the member name, or the bare number when the value has no name.
            sb.AddDescription("State", this.State.ToString());
            sb.AddDescription("DoorLocked", this.DoorLocked.ToString());
            sb.AddDescription("DoorUnlocked", this.DoorUnlocked.ToString());
            
            return string.Format(
                "{0} {1}",
                base.ToString(),
                sb.ToString());
        }
        #endregion
    }
}
