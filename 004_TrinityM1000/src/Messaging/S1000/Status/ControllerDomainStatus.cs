namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::LORVEVIK.Embedded.Common.S1000;
    using global::LORVEVIK.Embedded.Messaging.S1000.Utils;
    using System;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <summary>
    /// Agent controller device status is the object that carries the device information for all the agent controllers, and the
    /// object contains the following information:
    /// <list type="bullet">
    ///   <item>Logical Id - Device logical id</item>
    ///   <item>Device Active Status - True if the device is active</item>
    ///   <item>Alarm Latch Status - Defines the latch status of a device. It can be Not Latched, Latched. ExternallyReversed</item>
    ///   <item>Alarm Silenced status - Defines the alarm silenced status.</item>
    ///   <item>Offline Latch Status - </item>
    ///   <item>Online Status - True if the device is online</item>
    ///   <item>Primary Power Supply Failure Latch Status - True if the primary power supply fails</item>
    ///   <item>Battery Failure Latch Status-  True is the battery fails</item>
    ///   <item>Isolated Alarms - These are the alarms that have been suspended by the operator and user is not alerted of those
    ///                           alarms.</item>
    ///   <item>Inhibited Alarms - These are the alarms that are inhibited because of other alarms. For example if Power fail, will
    ////                          inhibit Battery low alarm</item>
    ///   <item>Expansion Reading - IList of ExpansionPair - Contains the expansion card slot readings</item>
    ///   <item>Power supply reading - IList of PowerSupplyReadingPair - Contains the power supply reading pairs</item>
    ///   <item>Temperature - IList of TemperaturePair - Contains temperature values</item>
    ///   <item>ARC Connection - IList of ARCconnectionPair - Contains the ARC connections.</item>
    ///   <item>Battery type - Type of battery technology in use on this Agent Controller</item>
    /// </list>
    /// </summary>
    public class ControllerDomainStatus : MessageDataStatusBase
    {
        #region Public Constructors

        /// <summary>
        /// Seeds the temperature, power-supply, expansion and ARC lists with a fixed set of
        /// entries, for the compatibility reason given below. Field initializers have already
        /// created the lists by this point. The map constructor further down does not chain to this
        /// one, so a deserialized instance gets none of these entries and holds only what the map
        /// carries.
        /// </summary>
        public ControllerDomainStatus()
        {
            // For backwards compatibility with systems running LORVEVIK.Embedded.MessageData.CommunicationsDataStatus, the existing types are enuemrated here.
            // Updated code should perform a full list rather than override an exisiting one provided by the C'Tor.

            // Add Battery reading.
            Temperature.Add(new StatusPairLists.TemperaturePair() { Location = Embedded.Messaging.S1000.TemperatureLocationType.OnBoard, TemperatureValue = 230 * 100 });
            // The product is what gets stored, so 250 * 100 becomes 25000. The other two
            // temperatures follow the same pattern.
            Temperature.Add(new StatusPairLists.TemperaturePair() { Location = Embedded.Messaging.S1000.TemperatureLocationType.Cpu, TemperatureValue = 250 * 100 });
            Temperature.Add(new StatusPairLists.TemperaturePair() { Location = Embedded.Messaging.S1000.TemperatureLocationType.External, TemperatureValue = 240 * 100 });
            // There is one pair per PowerSupplyReadingType, and Value is signed, as the negative
            // BatteryCurrent entry shows.
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.BatteryVoltage, Value = 12331 });
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.BatteryCurrent, Value = -500 });
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.InputVoltage, Value = 14567 });
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.MainVoltage, Value = 24267 });
            // Slots are added in the order 1, 3, 2 and nothing here sorts them, so a slot's
            // position in the list does not match its SlotNumber.
            Expansions.Add(new StatusPairLists.ExpansionPair() { SlotNumber = 1, Type = Embedded.Messaging.S1000.ExpansionType.Unassigned });
            Expansions.Add(new StatusPairLists.ExpansionPair() { SlotNumber = 3, Type = Embedded.Messaging.S1000.ExpansionType.PstnCard });
            Expansions.Add(new StatusPairLists.ExpansionPair() { SlotNumber = 2, Type = Embedded.Messaging.S1000.ExpansionType.InputOutputCard });
            // All three ARC entries have ConfiguredToConnectToBRIRELIA false. As a result,
            // ConnectedOnPrimary and ConnectedOnBackup both return false on a freshly constructed
            // instance.
            ArcConnections.Add(new StatusPairLists.ArcConnectionPair() { Location = 0, Online = true, LatchStatus = Embedded.Messaging.S1000.AlarmLatchStatus.NotLatched, ConnectedOnPrimary = false, ConfiguredToConnectToBRIRELIA = false });
            ArcConnections.Add(new StatusPairLists.ArcConnectionPair() { Location = 1, Online = true, LatchStatus = Embedded.Messaging.S1000.AlarmLatchStatus.NotLatched, ConnectedOnPrimary = false, ConfiguredToConnectToBRIRELIA = false });
            ArcConnections.Add(new StatusPairLists.ArcConnectionPair() { Location = 2, Online = true, LatchStatus = Embedded.Messaging.S1000.AlarmLatchStatus.NotLatched, ConnectedOnPrimary = false, ConfiguredToConnectToBRIRELIA = false });
        }
        #endregion Public Constructors


        #region Public Properties

        /// <summary>
        /// The serialized data type of this instance.
        /// </summary>
        [global::MsgPack.Serialization.MessagePackIgnore]
        public override SerializedDataType DataType
        {
            // MessagePackIgnore keeps this computed value out of MsgPack's member serialization.
            get { return SerializedDataType.FirstStatus; }
        }

        #region ControllerDomainStatus specific member fields

        /// <summary>
        /// Logical id of the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// This defaults to true, so a map without the "O" key still yields an online device.
        /// </summary>
        public bool Online = true;

        public bool Active;

        public AlarmLatchStatus LatchStatus;



        public StatusPairLists.TemperatureList Temperature = new StatusPairLists.TemperatureList();

        public StatusPairLists.PowerSupplyReadingList PowerSupplyReadings = new StatusPairLists.PowerSupplyReadingList();



        public PowerSupplyAlarmEnum ChargerFailedStatus;

        public PowerSupplyAlarmEnum BatteryFailedStatus;

        public PowerSupplyAlarmEnum ACPowerFailedStatus;

        public AlarmLatchStatus OfflineLatchStatus;

        public AlarmLatchStatus ChargerLatchStatus;

        public AlarmLatchStatus BatteryLatchStatus;

        public AlarmLatchStatus ACPowerLatchStatus;



        public DeviceAlarmType IsolatedAlarms;

        public DeviceAlarmType InhibitedAlarms;



        public StatusPairLists.ExpansionList Expansions = new StatusPairLists.ExpansionList();

        public StatusPairLists.ArcConnectionList ArcConnections = new StatusPairLists.ArcConnectionList();

        public BatteryTypes BatteryType = BatteryTypes.LeadAcid;

        /// <summary>
        /// This is set to local time at construction and written through ToLorvevikTimeFromLocal. A
        /// map without "TS" keeps the time the object was deserialized.
        /// </summary>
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
            // Base members go in first. Dictionary.Add throws ArgumentException on a duplicate
            // key, so no key below may repeat one the base adds. Each key must also match a case
            // in the map constructor, or it is written but ignored on read.
            base.GetObjectData(ref data);

            // Agent controller shared members
            data.Add("ID", this.LogicalId);
            data.Add("STP", this.Active);
            data.Add("LTH", this.LatchStatus);
            data.Add("O", this.Online);
            data.Add("OLTH", this.OfflineLatchStatus);
            // The flag sets are narrowed to ushort to match the AsUInt16 read, so any flag above
            // the low 16 bits would not survive the round trip.
            data.Add("ISF", (ushort)this.IsolatedAlarms);
            data.Add("IHF", (ushort)this.InhibitedAlarms);

            // Agent controller battery members
            data.Add("SAT", this.Temperature);
            data.Add("PXR", this.PowerSupplyReadings);
            data.Add("EXR", this.Expansions);
            data.Add("SAC", this.ArcConnections);
            data.Add("BT", this.BatteryType);
            // CLTH, BLTH and ALTH are the same keys ControllerPowerStatus uses for its charger,
            // battery and AC latch fields.
            data.Add("CLTH", this.ChargerLatchStatus);
            data.Add("BCF", this.ChargerFailedStatus);
            data.Add("BFS", this.BatteryFailedStatus);
            data.Add("BLTH", this.BatteryLatchStatus);
            data.Add("ACF", this.ACPowerFailedStatus);
            data.Add("ALTH", this.ACPowerLatchStatus);

            // This is written in the converted form that the map constructor reads back with
            // AsUInt32 and DateTimeUtils.FromLorvevikTime.
            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());
        }

        /// <summary>
        /// Deserialise a ControllerDomainStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a ControllerDomainStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public ControllerDomainStatus(global::MsgPack.MessagePackObjectDictionary map) : base(map)
        {
            // Only keys present in the map are read. A missing key leaves the field at its
            // initializer or default value, and an unknown key is ignored.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    // Agent controller shared members:
                    case "ID":
                        this.LogicalId = map["ID"].AsUInt16();
                        break;

                    case "STP":
                        this.Active = map["STP"].AsBoolean();
                        break;

                    case "LTH":
                        // The byte is cast to the enum without a range check, so a value that is
                        // not a defined member is kept as it is.
                        this.LatchStatus = (AlarmLatchStatus)map["LTH"].AsByte();
                        break;

                    case "O":
                        this.Online = map["O"].AsBoolean();
                        break;

                    case "OLTH":
                        this.OfflineLatchStatus = (AlarmLatchStatus)map["OLTH"].AsByte();
                        break;

                    case "ISF":
                        this.IsolatedAlarms = (DeviceAlarmType)map["ISF"].AsUInt16();
                        break;

                    case "IHF":
                        this.InhibitedAlarms = (DeviceAlarmType)map["IHF"].AsUInt16();
                        break;

                    // Agent controller battery members:
                    case "SAT":
                        this.Temperature.Deserialize(map["SAT"]);
                        break;

                    case "PXR":
                        this.PowerSupplyReadings.Deserialize(map["PXR"]);
                        break;

                    case "EXR":
                        this.Expansions.Deserialize(map["EXR"]);
                        break;

                    case "SAC":
                        this.ArcConnections.Deserialize(map["SAC"]);
                        break;

                    case "BT":
                        this.BatteryType = (BatteryTypes)map["BT"].AsByte();
                        break;

                    case "CLTH":
                        this.ChargerLatchStatus = (AlarmLatchStatus)map["CLTH"].AsByte();
                        break;

                    case "BCF":
                        this.ChargerFailedStatus = (PowerSupplyAlarmEnum)map["BCF"].AsByte();
                        break;

                    case "BFS":
                        this.BatteryFailedStatus = (PowerSupplyAlarmEnum)map["BFS"].AsByte();
                        break;

                    case "BLTH":
                        this.BatteryLatchStatus = (AlarmLatchStatus)map["BLTH"].AsByte();
                        break;

                    case "ACF":
                        this.ACPowerFailedStatus = (PowerSupplyAlarmEnum)map["ACF"].AsByte();
                        break;

                    case "ALTH":
                        this.ACPowerLatchStatus = (AlarmLatchStatus)map["ALTH"].AsByte();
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
            // The alarm flag sets are appended only when not None; otherwise the last two
            // placeholders stay blank.
            return string.Format(
       "{0} LogicalId={1} Temp=[{2}] Power=[{3}] Expansions=[{4}] Arcs=[{5}] BatteryType={6} {7} {8}",
       base.ToString(),
       this.LogicalId,
       this.Temperature.ToString(),
       this.PowerSupplyReadings.ToString(),
       this.Expansions.ToString(),
       this.ArcConnections.ToString(),
       this.BatteryType.ToString(),
       this.IsolatedAlarms == DeviceAlarmType.None ? "" : "IsolatedAlarms=" + this.IsolatedAlarms.ToString(),
       this.InhibitedAlarms == DeviceAlarmType.None ? "" : "InhibitedAlarms=" + this.InhibitedAlarms.ToString());
        }

        /// <summary>
        /// Returns True if this ControllerDomainStatus as configured AND connected to the ARC on its primary connection. Returns False otherwise.
        /// </summary>
        public bool ConnectedOnPrimary()
        {
            // An empty list, or one with no matching entry, yields false. A single entry must be
            // configured, on primary and online at the same time, and the first match ends the
            // scan.
            if (this.ArcConnections == null)
                return false;

            bool connectedOnPrimary = false;
            foreach (StatusPairLists.ArcConnectionPair conn in this.ArcConnections)
            {
                if (conn.ConfiguredToConnectToBRIRELIA && conn.ConnectedOnPrimary && conn.Online)
                {
                    connectedOnPrimary = true;
                    break;
                }
            }
            return connectedOnPrimary;
        }

        /// <summary>
        /// Returns True if this ControllerDomainStatus is connected to the ARC on its BACKUP(redundant) connection. Returns False otherwise.
        /// </summary>
        public bool ConnectedOnBackup()
        {
            if (this.ArcConnections == null)
                return false;

            bool connectedOnBackup = false;
            foreach (StatusPairLists.ArcConnectionPair conn in this.ArcConnections)
            {
                // This is the same test as ConnectedOnPrimary with the primary flag inverted. With
                // several entries, both methods can return true at once.
                if (conn.ConfiguredToConnectToBRIRELIA && !conn.ConnectedOnPrimary && conn.Online)
                {
                    connectedOnBackup = true;
                    break;
                }
            }
            return connectedOnBackup;
        }
        #endregion
    }
}
