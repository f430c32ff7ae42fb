namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using System.Collections.Generic;
    using System.Text;

    #endregion Using Directives

    /// <summary>
    /// This message is sent from 4-wire fire panels to ARC to notify the state of the device.
    /// This class contains device status members which are shared between agent controllers and enhanced agent T100
    /// fire panels.
    /// NOTE: Fire panels do not send battery or power reading information.
    /// </summary>
    public class DeviceStatus : MessageDataStatusBase
    {
        #region Public Constructors

        public DeviceStatus()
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
            get { return SerializedDataType.DeviceStatus; }
        }


        #region DeviceStatus specific member fields

        /// <summary>
        /// Logical id of the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Defaults to true, so a map without "O" yields an online device.
        /// </summary>
        public bool Online = true;

        public AlarmLatchStatus OfflineLatchStatus;


        /// <summary>
        /// Written under "STP" and shown as "Tamper" in ToString. Its default of true means a map
        /// without "STP" reads as tamper active.
        /// </summary>
        public bool Active = true;

        public AlarmLatchStatus TamperLatchStatus;

        public bool TooManyInvalidLogonAttempts;

        public AlarmLatchStatus TooManyInvalidLogonAttemptsLatchStatus;

        public DeviceAlarmType IsolatedAlarms;

        public DeviceAlarmType InhibitedAlarms;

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
            // Dictionary.Add throws on a duplicate key, so these keys must not repeat any key
            // added by the base class.
            base.GetObjectData(ref data);

            // Agent controller shared members
            data.Add("ID", this.LogicalId);
            data.Add("O", this.Online);
            // Latch states are stored as their byte value, and the map constructor reads them back
            // with AsByte.
            data.Add("OLTH", (byte)this.OfflineLatchStatus);
            data.Add("STP", this.Active);
            data.Add("LTH", (byte)this.TamperLatchStatus);
            data.Add("TMIA", this.TooManyInvalidLogonAttempts);
            data.Add("LLTH", this.TooManyInvalidLogonAttemptsLatchStatus);
            // The alarm flags are written as ushort and read back with AsUInt16, so their values
            // must fit in 16 bits.
            data.Add("ISF", (ushort)this.IsolatedAlarms);
            data.Add("IHF", (ushort)this.InhibitedAlarms);
        }

        /// <summary>
        /// Deserialise a DeviceStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a DeviceStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>        
        public DeviceStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // Absent keys keep the field defaults, and unknown keys are ignored.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    // DeviceStatus shared members:
                    case "ID":
                        this.LogicalId = map["ID"].AsUInt16();
                        break;

                    case "O":
                        this.Online = map["O"].AsBoolean();
                        break;

                    case "OLTH":
                        // There is no range check, so a byte with no named AlarmLatchStatus member
                        // still becomes that numeric enum value.
                        this.OfflineLatchStatus = (AlarmLatchStatus)map["OLTH"].AsByte();
                        break;

                    case "STP":
                        this.Active = map["STP"].AsBoolean();
                        break;

                    case "LTH":
                        this.TamperLatchStatus = (AlarmLatchStatus)map["LTH"].AsByte();
                        break;

                    case "TMIA":
                        this.TooManyInvalidLogonAttempts = map["TMIA"].AsBoolean();
                        break;

                    case "LLTH":
                        this.TooManyInvalidLogonAttemptsLatchStatus = (AlarmLatchStatus)map["LLTH"].AsByte();
                        break;

                    case "ISF":
                        this.IsolatedAlarms = (DeviceAlarmType)map["ISF"].AsUInt16();
                        break;

                    case "IHF":
                        this.InhibitedAlarms = (DeviceAlarmType)map["IHF"].AsUInt16();
                        break;
                }
            }
        }

        /// <summary>
        /// Convert the object to a human readable string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AddLogicalId("LogicalId", this.LogicalId);
            sb.AddDescription("Online", Online ? "Yes" : "No");
            sb.AddDescription("OfflineLatchStatus", OfflineLatchStatus.AsString());
            // The tamper line is driven by Active, not by a separate tamper field.
            sb.AddDescription("Tamper", Active ? Text.Active : Text.Restored);
            sb.AddDescription("TamperLatchStatus", TamperLatchStatus.AsString());
            sb.AddDescription("TooManyInvalidLogonAttempts", TooManyInvalidLogonAttempts ? Text.Active : Text.Restored);
            sb.AddDescription("TooManyInvalidLogonAttemptsLatchStatus", TooManyInvalidLogonAttemptsLatchStatus.AsString());
            
            sb.AddDescription("IsolatedAlarms", this.IsolatedAlarms.ToString());
            sb.AddDescription("InhibitedAlarms", this.InhibitedAlarms.ToString());

            // The base description comes first, followed by the field list built above.
            return string.Format(
                "{0} {1}",
                base.ToString(),
                sb.ToString());
        }
        #endregion
    }
}
