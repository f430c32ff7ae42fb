/*
 * Holds the settings of one door object and moves them to and from the short-keyed dictionary form
 * used for MessagePack messages. GetObjectData writes every field under a fixed short key, the map
 * constructor reads back whichever of those keys are present, and ToString renders the same values
 * for logging. The door flags are written twice, once as the whole flag byte under "F" and once as
 * one boolean per flag. Because both forms write into the same Flags object when read, the final
 * flag state depends on the order in which the keys come in the map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// Configuration of Door object in S1000 unit
    /// </summary>
    /// <remarks>
    /// support for ToString based on user request new override for ToString method was added
    /// </remarks>
    //---------------------------------------------------------------------------
    public class DoorConfiguration : MessageDataConfigurationBase
    {
        #region Fields
        /// <summary>
        /// Door logical id
        /// </summary>
        private UInt16 logicalId;
        /// <summary>
        /// Plain pass-through to logicalId with no range check, so any 16-bit value, including 0,
        /// is accepted; it is packed under "ID".
        /// </summary>
        public UInt16 LogicalId 
        { 
            get{ return logicalId; } 
            set{ logicalId = value; }
        }

        /// <summary>
        /// Packed and restored under the key "E"; false by default.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Door's name
        /// </summary>
        public string Name = "Door";

        /// <summary>
        /// Written out both as its raw state byte ("F") and as six separate booleans, and both
        /// forms are applied to this same instance on reading.
        /// </summary>
        public FlagsKeeper<DoorFlags> Flags = new FlagsKeeper<DoorFlags>();

        // IMPORTANT!!!
        // There are used LOGICAL ID of any object in connection with door.
        // These ID are use only as refence!
        // If reference is set = 0, mean not used any object

        // Do not used bool for IDs, because the ID take 2 bytes not just one as bool

        /// <summary>
        /// Door's contact input
        /// </summary>
        public UInt16 DoorContactLogicalId;

        /// <summary>
        /// Door's RTE input
        /// </summary>
        public UInt16 DoorEgressLogicalId;

        /// <summary>
        /// Door's Strike controller
        /// </summary>
        public UInt16 StrikeOutputLogicalId;

        /// <summary>
        /// Disturbance time
        /// </summary>
        public UInt16 StrikeTime;

        /// <summary>
        /// Time to prevent egress switch debouce (ignore out button, eg. STAIRS03)
        /// </summary>
        public UInt16 ShuntTime;

        /// <summary>
        /// Time to ignore inputs after relation to controling output (door)
        /// </summary>
        public UInt16 EmbarrassmentTime;

        /// <summary>
        /// Door's InReader
        /// </summary>
        public UInt16 InReaderLogicalId;

        /// <summary>
        /// Door's OutReader
        /// </summary>
        public UInt16 OutReaderLogicalId;

        /// <summary>
        /// Lock operation
        /// </summary>
        public DoorLockOperation LockOperation;

        /// <summary>
        /// The schedule id reference for Card AND Pin operation,
        /// </summary>
        private UInt16 cardAndPinScheduleId;
        /// <summary>
        /// Packed under "ASI", not under a key containing "CP"; that key belongs to
        /// CardOrPinScheduleId.
        /// </summary>
        public UInt16 CardAndPinScheduleId 
        { 
            get{ return cardAndPinScheduleId; } 
            set{ cardAndPinScheduleId = value; }
        }

        /// <summary>
        /// Schedule id reference for Locked operation,
        /// </summary>
        private UInt16 lockedScheduleId;
        /// <summary>
        /// Packed under "LSI".
        /// </summary>
        public UInt16 LockedScheduleId 
        { 
            get{ return lockedScheduleId; } 
            set{ lockedScheduleId = value; }
        }

        /// <summary>
        /// Schedule id reference for Unlocked operation,
        /// </summary>
        private UInt16 unlockedScheduleId;
        /// <summary>
        /// Packed under "USI".
        /// </summary>
        public UInt16 UnlockedScheduleId 
        { 
            get{ return unlockedScheduleId; } 
            set{ unlockedScheduleId = value; }
        }

        /// <summary>
        /// The schedule id reference for Card OR Pin operation,
        /// </summary>
        private UInt16 cardOrPinScheduleId;
        /// <summary>
        /// Packed under "CPSI".
        /// </summary>
        public UInt16 CardOrPinScheduleId 
        { 
            get{ return cardOrPinScheduleId; } 
            set{ cardOrPinScheduleId = value; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// DataType
        /// </summary>
		[MessagePackIgnore]
        public override SerializedDataType DataType
        {
            get
            {
                // Constant tag that identifies this payload as door configuration; the attribute
                // keeps the property itself out of the packed members.
                return SerializedDataType.DoorConfiguration;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------------
        public DoorConfiguration() : base()
        { 
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get data object from class
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Dictionary.Add throws ArgumentException on a key that is already present, so the
            // dictionary passed in must not already hold any of these keys, and it must not be
            // null.
            data.Add("ID", LogicalId);
            data.Add("E", Enabled);
            // The whole flag set is sent as a single byte, alongside the per-flag booleans that
            // follow.
            data.Add("F", (byte)Flags.State);
            // Limits the name to its first 20 characters, so a 25-character name loses its last 5
            // and the default "Door" is sent unchanged; a null Name throws here.
            data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));
            // Each flag is also sent as its own boolean, so a reader that ignores "F" can still
            // see the individual bits.
            data.Add("HPE", Flags.IsSet(DoorFlags.HighLowEventPriority));
            data.Add("DRE", Flags.IsSet(DoorFlags.ReportEvents));
            data.Add("DEA", Flags.IsSet(DoorFlags.EnableAntipassbak));
            data.Add("DSA", Flags.IsSet(DoorFlags.SoftAntipassback));
            data.Add("DNF", Flags.IsSet(DoorFlags.DoNotSendForceAlarm));
            data.Add("DNA", Flags.IsSet(DoorFlags.DoNotSendAjarAlarm));
            // The enum travels as its numeric byte value.
            data.Add("DOP", (byte)LockOperation);
            // Logical-id references are copied unchanged.
            data.Add("DC", DoorContactLogicalId);
            data.Add("EI", DoorEgressLogicalId);
            // The three timing values are sent as raw 16-bit numbers, with no scaling in either
            // direction.
            data.Add("ST", StrikeTime);
            data.Add("SHT", ShuntTime);
            data.Add("EBT", EmbarrassmentTime);
            data.Add("SO", StrikeOutputLogicalId);
            data.Add("IR", InReaderLogicalId);
            data.Add("OR", OutReaderLogicalId);
            data.Add("ASI", this.CardAndPinScheduleId);
            data.Add("CPSI", this.CardOrPinScheduleId);
            data.Add("LSI", this.LockedScheduleId);
            data.Add("USI", this.UnlockedScheduleId);
        }

        /// <summary>
        /// Deserialize doorconfiguration object
        /// </summary>
        /// <param name="map"></param>
        //---------------------------------------------------------------------------
        public DoorConfiguration(MessagePackObjectDictionary map)
            : base(map)
        {
            // Runs after base(map). Only keys listed in the switch are taken, and unknown keys are
            // skipped. Any field whose key is missing keeps its initializer value, for example
            // Name stays "Door" and every id stays 0.
            foreach( MessagePackObject key in map.Keys )
            {
                // Branches on the key's text form, so each key has to match the literal exactly,
                // including case.
                switch (key.ToString())
                {
                    case "ID":
                        // The MsgPack As... conversions throw when the packed value cannot be read
                        // as the requested type, and that aborts construction of the whole object.
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "NM":
                        // Read back without the 20-character cut that is applied when writing.
                        Name = map["NM"].AsString();
                        break;
                    case "E":
                        Enabled = map["E"].AsBoolean();
                        break;
                    case "F":
                        // Loads the whole flag byte; the per-flag keys below then set or clear
                        // single bits in the same Flags, whichever way the keys are ordered.
                        Flags.Set(map["F"].AsByte());
                        break;
                    case "HPE":
                        // true sets the bit and false clears it, so each per-flag key fully
                        // decides its own bit, independent of what "F" carried.
                        if (map["HPE"].AsBoolean())
                        {
                            Flags.Set(DoorFlags.HighLowEventPriority);
                        }
                        else
                        {
                            Flags.Clear(DoorFlags.HighLowEventPriority);
                        }
                        break;
                    case "DRE":
                        if (map["DRE"].AsBoolean())
                        {
                            Flags.Set(DoorFlags.ReportEvents);
                        }
                        else
                        {
                            Flags.Clear(DoorFlags.ReportEvents);
                        }
                        break;
                    case "DEA":
                        if (map["DEA"].AsBoolean())
                        {
                            Flags.Set(DoorFlags.EnableAntipassbak);
                        }
                        else
                        {
                            Flags.Clear(DoorFlags.EnableAntipassbak);
                        }
                        break;
                    case "DSA":
                        if (map["DSA"].AsBoolean())
                        {
                            Flags.Set(DoorFlags.SoftAntipassback);
                        }
                        else
                        {
                            Flags.Clear(DoorFlags.SoftAntipassback);
                        }
                        break;
                    case "DNF":
                        if (map["DNF"].AsBoolean())
                        {
                            Flags.Set(DoorFlags.DoNotSendForceAlarm);
                        }
                        else
                        {
                            Flags.Clear(DoorFlags.DoNotSendForceAlarm);
                        }
                        break;
                    case "DNA":
                        if (map["DNA"].AsBoolean())
                        {
                            Flags.Set(DoorFlags.DoNotSendAjarAlarm);
                        }
                        else
                        {
                            Flags.Clear(DoorFlags.DoNotSendAjarAlarm);
                        }
                        break;
                    case "DOP":
                        // Cast straight from the byte with no check, so an out-of-range value is
                        // kept as an unnamed enum value.
                        LockOperation = (DoorLockOperation)map["DOP"].AsByte();
                        break;
                    case "DC":
                        DoorContactLogicalId = map["DC"].AsUInt16();
                        break;
                    case "EI":
                        DoorEgressLogicalId = map["EI"].AsUInt16();
                        break;
                    case "SO":
                        StrikeOutputLogicalId = map["SO"].AsUInt16();
                        break;
                    case "ST":
                        StrikeTime = map["ST"].AsUInt16();
                        break;
                    case "SHT":
                        ShuntTime = map["SHT"].AsUInt16();
                        break;
                    case "EBT":
                        EmbarrassmentTime = map["EBT"].AsUInt16();
                        break;
                    case "IR":
                        InReaderLogicalId = map["IR"].AsUInt16();
                        break;
                    case "OR":
                        OutReaderLogicalId = map["OR"].AsUInt16();
                        break;
                    case "ASI":
                        this.CardAndPinScheduleId = map["ASI"].AsUInt16();
                        break;
                    case "CPSI":
                        this.CardOrPinScheduleId = map["CPSI"].AsUInt16();
                        break;
                    case "LSI":
                        this.LockedScheduleId = map["LSI"].AsUInt16();
                        break;
                    case "USI":
                        this.UnlockedScheduleId = map["USI"].AsUInt16();
                        break;
                }
            }
        }

        /// <summary>
        /// To string with printouts
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Values are appended in a fixed order: identity first, then linked objects and
            // timings, then schedules.
            StringBuilder sb = new StringBuilder();

            sb.AddLogicalId("LogicalId", LogicalId);
            sb.AddDescription("Enabled", Enabled ? "Yes" : "No");
            // Flags appear as their numeric byte, not as flag names.
            sb.AddDescription("Flags", (byte)Flags.State);
            sb.AddDescription("Name", Name);

            sb.AddLogicalId("ContactLogicalId", DoorContactLogicalId);
            sb.AddLogicalId("EgressLogicalId", DoorEgressLogicalId);
            sb.AddLogicalId("StrikeLogicalId", StrikeOutputLogicalId);
            sb.AddDescription("StrikeTime", StrikeTime.ToString());
            sb.AddDescription("ShuntTime", ShuntTime.ToString());
            sb.AddDescription("EmbarrassmentTime", EmbarrassmentTime.ToString());
            sb.AddLogicalId("InReader", InReaderLogicalId);
            sb.AddLogicalId("OutReader", OutReaderLogicalId);
            sb.AddDescription("Lock", LockOperation.ToString());
            sb.AddLogicalId("CardAndPinSchedule", CardAndPinScheduleId);
            sb.AddLogicalId("CardOrPinSchedule", CardOrPinScheduleId);
            sb.AddLogicalId("LockedSchedule", LockedScheduleId);
            sb.AddLogicalId("UnlockedSchedule", UnlockedScheduleId);

            // The base text comes first, followed by a single space and then the door details.
            return string.Format("{0} {1}", base.ToString(), sb.ToString());
        }
        #endregion
    }
}
