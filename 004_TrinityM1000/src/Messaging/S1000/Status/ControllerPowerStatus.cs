using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Utils;

namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    public class ControllerPowerStatus : MessageDataStatusBase
    {
        #region Public Constructors

        /// <summary>
        /// Seeds the temperature and power-supply lists the same way ControllerDomainStatus does,
        /// for example storing 230 * 100 as 23000. The map constructor does not chain here, so a
        /// deserialized instance starts with empty lists.
        /// </summary>
        public ControllerPowerStatus()
        {
            // For backwards compatibility with systems running LORVEVIK.Embedded.MessageData.CommunicationsDataStatus, the existing types are enuemrated here.
            // Updated code should perform a full list rather than override an exisiting one provided by the C'Tor.

            // Add Battery reading.
            Temperature.Add(new StatusPairLists.TemperaturePair() { Location = Embedded.Messaging.S1000.TemperatureLocationType.OnBoard, TemperatureValue = 230 * 100 });
            Temperature.Add(new StatusPairLists.TemperaturePair() { Location = Embedded.Messaging.S1000.TemperatureLocationType.Cpu, TemperatureValue = 250 * 100 });
            Temperature.Add(new StatusPairLists.TemperaturePair() { Location = Embedded.Messaging.S1000.TemperatureLocationType.External, TemperatureValue = 240 * 100 });
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.BatteryVoltage, Value = 12331 });
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.BatteryCurrent, Value = -500 });
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.InputVoltage, Value = 14567 });
            PowerSupplyReadings.Add(new StatusPairLists.PowerSupplyReadingPair() { ReadingType = PowerSupplyReadingType.MainVoltage, Value = 24267 });
        }
        #endregion Public Constructors


        #region Public Properties

        /// <summary>
        /// The serialized data type of this instance.
        /// </summary>
        [global::MsgPack.Serialization.MessagePackIgnore]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.ControllerPowerStatus; }
        }


        #region ControllerPowerStatus specific member fields

        public AlarmLatchStatus BatteryFailLatchStatus;

        public AlarmLatchStatus BatteryChargerFailLatchStatus;

        public AlarmLatchStatus ACPowerFailLatchStatus;

        /// <summary>
        /// Logical id of the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Battery voltage and current are carried both in these fields and, in the seeded entries,
        /// inside PowerSupplyReadings. Nothing here keeps the two in step.
        /// </summary>
        public int BatteryVoltage;

        public int BatteryCurrent;

        public int BatteryCapacity;

        /// <summary>
        /// BLV is read back with AsByte, so this stays within 0 to 255 on the wire as well.
        /// </summary>
        public byte BatteryLevel;

        public bool BatteryCharging;

        public StatusPairLists.TemperatureList Temperature = new StatusPairLists.TemperatureList();

        public StatusPairLists.PowerSupplyReadingList PowerSupplyReadings = new StatusPairLists.PowerSupplyReadingList();

        public BatteryTypes BatteryType = BatteryTypes.LeadAcid;

        /// <summary>
        /// This is set to local time at construction. A map without "TS" keeps the time of
        /// deserialization.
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
            // Dictionary.Add throws on a duplicate key, so none of these keys may repeat one added
            // by the base. Each key also needs a matching case in the map constructor, or it is
            // ignored on read.
            base.GetObjectData(ref data);

            // Agent controller battery members
            data.Add("ID", this.LogicalId);
            data.Add("SAT", this.Temperature);
            data.Add("PXR", this.PowerSupplyReadings);
            data.Add("BT", this.BatteryType);
            data.Add("BVT", this.BatteryVoltage);
            data.Add("BCT", this.BatteryCurrent);
            data.Add("BC", this.BatteryCapacity);
            data.Add("BLV", this.BatteryLevel);
            data.Add("BCHG", this.BatteryCharging);
            // BLTH, CLTH and ALTH are the keys ControllerDomainStatus uses for its battery,
            // charger and AC latch fields, carried here under different field names.
            data.Add("BLTH", this.BatteryFailLatchStatus);
            data.Add("CLTH", this.BatteryChargerFailLatchStatus);
            data.Add("ALTH", this.ACPowerFailLatchStatus);

            data.Add("TS", this.Timestamp.ToLorvevikTimeFromLocal());
        }

        /// <summary>
        /// Deserialise a ControllerPowerStatus object. This constructor is called from the SmartSerializer and should
        /// never be invoked manually by user code.
        /// Use SmartSerializer.Deserialize to recover an object instance.
        /// <remarks>The SmartSerializer can re-constitute a ControllerPowerStatus object from a dictionary object.
        /// To do so, the serializer will need this constructor which accepts the dictionary.</remarks>
        ///
        /// <param name="map">The Deserialisation map.</param>
        /// </summary>
        public ControllerPowerStatus(global::MsgPack.MessagePackObjectDictionary map)
            : base(map)
        {
            // Only keys present in the map are read. Missing ones keep their defaults (BatteryType
            // LeadAcid, Timestamp the time of deserialization), and unknown ones are ignored.
            foreach (var mapItem in map.Keys)
            {
                string key = (string)mapItem;

                switch (key)
                {
                    // ControllerPowerStatus members:
                    case "ID":
                        this.LogicalId = map["ID"].AsUInt16();
                        break;

                    case "SAT":
                        this.Temperature.Deserialize(map["SAT"]);
                        break;

                    case "PXR":
                        this.PowerSupplyReadings.Deserialize(map["PXR"]);
                        break;

                    case "BT":
                        this.BatteryType = (BatteryTypes)map["BT"].AsByte();
                        break;

                    case "BVT":
                        this.BatteryVoltage = map["BVT"].AsInt32();
                        break;

                    case "BCT":
                        this.BatteryCurrent = map["BCT"].AsInt32();
                        break;

                    case "BC":
                        this.BatteryCapacity = map["BC"].AsInt32();
                        break;

                    case "BLV":
                        this.BatteryLevel = map["BLV"].AsByte();
                        break;

                    case "BCHG":
                        this.BatteryCharging = map["BCHG"].AsBoolean();
                        break;

                    case "BLTH":
                        this.BatteryFailLatchStatus = (AlarmLatchStatus)map["BLTH"].AsByte();
                        break;

                    case "CLTH":
                        this.BatteryChargerFailLatchStatus = (AlarmLatchStatus)map["CLTH"].AsByte();
                        break;

                    case "ALTH":
                        this.ACPowerFailLatchStatus = (AlarmLatchStatus)map["ALTH"].AsByte();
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
            // Only the battery fail latch appears in this text. The charger and AC latches,
            // voltage, current and capacity are left out.
            return string.Format(
                "{0} LogicalId={1} Temp=[{2}] Power=[{3}] Battery:[Type={4}, Level={5}, Charging={6}, FailLatch={7}]",
                base.ToString(),
                this.LogicalId,
                this.Temperature.ToString(),
                this.PowerSupplyReadings.ToString(),
                this.BatteryType.ToString(),
                this.BatteryLevel,
                this.BatteryCharging,  // yes, can ToString bool directly.
                this.BatteryFailLatchStatus);  // yes, can ToString enums directly.
        }
        #endregion
    }
}
