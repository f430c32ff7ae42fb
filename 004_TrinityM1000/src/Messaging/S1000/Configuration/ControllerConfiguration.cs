/*
 * Holds a controller's configuration as plain fields, each paired with one bit in one of two flag
 * sets that record which fields have been assigned. Every property setter stores its value and
 * sets the matching bit, so an object made by the default constructor and then edited carries only
 * the edited fields. GetObjectData reads those bits and adds the flagged fields to a dictionary
 * under short string keys, trimming names and clamping the arrays on the way out. The map
 * constructor reads the same keys back, mostly through the setters, so a parsed object ends up
 * flagged for the recognized keys it read. ToString prints the same flagged subset for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MsgPack;
using MsgPack.Serialization;

using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
	/// <summary>
	/// Reports its serialized kind through DataType, and hands the raw map to the base class before
	/// reading its own keys.
	/// </summary>
	public class ControllerConfiguration : MessageDataConfigurationBase
	{
		#region Constructors
		/// <summary>
		/// Both flag sets start empty, so until some property is assigned GetObjectData adds no
		/// keys and ToString prints only the always-present prefix.
		/// </summary>
		public ControllerConfiguration() {}

		/// <summary>
		/// Uses Dictionary.Add for every entry, so the caller's dictionary must not already hold
		/// any key written here, because Add throws on a duplicate key. Most entries depend only on
		/// their flag; the field values themselves are not checked.
		/// </summary>
		public override void GetObjectData(ref Dictionary<string, object> data)
		{
			if (modificationFlags.IsSet(ModificationFlag.UtcOffset))
				data.Add("UTC", UtcOffset);
			if (modificationFlags.IsSet(ModificationFlag.DstStartDate))
				data.Add("DSD", DstStartDate);
			if (modificationFlags.IsSet(ModificationFlag.DstEndDate))
				data.Add("DED", DstEndDate);
			if (modificationFlags.IsSet(ModificationFlag.EnableAutoConfiguration))
				data.Add("EACF", EnableAutoConfiguration);
			if (modificationFlags.IsSet(ModificationFlag.UpdateAlarmIndicationAutomatically))
				data.Add("EUAA", UpdateAlarmIndicationAutomatically);
			if (modificationFlags.IsSet(ModificationFlag.EnableIdAndPinLogin))
				data.Add("EIPL", EnableIdAndPinLogin);
			if (modificationFlags.IsSet(ModificationFlag.ParentArea))
				data.Add("A", ParentAreaId);
			if (modificationFlags.IsSet(ModificationFlag.EnableExternalTempReading))
				data.Add("EETF", EnableExternalTempReading);
			if (modificationFlags.IsSet(ModificationFlag.EnableEthernet))
				data.Add("EETH", EnableEthernet);
			if (modificationFlags.IsSet(ModificationFlag.EnableWiFi))
				data.Add("EWFI", EnableWiFi);
			if (modificationFlags.IsSet(ModificationFlag.EnableGprs))
				data.Add("E4G", EnableGprs);
			if (modificationFlags.IsSet(ModificationFlag.EnablePstn))
				data.Add("EDUP", EnablePstn);
			if (modificationFlags.IsSet(ModificationFlag.EnableBle))
				data.Add("EBLE", EnableBle);
			// BPIN depends on the current EnableBle value, not on a flag. It is written whenever
			// BLE is enabled, even if EnableBle was never modified, and it is left out when BLE is
			// disabled, even if BlePin was assigned.
			if (EnableBle)
				data.Add("BPIN", BlePin);
			if (modificationFlags.IsSet(ModificationFlag.BatteryType))
				data.Add("BT", (byte)BatteryType);
			if (modificationFlags.IsSet(ModificationFlag.BatteryCapacity))
				data.Add("BC", BatteryCapacity);
			if (modificationFlags.IsSet(ModificationFlag.VoltageChargeCycle))
				data.Add("VTC", VoltageChargeCycle);
			if (modificationFlags.IsSet(ModificationFlag.StanbyVoltage))
				data.Add("SVOL", StanbyVoltage);
			if (modificationFlags.IsSet(ModificationFlag.NormalChargeCurrent))
				data.Add("CCUR", NormalChargeCurrent);
			if (modificationFlags.IsSet(ModificationFlag.PowerLossReportDelay))
				data.Add("PDLY", PowerLossReportDelay);
			if (modificationFlags.IsSet(ModificationFlag.BatteryTemperatureSensor))
				data.Add("BTS", (byte)BatteryTempSensor);
			if (modificationFlags.IsSet(ModificationFlag.SuspectActivationCounter))
				data.Add("SAC", SuspectActivationCounter);
			if (modificationFlags.IsSet(ModificationFlag.AlarmConfirmationTime))
				data.Add("ACT", AlarmConfirmationTime);
			// Each of the two names is cut to at most 20 characters. For example, a 25-character
			// name keeps its first 20 and a 5-character one is sent whole. Both slots must be
			// non-null, because Substring is called on each.
			if (modificationFlags.IsSet(ModificationFlag.CustomAreaMode))
				data.Add("CAN", new string[] { CustomAreaMode[0].Substring(0, Math.Min(CustomAreaMode[0].Length, 20)), CustomAreaMode[1].Substring(0, Math.Min(CustomAreaMode[1].Length, 20))});
			// The name gets the same 20-character cap. The default "S1000 Controller" has 16
			// characters and is sent unchanged.
			if (modificationFlags.IsSet(ModificationFlag.Name))
				data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));
			if (modificationFlags.IsSet(ModificationFlag.OperationMode))
				data.Add("OPM", (byte)OperationMode);
			if (modificationFlags.IsSet(ModificationFlag.Latitude))
				data.Add("LAT", Latitude);
			if (modificationFlags.IsSet(ModificationFlag.Longitude))
				data.Add("LONG", Longitude);
			// Latch fields are gated by the separate latch flag set, so they can be marked
			// independently of the other fields.
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchTamper))
				data.Add("LCT", LatchTamper);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchOffline))
				data.Add("LCO", LatchOffline);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchAcFail))
				data.Add("LCAF", LatchAcFail);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchBatteryFail))
				data.Add("LCBF", LatchBatteryFail);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchChargerFail))
				data.Add("LCCF", LatchBatteryChargerFail);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchArcConnectionFail))
				data.Add("LCAC", LatchArcConnectionFail);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchTemperatureFail))
				data.Add("LCTF", LatchTemperatureFail);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchSignalFail))
				data.Add("LCSF", LatchSignalFail);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchDeviceSubstitution))
				data.Add("LCDS", LatchDeviceSubstitution);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchTooManyInavlidLogonAttempts))
				data.Add("LCTL", LatchTooManyinvalidLoginAttempts);
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchFault))
				data.Add("LCF", LatchFault);
			// Each of the three lower bounds is raised to at least CommonConsts.MinTemperature.
			// Only the outgoing array is clamped; the stored TemperatureLowerBound keeps the value
			// as set.
			if (modificationFlags.IsSet(ModificationFlag.TemperatureLowerBound))
				data.Add("TLB", new int[] { Math.Max(TemperatureLowerBound[0], CommonConsts.MinTemperature), Math.Max(TemperatureLowerBound[1], CommonConsts.MinTemperature), Math.Max(TemperatureLowerBound[2], CommonConsts.MinTemperature)});
			// Each upper bound is lowered to at most CommonConsts.MaxTemperature. As with the
			// lower bounds, the stored array is left as it was.
			if (modificationFlags.IsSet(ModificationFlag.TemperatureUpperBound))
				data.Add("TUB", new int[] { Math.Min(TemperatureUpperBound[0], CommonConsts.MaxTemperature), Math.Min(TemperatureUpperBound[1], CommonConsts.MaxTemperature), Math.Min(TemperatureUpperBound[2], CommonConsts.MaxTemperature)});
			// Math.Min runs first and Math.Max second. A value above the maximum becomes the
			// maximum, a value below the minimum becomes the minimum, and a value in between
			// passes through unchanged.
			if (modificationFlags.IsSet(ModificationFlag.CustomAreaModeDuration))
				// Clamp between min and max
				data.Add("CAD", new byte[] { Math.Max(CommonConsts.MinCustomAreaModeDuration, Math.Min(CustomAreaModeDuration[0], CommonConsts.MaxCustomAreaModeDuration)), Math.Max(CommonConsts.MinCustomAreaModeDuration, Math.Min(CustomAreaModeDuration[1], CommonConsts.MaxCustomAreaModeDuration)) });
		}

		/// <summary>
		/// Runs base(map) first, then walks every key. Recognized keys are converted with the
		/// MessagePackObject As* methods and assigned; keys the switch does not list are skipped
		/// here. A value of the wrong wire type makes its As* conversion throw, which aborts
		/// construction.
		/// </summary>
		public ControllerConfiguration(MessagePackObjectDictionary map)
			: base(map)
		{
			foreach (string key in map.Keys)
			{
				switch (key)
				{
					// Scalar keys are assigned through the property setters, so each one also sets
					// its modification flag. A parsed object therefore emits these keys again from
					// GetObjectData.
					case "NM": Name = map["NM"].AsString(); break;
					case "UTC": UtcOffset = map["UTC"].AsInt16(); break;
					case "DSD": DstStartDate = map["DSD"].AsUInt32(); break;
					case "DED": DstEndDate = map["DED"].AsUInt32(); break;
					case "EACF": EnableAutoConfiguration = map["EACF"].AsBoolean(); break;
					case "EETF": EnableExternalTempReading = map["EETF"].AsBoolean(); break;
					case "EUAA": UpdateAlarmIndicationAutomatically = map["EUAA"].AsBoolean(); break;
					case "EIPL": EnableIdAndPinLogin = map["EIPL"].AsBoolean(); break;
					case "A": ParentAreaId = map["A"].AsUInt16(); break;
					case "EETH": EnableEthernet = map["EETH"].AsBoolean(); break;
					case "EWFI": EnableWiFi = map["EWFI"].AsBoolean(); break;
					case "E4G": EnableGprs = map["E4G"].AsBoolean(); break;
					case "EDUP": EnablePstn = map["EDUP"].AsBoolean(); break;
					case "EBLE": EnableBle = map["EBLE"].AsBoolean(); break;
					// BlePin's setter sets the EnableBle flag, so receiving BPIN alone marks
					// EnableBle as modified too.
					case "BPIN": BlePin = map["BPIN"].AsUInt32(); break;
					case "BT": BatteryType = (BatteryTypes)map["BT"].AsByte(); break;
					case "BC": BatteryCapacity = map["BC"].AsUInt16(); break;
					case "BTS": BatteryTempSensor = (BatteryTemperatureSensorType)map["BTS"].AsByte(); break;
					case "SAC": SuspectActivationCounter = map["SAC"].AsByte(); break;
					case "ACT": AlarmConfirmationTime = map["ACT"].AsByte(); break;
					
					// Elements are written by index into the existing two-slot array. This
					// bypasses the property setter, so the flag is set explicitly after the loop.
					// A CAN value that is not an array is ignored and leaves the flag clear.
					case "CAN":
						if (map["CAN"].IsArray)
						{
							IList<MessagePackObject> values = map["CAN"].AsList();
							int index = 0;
							foreach (MessagePackObject value in values)
							{
								CustomAreaMode[index++] = value.AsString();
							}
							modificationFlags.Set(ModificationFlag.CustomAreaMode);
						}
						break;

					case "CAD":
						if (map["CAD"].IsArray)
						{
							IList<MessagePackObject> values = map["CAD"].AsList();
							int index = 0;
							foreach (MessagePackObject value in values)
							{
								// Uses MessagePackObject's explicit byte conversion on each
								// element, and fills the two duration slots in order.
								CustomAreaModeDuration[index++] = (byte)value;
							}
							modificationFlags.Set(ModificationFlag.CustomAreaModeDuration);
						}
						break;

					// OperationMode is read as a byte and cast to the enum. No range check is
					// made, so an unknown byte becomes an unnamed enum value.
					case "OPM": OperationMode = (ControllerOperationMode)map["OPM"].AsByte(); break;
					case "LAT": Latitude = (float)map["LAT"].AsSingle(); break;
					case "LONG": Longitude = (float)map["LONG"].AsSingle(); break;

					case "LCT": LatchTamper = map["LCT"].AsBoolean(); break;
					case "LCO": LatchOffline = map["LCO"].AsBoolean(); break;
					case "LCAF": LatchAcFail = map["LCAF"].AsBoolean(); break;
					case "LCBF": LatchBatteryFail = map["LCBF"].AsBoolean(); break;
					case "LCCF": LatchBatteryChargerFail = map["LCCF"].AsBoolean(); break;
					case "LCAC": LatchArcConnectionFail = map["LCAC"].AsBoolean(); break;
					case "LCDS": LatchDeviceSubstitution = map["LCDS"].AsBoolean(); break;
					case "LCTF": LatchTemperatureFail = map["LCTF"].AsBoolean(); break;
					case "LCSF": LatchSignalFail = map["LCSF"].AsBoolean(); break;
					case "LCTL": LatchTooManyinvalidLoginAttempts = map["LCTL"].AsBoolean(); break;
					case "LCF": LatchFault = map["LCF"].AsBoolean(); break;

					case "VTC": VoltageChargeCycle = map["VTC"].AsUInt16(); break;
					case "SVOL": StanbyVoltage = map["SVOL"].AsUInt16(); break;
					case "CCUR": NormalChargeCurrent = map["CCUR"].AsUInt16(); break;
					case "PDLY": PowerLossReportDelay = map["PDLY"].AsByte(); break;

					// Same pattern as CAN, applied to the three temperature slots. The setter is
					// bypassed, so the flag is set after the loop, and a non-array value is
					// ignored.
					case "TLB":
						if (map["TLB"].IsArray)
						{
							IList<MessagePackObject> values = map["TLB"].AsList();
							int index = 0;
							foreach (MessagePackObject value in values)
							{
								TemperatureLowerBound[index++] = (int)value;
							}
							modificationFlags.Set(ModificationFlag.TemperatureLowerBound);
						}
						break;

					// Fills the three upper-bound slots in order, 0 to 2, and then sets the
					// TemperatureUpperBound flag.
					case "TUB":
						if (map["TUB"].IsArray)
						{
							IList<MessagePackObject> values = map["TUB"].AsList();
							int index = 0;
							foreach (MessagePackObject value in values)
							{
								TemperatureUpperBound[index++] = (int)value;
							}
							modificationFlags.Set(ModificationFlag.TemperatureUpperBound);
						}
						break;
				}
			}
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Excluded from MsgPack serialization by the attribute, and always reports
		/// FirstConfiguration.
		/// </summary>
		[MessagePackIgnore]
		public override SerializedDataType DataType { get { return SerializedDataType.FirstConfiguration; } }
		/// <summary>
		/// Exposes the flag set that decides which fields GetObjectData and ToString include.
		/// </summary>
		public FlagsKeeper<ModificationFlag> ModificationFlags { get { return modificationFlags; } }
		public FlagsKeeper<LatchModificationFlag> LatchModificationFlags { get { return latchModificationFlags; } }
		/// <summary>
		/// Always returns CommonConsts.ControllerLogicalId. It has no setter and no flag, and
		/// ToString prints it.
		/// </summary>
		public ushort LogicalId { get { return CommonConsts.ControllerLogicalId; } }
		/// <summary>
		/// Every setter below stores the value and sets one flag. Assigning the same value again
		/// still sets the flag, and no code in this class clears a flag once set.
		/// </summary>
		public short UtcOffset
		{
			get { return utcOffset; }
			set { utcOffset = value; modificationFlags.Set(ModificationFlag.UtcOffset); }
		}
		public uint DstStartDate
		{
			get { return dstStartDate; }
			set { dstStartDate = value; modificationFlags.Set(ModificationFlag.DstStartDate); }
		}
		public uint DstEndDate
		{
			get { return dstEndDate; }
			set { dstEndDate = value; modificationFlags.Set(ModificationFlag.DstEndDate); }
		}
		public bool EnableExternalTempReading
		{
			get { return enableExternalTempReading; }
			set { enableExternalTempReading = value; modificationFlags.Set(ModificationFlag.EnableExternalTempReading); }
		}
		public bool EnableAutoConfiguration
		{
			get { return enableAutoConfiguration; }
			set { enableAutoConfiguration = value; modificationFlags.Set(ModificationFlag.EnableAutoConfiguration); }
		}
		public bool UpdateAlarmIndicationAutomatically
		{
			get { return updateAlarmIndicationAutomatically; }
			set { updateAlarmIndicationAutomatically = value; modificationFlags.Set(ModificationFlag.UpdateAlarmIndicationAutomatically); }
		}
		public bool EnableIdAndPinLogin
		{
			get { return enableIdAndPinLogin; }
			set { enableIdAndPinLogin = value; modificationFlags.Set(ModificationFlag.EnableIdAndPinLogin); }
		}
		public ushort ParentAreaId
		{
			get { return parentAreaId; }
			set { parentAreaId = value; modificationFlags.Set(ModificationFlag.ParentArea); }
		}
		public bool EnableEthernet
		{
			get { return enableEthernet; }
			set { enableEthernet = value; modificationFlags.Set(ModificationFlag.EnableEthernet); }
		}
		public bool EnableWiFi
		{
			get { return enableWiFi; }
			set { enableWiFi = value; modificationFlags.Set(ModificationFlag.EnableWiFi); }
		}
		public bool EnableGprs
		{
			get { return enableGprs; }
			set { enableGprs = value; modificationFlags.Set(ModificationFlag.EnableGprs); }
		}
		public bool EnablePstn
		{
			get { return enablePstn; }
			set { enablePstn = value; modificationFlags.Set(ModificationFlag.EnablePstn); }
		}
		public bool EnableBle
		{
			get { return enableBle; }
			set { enableBle = value; modificationFlags.Set(ModificationFlag.EnableBle); }
		}
		/// <summary>
		/// Sets the EnableBle flag rather than a flag of its own, because the enum has no separate
		/// BlePin bit.
		/// </summary>
		public uint BlePin
		{
			get { return blePin; }
			set { blePin = value; modificationFlags.Set(ModificationFlag.EnableBle); }
		}
		public BatteryTypes BatteryType
		{
			get { return batteryType; }
			set { batteryType = value; modificationFlags.Set(ModificationFlag.BatteryType); }
		}
		public BatteryTemperatureSensorType BatteryTempSensor
		{
			get { return batteryTempSensor; }
			set { batteryTempSensor = value; modificationFlags.Set(ModificationFlag.BatteryTemperatureSensor); }
		}
		public ushort VoltageChargeCycle
		{
			get { return voltageChargeCycle; }
			set { voltageChargeCycle = value; modificationFlags.Set(ModificationFlag.VoltageChargeCycle); }
		}
		public ushort StanbyVoltage
		{
			get { return stanbyVoltage; }
			set { stanbyVoltage = value; modificationFlags.Set(ModificationFlag.StanbyVoltage); }
		}
		public ushort NormalChargeCurrent
		{
			get { return normalChargeCurrent; }
			set { normalChargeCurrent = value; modificationFlags.Set(ModificationFlag.NormalChargeCurrent); }
		}
		public byte PowerLossReportDelay
		{
			get { return powerLossReportDelay; }
			set { powerLossReportDelay = value; modificationFlags.Set(ModificationFlag.PowerLossReportDelay); }
		}
		public ushort BatteryCapacity
		{
			get { return batteryCapacity; }
			set { batteryCapacity = value; modificationFlags.Set(ModificationFlag.BatteryCapacity); }
		}
		public byte SuspectActivationCounter
		{
			get { return suspectActivationCounter; }
			set { suspectActivationCounter = value; modificationFlags.Set(ModificationFlag.SuspectActivationCounter); }
		}
		public byte AlarmConfirmationTime
		{
		    get { return alarmConfirmationTime; }
		    set { alarmConfirmationTime = value; modificationFlags.Set(ModificationFlag.AlarmConfirmationTime); }
		}
		/// <summary>
		/// Replacing the whole array sets the flag. Writing one element through the getter, as in
		/// CustomAreaMode[0] = value, does not, which is why the map constructor sets the flag
		/// itself.
		/// </summary>
		public string[] CustomAreaMode
		{
			get { return customAreaMode; }
			set { customAreaMode = value; modificationFlags.Set(ModificationFlag.CustomAreaMode); }
		}
		/// <summary>
		/// Two slots, one per custom area mode. ToString prints each as the stored value times ten
		/// in minutes, so the default 3 shows as 30min.
		/// </summary>
		public byte[] CustomAreaModeDuration
		{
			get { return customAreaModeDuration; }
			set { customAreaModeDuration = value; modificationFlags.Set(ModificationFlag.CustomAreaModeDuration); }
		}
		public string Name
		{
			get { return name; }
			set { name = value; modificationFlags.Set(ModificationFlag.Name); }
		}
		public ControllerOperationMode OperationMode
		{
			get { return operationMode; }
			set { operationMode = value; modificationFlags.Set(ModificationFlag.OperationMode); }
		}
		public float Latitude
		{
			get { return latitude; }
			set { latitude = value; modificationFlags.Set(ModificationFlag.Latitude); }
		}
		public float Longitude
		{
			get { return longitude; }
			set { longitude = value; modificationFlags.Set(ModificationFlag.Longitude); }
		}
		public bool LatchTamper
		{
			get { return latchTamper; }
			set { latchTamper = value; latchModificationFlags.Set(LatchModificationFlag.LatchTamper); }
		}
		public bool LatchOffline
		{
			get { return latchOffline; }
			set { latchOffline = value; latchModificationFlags.Set(LatchModificationFlag.LatchOffline); }
		}
		public bool LatchAcFail
		{
			get { return latchAcFail; }
			set { latchAcFail = value; latchModificationFlags.Set(LatchModificationFlag.LatchAcFail); }
		}
		public bool LatchBatteryFail
		{
			get { return latchBatteryFail; }
			set { latchBatteryFail = value; latchModificationFlags.Set(LatchModificationFlag.LatchBatteryFail); }
		}
		public bool LatchBatteryChargerFail
		{
			get { return latchBatteryChargerFail; }
			set { latchBatteryChargerFail = value; latchModificationFlags.Set(LatchModificationFlag.LatchChargerFail); }
		}
		public bool LatchArcConnectionFail
		{
			get { return latchArcConnectionFail; }
			set { latchArcConnectionFail = value; latchModificationFlags.Set(LatchModificationFlag.LatchArcConnectionFail); }
		}
		public bool LatchTemperatureFail
		{
			get { return latchTemperatureFail; }
			set { latchTemperatureFail = value; latchModificationFlags.Set(LatchModificationFlag.LatchTemperatureFail); }
		}
		public bool LatchSignalFail
		{
			get { return latchSignalFail; }
			set { latchSignalFail = value; latchModificationFlags.Set(LatchModificationFlag.LatchSignalFail); }
		}
		public bool LatchDeviceSubstitution
		{
			get { return latchDeviceSubstitution; }
			set { latchDeviceSubstitution = value; latchModificationFlags.Set(LatchModificationFlag.LatchDeviceSubstitution); }
		}
		/// <summary>
		/// Sets the LatchTooManyInavlidLogonAttempts bit, which is the enum member name as
		/// declared.
		/// </summary>
		public bool LatchTooManyinvalidLoginAttempts
		{
			get { return latchTooManyInvalidLoginAttempts; }
			set { latchTooManyInvalidLoginAttempts = value; latchModificationFlags.Set(LatchModificationFlag.LatchTooManyInavlidLogonAttempts); }
		}
		public bool LatchFault
		{
			get { return latchFault; }
			set { latchFault = value; latchModificationFlags.Set(LatchModificationFlag.LatchFault); }
		}
		/// <summary>
		/// Three slots that ToString labels Cpu (index 0), OnBoard (index 1) and External (index
		/// 2). Element writes through the getter do not set the flag.
		/// </summary>
		public int[] TemperatureLowerBound
		{
			get { return temperatureLowerBound; }
			set { temperatureLowerBound = value; modificationFlags.Set(ModificationFlag.TemperatureLowerBound); }
		}
		public int[] TemperatureUpperBound
		{
			get { return temperatureUpperBound; }
			set { temperatureUpperBound = value; modificationFlags.Set(ModificationFlag.TemperatureUpperBound); }
		}
		#endregion Properties

		#region ToString
		/// <summary>
		/// Appends one "Name=value " piece for each flagged field, in a fixed order. The result is
		/// prefixed with base.ToString(), LogicalId and OperationMode, which are printed even when
		/// their fields were never assigned.
		/// </summary>
		public override string ToString()
		{
			StringBuilder output = new StringBuilder();

			if (modificationFlags.IsSet(ModificationFlag.UtcOffset))
				output.Append(String.Format("UtcOffset={0} ", UtcOffset));
			if (modificationFlags.IsSet(ModificationFlag.DstStartDate))
				output.Append(String.Format("DstStartDate={0} ", DstStartDate));
			if (modificationFlags.IsSet(ModificationFlag.DstEndDate))
				output.Append(String.Format("DstEndDate={0} ", DstEndDate));
			if (modificationFlags.IsSet(ModificationFlag.EnableAutoConfiguration))
				output.Append(String.Format("EnableAutoConfiguration={0} ", EnableAutoConfiguration));
			if (modificationFlags.IsSet(ModificationFlag.EnableExternalTempReading))
				output.Append(String.Format("EnableExternalTempReading={0} ", EnableExternalTempReading));
			if (modificationFlags.IsSet(ModificationFlag.UpdateAlarmIndicationAutomatically))
				output.Append(String.Format("UpdateAlarmIndicationAutomatically={0} ", UpdateAlarmIndicationAutomatically));
			if (modificationFlags.IsSet(ModificationFlag.EnableIdAndPinLogin))
				output.Append(String.Format("EnableIdAndPinLogin={0} ", EnableIdAndPinLogin));
			if (modificationFlags.IsSet(ModificationFlag.ParentArea))
				output.Append(String.Format("ParentAreaId=Area {0} ", ParentAreaId));
			if (modificationFlags.IsSet(ModificationFlag.EnableEthernet))
				output.Append(String.Format("EnableEthernet={0} ", EnableEthernet));
			if (modificationFlags.IsSet(ModificationFlag.EnableWiFi))
				output.Append(String.Format("EnableWiFi={0} ", EnableWiFi));
			if (modificationFlags.IsSet(ModificationFlag.EnableGprs))
				output.Append(String.Format("EnableGprs={0} ", EnableGprs));
			if (modificationFlags.IsSet(ModificationFlag.EnablePstn))
				output.Append(String.Format("EnablePstn={0} ", EnablePstn));
			if (modificationFlags.IsSet(ModificationFlag.EnableBle))
				output.Append(String.Format("EnableBle={0} ", EnableBle));
			if (modificationFlags.IsSet(ModificationFlag.BatteryType))
				output.Append(String.Format("BatteryType={0} ", BatteryType));
			if (modificationFlags.IsSet(ModificationFlag.BatteryCapacity))
				output.Append(String.Format("BatteryCapacity={0} ", BatteryCapacity));
			if (modificationFlags.IsSet(ModificationFlag.VoltageChargeCycle))
				output.Append(String.Format("BatteryVoltageChargeCycle={0} ", VoltageChargeCycle));
			if (modificationFlags.IsSet(ModificationFlag.StanbyVoltage))
				output.Append(String.Format("BatteryStanbyVoltage={0} ", StanbyVoltage));
			if (modificationFlags.IsSet(ModificationFlag.NormalChargeCurrent))
				output.Append(String.Format("BatteryNormalChargeCurrent={0} ", NormalChargeCurrent));
			if (modificationFlags.IsSet(ModificationFlag.PowerLossReportDelay))
				output.Append(String.Format("PowerLossReportDelay={0} ", PowerLossReportDelay));
			if (modificationFlags.IsSet(ModificationFlag.BatteryTemperatureSensor))
				output.Append(String.Format("BatteryTempSensor={0} ", BatteryTempSensor));
			if (modificationFlags.IsSet(ModificationFlag.SuspectActivationCounter))
				output.Append(String.Format("SuspectActivationCounter={0} ", SuspectActivationCounter));
			if (modificationFlags.IsSet(ModificationFlag.AlarmConfirmationTime))
			    output.Append(String.Format("AlarmConfirmationTime={0} ", AlarmConfirmationTime));
			if (modificationFlags.IsSet(ModificationFlag.CustomAreaMode))
			{
				output.Append(String.Format("CustomAreaMode0={0} ", CustomAreaMode[0]));
				output.Append(String.Format("CustomAreaMode1={0} ", CustomAreaMode[1]));
			}
			if (modificationFlags.IsSet(ModificationFlag.CustomAreaModeDuration))
			{
				// Multiplies the stored duration by ten for display. For example, a stored 6
				// prints as 60min.
				output.Append(String.Format("CustomAreaMode1.Duration={0}min ", CustomAreaModeDuration[0] * 10));
				output.Append(String.Format("CustomAreaMode2.Duration={0}min ", CustomAreaModeDuration[1] * 10));
			}
			if (modificationFlags.IsSet(ModificationFlag.Name))
				output.Append(String.Format("Name={0} ", Name));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchTamper))
				output.Append(String.Format("LatchTamper={0} ", LatchTamper));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchOffline))
				output.Append(String.Format("LatchOffline={0} ", LatchOffline));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchAcFail))
				output.Append(String.Format("LatchACFail={0} ", LatchAcFail));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchBatteryFail))
				output.Append(String.Format("LatchBatteryFail={0} ", LatchBatteryFail));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchChargerFail))
				output.Append(String.Format("LatchChargerFail={0} ", LatchBatteryChargerFail));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchArcConnectionFail))
				output.Append(String.Format("LatchArcConnectionFail={0} ", LatchArcConnectionFail));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchTemperatureFail))
				output.Append(String.Format("LatchTemperatureFail={0} ", LatchTemperatureFail));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchSignalFail))
				output.Append(String.Format("LatchSignalFail={0} ", LatchSignalFail));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchDeviceSubstitution))
				output.Append(String.Format("LatchDeviceSubstitution={0} ", LatchDeviceSubstitution));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchTooManyInavlidLogonAttempts))
				output.Append(String.Format("LatchTooManyInvalidLoginAttempts={0} ", LatchTooManyinvalidLoginAttempts));
			if (latchModificationFlags.IsSet(LatchModificationFlag.LatchFault))
				output.Append(String.Format("LatchFault={0} ", LatchFault));
			if (modificationFlags.IsSet(ModificationFlag.TemperatureLowerBound))
			{
				output.Append(String.Format("TemperatureLowerBound.Cpu={0} ", TemperatureLowerBound[0]));
				output.Append(String.Format("TemperatureLowerBound.OnBoard={0} ", TemperatureLowerBound[1]));
				output.Append(String.Format("TemperatureLowerBound.External={0} ", TemperatureLowerBound[2]));
			}
			if (modificationFlags.IsSet(ModificationFlag.TemperatureUpperBound))
			{
				output.Append(String.Format("TemperatureUpperBound.Cpu={0} ", TemperatureUpperBound[0]));
				output.Append(String.Format("TemperatureUpperBound.OnBoard={0} ", TemperatureUpperBound[1]));
				output.Append(String.Format("TemperatureUpperBound.External={0} ", TemperatureUpperBound[2]));
			}
			if (modificationFlags.IsSet(ModificationFlag.Latitude))
				output.Append(String.Format("Latitude: {0} ", Latitude));
			if (modificationFlags.IsSet(ModificationFlag.Longitude))
				output.Append(String.Format("Longitude: {0} ", Longitude));

			// OperationMode is printed here whether or not its flag is set. The flagged pieces
			// follow, each ending in a space.
			return String.Format("{0} LogicalId={1} Operation Mode = {2} {3}", base.ToString(), LogicalId, OperationMode.ToString(), output);
		}
		#endregion ToString

		#region Enums
		/// <summary>
		/// Each member is a distinct bit of a uint, so several can be held together in one value.
		/// GetObjectData uses them only to choose which keys to add; the bits themselves are not
		/// written as an entry.
		/// </summary>
		[Flags]
		public enum ModificationFlag : uint
		{
			None = 0x00000000,
			UtcOffset = 0x00000001,
			DstStartDate = 0x00000002,
			DstEndDate = 0x00000004,
			EnableExternalTempReading = 0x00000008,
			EnableAutoConfiguration = 0x00000010,
			EnableEthernet = 0x00000020,
			EnableWiFi = 0x00000040,
			EnableGprs = 0x00000080,
			EnablePstn = 0x00000100,
			EnableBle = 0x00000200,
			BatteryType = 0x00000400,
			SuspectActivationCounter = 0x00000800,
			AlarmConfirmationTime = 0x00001000,
			CustomAreaMode = 0x00002000,
			Name = 0x00004000,
			Latitude = 0x00008000,
			Longitude = 0x00010000,
			OperationMode = 0x00020000, 
			BatteryCapacity = 0x00040000,
			BatteryTemperatureSensor = 0x00080000,
			TemperatureLowerBound = 0x00100000,
			TemperatureUpperBound = 0x00200000,
			CustomAreaModeDuration = 0x00400000,
			UpdateAlarmIndicationAutomatically = 0x00800000,
			ParentArea = 0x01000000,
		    VoltageChargeCycle = 0x02000000,
		    StanbyVoltage = 0x04000000,
            NormalChargeCurrent = 0x08000000,
            PowerLossReportDelay = 0x10000000,
            /// <summary>
            /// This is the highest bit in use, 0x20000000, which leaves 0x40000000 and 0x80000000
            /// free for new fields.
            /// </summary>
            EnableIdAndPinLogin  = 0x20000000,
        }

		/// <summary>
		/// Kept separate from ModificationFlag so the latch fields have a bit space of their own;
		/// eleven bits are in use, up to 0x400.
		/// </summary>
		[Flags]
		public enum LatchModificationFlag : uint
		{
			None = 0x00000000,
			LatchTamper = 0x00000001,
			LatchOffline = 0x00000002,
			LatchAcFail = 0x00000004,
			LatchBatteryFail = 0x00000008,
			LatchChargerFail = 0x00000010,
			LatchArcConnectionFail = 0x00000020,
			LatchTemperatureFail = 0x00000040,
			LatchSignalFail = 0x00000080,
			LatchDeviceSubstitution = 0x00000100,
			LatchTooManyInavlidLogonAttempts = 0x00000200,
			LatchFault = 0x00000400,
		}
		#endregion Enums

		/// <summary>
		/// Both sets start at None, so no field counts as modified until a setter or the map
		/// constructor marks it.
		/// </summary>
		private FlagsKeeper<ModificationFlag> modificationFlags = new FlagsKeeper<ModificationFlag>(ModificationFlag.None);
		private FlagsKeeper<LatchModificationFlag> latchModificationFlags = new FlagsKeeper<LatchModificationFlag>(LatchModificationFlag.None);
		private uint dstStartDate;
		private uint dstEndDate;
		private bool enableExternalTempReading;
		private bool enableAutoConfiguration;
		private bool updateAlarmIndicationAutomatically;
		private bool enableIdAndPinLogin;
		private ushort parentAreaId;
		private bool enableEthernet;
		private bool enableWiFi;
		private bool enableGprs;
		private bool enablePstn;
		private bool enableBle;
		private uint blePin;
		private BatteryTypes batteryType;
	    private BatteryTemperatureSensorType batteryTempSensor;
	    /// <summary>
	    /// These non-zero defaults hold locally only. They are not sent by GetObjectData until the
	    /// matching property is assigned, because the flags start clear.
	    /// </summary>
	    private ushort voltageChargeCycle = 14600;
	    private ushort stanbyVoltage = 13800;
        private ushort normalChargeCurrent = 900;
        private byte powerLossReportDelay = 1;
        private ushort batteryCapacity = 7000;
		private byte suspectActivationCounter;
		private byte alarmConfirmationTime;
		/// <summary>
		/// Two slots, each starting empty; GetObjectData and ToString read only indices 0 and 1.
		/// </summary>
		private string[] customAreaMode = new string[] { "", ""};
		/// <summary>
		/// Both durations start at 3, which ToString shows as 30min.
		/// </summary>
		private byte[] customAreaModeDuration = new byte[] { 3, 3 };
		private string name = "S1000 Controller";
		private ControllerOperationMode operationMode;
		private float latitude;
		private float longitude;
		private bool latchTamper;
		private bool latchOffline;
		private bool latchAcFail;
		private bool latchBatteryFail;
		private bool latchBatteryChargerFail;
		private bool latchArcConnectionFail;
		private bool latchTemperatureFail;
		private bool latchSignalFail;
		private bool latchDeviceSubstitution;
		private bool latchTooManyInvalidLoginAttempts;
		private bool latchFault;
		/// <summary>
		/// Three slots each, matching the three indices that GetObjectData clamps and ToString
		/// prints.
		/// </summary>
		private int[] temperatureLowerBound = new int[] { 0, 0, 0 };
		private int[] temperatureUpperBound = new int[] { 0, 0, 0 };
		/// <summary>
		/// Like the other defaults, this value is not sent until UtcOffset is assigned.
		/// </summary>
		private short utcOffset = 600;
	}
}
