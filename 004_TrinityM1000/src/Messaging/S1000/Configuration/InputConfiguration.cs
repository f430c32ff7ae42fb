/*
 * Holds the configuration of one input point and converts it to and from the short-keyed
 * MessagePack dictionary. The input's identity and placement (parent device, slot on the parent,
 * area) sit next to the resistance values, tolerance and hit count, category, type, and three flag
 * sets. GetObjectData sends the resistances scaled down by ResistanceMultiplayer, and every flag
 * bit goes as its own boolean key, with no packed flag byte. The map constructor reverses the
 * scaling and sets or clears each bit from those keys. ToString prints only identity, the
 * resistances with their NO/NC state, tolerance and hit count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    //---------------------------------------------------------------------------
    public class InputConfiguration : MessageDataConfigurationBase
    {
        #region Constants
        /// <summary>
        /// Scale step for all six resistance values. They are divided by 200 before sending and
        /// multiplied by 200 after receiving, so only multiples of 200 survive a round trip: 5000
        /// goes as 25 and returns as 5000, while 10150 goes as 50 and returns as 10000.
        /// </summary>
        public const int ResistanceMultiplayer = 200;
        #endregion

        #region Fields
        /// <summary>
        /// Logical id of inut
        /// </summary>
        private UInt16 logicalId;
        /// <summary>
        /// Plain pass-through to logicalId with no checks; packed under "ID".
        /// </summary>
        public UInt16 LogicalId 
        { 
            get{ return logicalId; } 
            set{ logicalId = value; }
        }

        /// <summary>
        /// Packed under "PID". ToString prints "Controller" instead of the number when this equals
        /// CommonConsts.ControllerLogicalId.
        /// </summary>
        public UInt16 ParentDeviceId;

        /// <summary>
        /// Single-byte position on the parent device, packed under "OID".
        /// </summary>
        public byte OnParentId;

        /// <summary>
        /// Device enabled
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Logical id of area to what belong input
        /// </summary>
        // Default Area LID = 1
        public UInt16 AreaLogicalId = 1;
        
        /// <summary>
        /// Name of device
        /// </summary>
        public string Name = "General Input";
        
        /// <summary>
        /// Bias resistance
        /// </summary>
        public UInt32 BiasResistance = 5000;
        
        /// <summary>
        /// Resistance 1
        /// </summary>
        public UInt32 Resistance1 = 10000;

        /// <summary>
        /// Resistance 2
        /// </summary>
        public UInt32 Resistance2;
        
        /// <summary>
        /// Resistance 3
        /// </summary>
        public UInt32 Resistance3;
        
        /// <summary>
        /// Resistance 4
        /// </summary>
        public UInt32 Resistance4; 
        
        /// <summary>
        /// Resistance 5
        /// </summary>
        public UInt32 Resistance5; 
        
        /// <summary>
        /// Resistance tolerance (%)
        /// </summary>
        public UInt32 Tolerance = 2;
        
        /// <summary>
        /// Hit count
        /// </summary>
        public UInt32 HitCount = 5;
        
        /// <summary>
        /// What category of input
        /// </summary>
        public InputCategoryType InputCategory;
        
        /// <summary>
        /// Only five bits of this set are packed, each as its own key: AA, AD, AP, AC1 and AC2.
        /// </summary>
        public FlagsKeeper<InputAreaMaskFlags> InputAreaMask = new FlagsKeeper<InputAreaMaskFlags>();
        
        /// <summary>
        /// Each bit packed here has its own boolean key; there is no combined byte for this set.
        /// </summary>
        public FlagsKeeper<InputFlags> Flags = new FlagsKeeper<InputFlags>();

        /// <summary>
        /// One normally-open bit for each of Resistance1 to Resistance5, packed as NO1 to NO5.
        /// ToString shows a set bit as "NO" and a clear one as "NC".
        /// </summary>
        public FlagsKeeper<InputSwitchFlags> SwitchFlags = new FlagsKeeper<InputSwitchFlags>();

        /// <summary>
        /// Supervision Resistance
        /// </summary>
        public InputType InputType;	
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
                // Constant tag that marks this payload as input configuration.
                return SerializedDataType.InputConfiguration;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------------
        public InputConfiguration() : base()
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
            // Every Add throws if its key is already in the dictionary, so the caller must pass a
            // dictionary that holds none of these keys.
            data.Add("ID", LogicalId);
            data.Add("PID", ParentDeviceId);
            data.Add("OID", OnParentId);
            data.Add("A", AreaLogicalId);
            // Sends at most 20 characters of the name; a null Name throws here.
            data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));
            // Integer division drops the remainder. The default bias of 5000 is sent as 25, and
            // the default Resistance1 of 10000 is sent as 50.
            data.Add("RB", BiasResistance / ResistanceMultiplayer);
            data.Add("R1", Resistance1 / ResistanceMultiplayer);
            data.Add("R2", Resistance2 / ResistanceMultiplayer);
            data.Add("R3", Resistance3 / ResistanceMultiplayer);
            data.Add("R4", Resistance4 / ResistanceMultiplayer);
            data.Add("R5", Resistance5 / ResistanceMultiplayer);
            // Tolerance and hit count are sent as stored, with no scaling.
            data.Add("TL", Tolerance);
            data.Add("HC", HitCount);
            // The category travels as a byte here but is read back through AsInt16 in the map
            // constructor.
            data.Add("CT", (byte)InputCategory);
            // The normally-open state of each resistance is sent as a separate boolean.
            data.Add("NO1", SwitchFlags.IsSet(InputSwitchFlags.Resistance1NormallyOpen));
            data.Add("NO2", SwitchFlags.IsSet(InputSwitchFlags.Resistance2NormallyOpen));
            data.Add("NO3", SwitchFlags.IsSet(InputSwitchFlags.Resistance3NormallyOpen));
            data.Add("NO4", SwitchFlags.IsSet(InputSwitchFlags.Resistance4NormallyOpen));
            data.Add("NO5", SwitchFlags.IsSet(InputSwitchFlags.Resistance5NormallyOpen));
            // Each InputFlags bit listed here becomes its own boolean key, and the map constructor
            // sets or clears the matching bit for each key it finds.
            data.Add("MWI", Flags.IsSet(InputFlags.MonitorWhileInactive));
            data.Add("LON", Flags.IsSet(InputFlags.LatchAlarm));
            data.Add("LTA", Flags.IsSet(InputFlags.LatchTamper));
            data.Add("LFA", Flags.IsSet(InputFlags.LatchFault));
            data.Add("PE", Flags.IsSet(InputFlags.PrimaryEntry));
            data.Add("SE", Flags.IsSet(InputFlags.SecondaryEntry));
            data.Add("OEP", Flags.IsSet(InputFlags.OnExitPath));
            data.Add("RTAN", Flags.IsSet(InputFlags.ReportTroubleAsNormalAlarm));
            data.Add("HPE", Flags.IsSet(InputFlags.HighPriority));
            data.Add("DNR1", Flags.IsSet(InputFlags.ARC1NoReport));
            data.Add("DNR2", Flags.IsSet(InputFlags.ARC2NoReport));
            data.Add("DNR3", Flags.IsSet(InputFlags.ARC3NoReport));
            data.Add("EE", Flags.IsSet(InputFlags.EgressEnabled));
            // The input type travels as its numeric byte value.
            data.Add("IT", (byte)this.InputType);
            // Area-mask bits, each as its own boolean.
            data.Add("AA", InputAreaMask.IsSet(InputAreaMaskFlags.Armed));
            data.Add("AD", InputAreaMask.IsSet(InputAreaMaskFlags.Disarmed));
            data.Add("AP", InputAreaMask.IsSet(InputAreaMaskFlags.Partial));
            data.Add("AC1", InputAreaMask.IsSet(InputAreaMaskFlags.Custom1));
            data.Add("AC2", InputAreaMask.IsSet(InputAreaMaskFlags.Custom2));
            data.Add("E", Enabled);
        }

        /// <summary>
        /// Constructor unpack modifying
        /// </summary>
        /// <param name="map"></param>
        //---------------------------------------------------------------------------
        public InputConfiguration(MessagePackObjectDictionary map)
            : base(map)
        {
            // Runs after base(map). Keys are handled in whatever order the map yields them, not in
            // the order of the cases, and unknown keys are ignored. Any missing key leaves its
            // initializer value, for example AreaLogicalId 1, Tolerance 2 or HitCount 5.
            foreach( MessagePackObject key in map.Keys )
            {
                switch (key.ToString())
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "PID":
                        ParentDeviceId = map["PID"].AsUInt16();
                        break;
                    case "OID":
                        OnParentId = map["OID"].AsByte();
                        break;
                    case "A":
                        AreaLogicalId = map["A"].AsUInt16();
                        break;
                    case "NM":
                        Name = map["NM"].AsString();
                        break;
                    case "RB":
                        // Reads the scaled value as Int16 and multiplies by 200, so 25 becomes
                        // 5000. The largest readable value, 32767, gives 6,553,400.
                        BiasResistance = (UInt32)(map["RB"].AsInt16() * ResistanceMultiplayer);
                        break;
                    case "R1":
                        Resistance1 = (UInt32)(map["R1"].AsInt16() * ResistanceMultiplayer);
                        break;
                    // Bits are cleared as well as set, so each NO key fully decides its own bit.
                    case "NO1":
                        if (map["NO1"].AsBoolean())
                        {
                            SwitchFlags.Set(InputSwitchFlags.Resistance1NormallyOpen);
                        }
                        else
                        {
                            SwitchFlags.Clear(InputSwitchFlags.Resistance1NormallyOpen);
                        }
                        break;
                    case "R2":
                        Resistance2 = (UInt32)(map["R2"].AsInt16() * ResistanceMultiplayer);
                        break;
                    case "NO2":
                        if (map["NO2"].AsBoolean())
                        {
                            SwitchFlags.Set(InputSwitchFlags.Resistance2NormallyOpen);
                        }
                        else
                        {
                            SwitchFlags.Clear(InputSwitchFlags.Resistance2NormallyOpen);
                        }
                        break;
                    case "R3":
                        Resistance3 = (UInt32)(map["R3"].AsInt16() * ResistanceMultiplayer);
                        break;
                    case "NO3":
                        if (map["NO3"].AsBoolean())
                        {
                            SwitchFlags.Set(InputSwitchFlags.Resistance3NormallyOpen);
                        }
                        else
                        {
                            SwitchFlags.Clear(InputSwitchFlags.Resistance3NormallyOpen);
                        }
                        break;
                    case "R4":
                        Resistance4 = (UInt32)(map["R4"].AsInt16() * ResistanceMultiplayer);
                        break;
                    case "NO4":
                        if (map["NO4"].AsBoolean())
                        {
                            SwitchFlags.Set(InputSwitchFlags.Resistance4NormallyOpen);
                        }
                        else
                        {
                            SwitchFlags.Clear(InputSwitchFlags.Resistance4NormallyOpen);
                        }
                        break;
                    case "R5":
                        Resistance5 = (UInt32)(map["R5"].AsInt16() * ResistanceMultiplayer);
                        break;
                    case "NO5":
                        if (map["NO5"].AsBoolean())
                        {
                            SwitchFlags.Set(InputSwitchFlags.Resistance5NormallyOpen);
                        }
                        else
                        {
                            SwitchFlags.Clear(InputSwitchFlags.Resistance5NormallyOpen);
                        }
                        break;
                    case "TL":
                        // Tolerance and hit count are read as Int16 and then widened, mirroring
                        // the unscaled send.
                        Tolerance = (UInt32)map["TL"].AsInt16();
                        break;
                    case "HC":
                        HitCount = (UInt32)map["HC"].AsInt16();
                        break;
                    case "CT":
                        // Cast with no check, so an unknown number is kept as an unnamed enum
                        // value.
                        InputCategory = (InputCategoryType)map["CT"].AsInt16();
                        break;
                    case "MWI":
                        if (map["MWI"].AsBoolean())
                        {
                            Flags.Set(InputFlags.MonitorWhileInactive);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.MonitorWhileInactive);
                        }
                        break;
                    case "LON":
                        if (map["LON"].AsBoolean())
                        {
                            Flags.Set(InputFlags.LatchAlarm);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.LatchAlarm);
                        }
                        break;
                    case "LTA":
                        if (map["LTA"].AsBoolean())
                        {
                            Flags.Set(InputFlags.LatchTamper);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.LatchTamper);
                        }
                        break;
                    case "LFA":
                        if (map["LFA"].AsBoolean())
                        {
                            Flags.Set(InputFlags.LatchFault);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.LatchFault);
                        }
                        break;
                    case "PE":
                        if (map["PE"].AsBoolean())
                        {
                            Flags.Set(InputFlags.PrimaryEntry);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.PrimaryEntry);
                        }
                        break;
                    case "SE":
                        if (map["SE"].AsBoolean())
                        {
                            Flags.Set(InputFlags.SecondaryEntry);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.SecondaryEntry);
                        }
                        break;
                    case "OEP":
                        if (map["OEP"].AsBoolean())
                        {
                            Flags.Set(InputFlags.OnExitPath);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.OnExitPath);
                        }
                        break;
                    case "RTAN":
                        if (map["RTAN"].AsBoolean())
                        {
                            Flags.Set(InputFlags.ReportTroubleAsNormalAlarm);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.ReportTroubleAsNormalAlarm);
                        }
                        break;
                    case "HPE":
                        if (map["HPE"].AsBoolean())
                        {
                            Flags.Set(InputFlags.HighPriority);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.HighPriority);
                        }
                        break;
                    case "DNR1":
                        if (map["DNR1"].AsBoolean())
                        {
                            Flags.Set(InputFlags.ARC1NoReport);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.ARC1NoReport);
                        }
                        break;
                    case "DNR2":
                        if (map["DNR2"].AsBoolean())
                        {
                            Flags.Set(InputFlags.ARC2NoReport);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.ARC2NoReport);
                        }
                        break;
                    case "DNR3":
                        if (map["DNR3"].AsBoolean())
                        {
                            Flags.Set(InputFlags.ARC3NoReport);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.ARC3NoReport);
                        }
                        break;
                    case "EE":
                        if (map["EE"].AsBoolean())
                        {
                            Flags.Set(InputFlags.EgressEnabled);
                        }
                        else
                        {
                            Flags.Clear(InputFlags.EgressEnabled);
                        }
                        break;
                    case "IT":
                        // Read as a byte, matching how it is written.
                        InputType = (InputType)map["IT"].AsByte();
                        break;
                    // Area-mask keys set or clear their bit in InputAreaMask the same way the flag
                    // keys do.
                    case "AA":
                        if (map["AA"].AsBoolean())
                        {
                            InputAreaMask.Set(InputAreaMaskFlags.Armed);
                        }
                        else
                        {
                            InputAreaMask.Clear(InputAreaMaskFlags.Armed);
                        }
                        break;
                    case "AD":
                        if (map["AD"].AsBoolean())
                        {
                            InputAreaMask.Set(InputAreaMaskFlags.Disarmed);
                        }
                        else
                        {
                            InputAreaMask.Clear(InputAreaMaskFlags.Disarmed);
                        }
                        break;
                    case "AP":
                        if (map["AP"].AsBoolean())
                        {
                            InputAreaMask.Set(InputAreaMaskFlags.Partial);
                        }
                        else
                        {
                            InputAreaMask.Clear(InputAreaMaskFlags.Partial);
                        }
                        break;
                    case "AC1":
                        if (map["AC1"].AsBoolean())
                        {
                            InputAreaMask.Set(InputAreaMaskFlags.Custom1);
                        }
                        else
                        {
                            InputAreaMask.Clear(InputAreaMaskFlags.Custom1);
                        }
                        break;
                    case "AC2":
                        if (map["AC2"].AsBoolean())
                        {
                            InputAreaMask.Set(InputAreaMaskFlags.Custom2);
                        }
                        else
                        {
                            InputAreaMask.Clear(InputAreaMaskFlags.Custom2);
                        }
                        break;
                    case "E":
                        // Enabled is written last by GetObjectData, but that has no effect on
                        // reading, because every key is handled independently.
                        Enabled = map["E"].AsBoolean();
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
            // Values are appended through the StringBuilder helpers, in a fixed order.
            StringBuilder sb = new StringBuilder();

            sb.AddDescription("LogicalId", LogicalId.ToString());
            sb.AddDescription("ParentDevice", (ParentDeviceId == CommonConsts.ControllerLogicalId) ? "Controller" : ParentDeviceId.ToString());
            sb.AddDescription("Enabled", Enabled ? "Yes" : "No");
            sb.AddDescription("Name", Name);
            // Resistances are printed at full scale, which after a round trip means the
            // multiplied-back value.
            sb.AddDescription("Bias", BiasResistance.ToString());
            // Each resistance is shown with its switch state, for example "10000 (NC)" when the
            // NO1 bit is clear.
            sb.AddDescription("R1", string.Format("{0} ({1})", Resistance1.ToString(), SwitchFlags.IsSet(InputSwitchFlags.Resistance1NormallyOpen) ? "NO" : "NC"));
            sb.AddDescription("R2", string.Format("{0} ({1})", Resistance2.ToString(), SwitchFlags.IsSet(InputSwitchFlags.Resistance2NormallyOpen) ? "NO" : "NC"));
            sb.AddDescription("R3", string.Format("{0} ({1})", Resistance3.ToString(), SwitchFlags.IsSet(InputSwitchFlags.Resistance3NormallyOpen) ? "NO" : "NC"));
            sb.AddDescription("R4", string.Format("{0} ({1})", Resistance4.ToString(), SwitchFlags.IsSet(InputSwitchFlags.Resistance4NormallyOpen) ? "NO" : "NC"));
            sb.AddDescription("R5", string.Format("{0} ({1})", Resistance5.ToString(), SwitchFlags.IsSet(InputSwitchFlags.Resistance5NormallyOpen) ? "NO" : "NC"));
            sb.AddDescription("Tolerance", Tolerance.ToString());
            sb.AddDescription("HitCount", HitCount.ToString());

            // The base text comes first, followed by a space and then the input details.
            return string.Format("{0} {1}", base.ToString(), sb.ToString());
        }
        #endregion
    }
}
