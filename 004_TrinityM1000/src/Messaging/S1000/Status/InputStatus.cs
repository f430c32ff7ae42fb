namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <summary>
    /// Status of an input: its area, state, resistance and isolated / inhibited alarms.
    /// </summary>
    public class InputStatus : MessageDataStatusBase
    {
        #region Public Constructors

        /// <summary>
        /// All fields start at zero, so State, IsolatedAlarms and InhibitedAlarms hold whatever
        /// enum member has the value 0.
        /// </summary>
        public InputStatus()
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
            get { return SerializedDataType.InputStatus; }
        }


        #region InputStatus specific member fields

        /// <summary>
        /// Logical id of the input.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Logical id of the area of the input.
        /// </summary>
        public ushort Area;

        /// <summary>
        /// State of the input.
        /// </summary>
        public InputState State;

        /// <summary>
        /// Measured resistance of the input.
        /// </summary>
        public uint Resistance;

        public InputAlarmType IsolatedAlarms;

        public InputAlarmType InhibitedAlarms;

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
            // The base keys are added first. Keys below must not repeat them, because
            // Dictionary.Add throws on a duplicate.
            base.GetObjectData(ref data);

            // The short keys are the wire contract and must match the cases in the map
            // constructor. "ST" here carries a byte, while OutputStatus uses "ST" for a bool, so
            // keys only mean something within one type.
            data.Add("ID", this.LogicalId);
            data.Add("A", this.Area);
            data.Add("ST", (byte)this.State);
            data.Add("OM", this.Resistance);
            // The alarm flags travel as one byte each, so only values that fit in 8 bits come back
            // intact.
            data.Add("IS", (byte)this.IsolatedAlarms);
            data.Add("IH", (byte)this.InhibitedAlarms);
        }

        /// <summary>
        /// Deserialise a InputStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a InputStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public InputStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // Missing keys leave their field at zero, and keys this type does not know are
            // skipped.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    case "ID":
                        this.LogicalId = map["ID"].AsUInt16();
                        break;

                    case "A":
                        this.Area = map["A"].AsUInt16();
                        break;

                    case "ST":
                        // The enum casts keep undefined codes without checking them.
                        this.State = (InputState)map["ST"].AsByte();
                        break;

                    case "OM":
                        this.Resistance = map["OM"].AsUInt32();
                        break;

                    case "IS":
                        this.IsolatedAlarms = (InputAlarmType)map["IS"].AsByte();
                        break;

                    case "IH":
                        this.InhibitedAlarms = (InputAlarmType)map["IH"].AsByte();
                        break;
                }
            }
        }

        /// <summary>
        /// Convert the object to a human readable string.
        /// </summary>
        public override string ToString()
        {
            // Keep the placeholder indexes in step with the arguments. {0} is the base text.
            return string.Format("{0} LogicalId={1} Area={2} State={3} Resistance={4} IsolatedAlarms={5} InhibitedAlarms={6}", base.ToString(), this.LogicalId, this.Area, this.State, this.Resistance, this.IsolatedAlarms, this.InhibitedAlarms);
        }
        #endregion
    }
}
