/*
 * Holds the configuration of one output point: its id, its parent device and slot, the enabled
 * state, the name, and two event flags. The object converts to and from the short-keyed
 * MessagePack dictionary. GetObjectData writes each field under a fixed key, with the flags sent
 * as separate booleans. The map constructor reads back the keys that are present and sets or
 * clears each flag. ToString prints the identity, the parent and the enabled state.
 */
using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    //---------------------------------------------------------------------------
    public class OutputConfiguration : MessageDataConfigurationBase
    {
        #region Fields
        /// <summary>
        /// Logica, id of Output
        /// </summary>
        private UInt16 logicalId;
        /// <summary>
        /// Plain pass-through to logicalId; packed under "ID".
        /// </summary>
        public UInt16 LogicalId 
        { 
            get{ return logicalId; } 
            set{ logicalId = value; }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Logical id of parent device (S1000(controller), I/O - Extender)
        /// </summary>
        public UInt16 ParentDeviceId;

        //---------------------------------------------------------------------------
        /// <summary>
        /// On parent variable Id
        /// </summary>
        public byte OnParentId;

        /// <summary>
        /// Device enabled
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Name of Device
        /// </summary>
        public string Name = "Output";

        /// <summary>
        /// Only two bits of this set are packed, as "ORE" and "OHPE".
        /// </summary>
        public FlagsKeeper<OutputFlags> Flags = new FlagsKeeper<OutputFlags>();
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
                // Constant tag that marks this payload as output configuration.
                return SerializedDataType.OutputConfiguration;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------------
        public OutputConfiguration() : base()
        {
            // Sets the same value the field already defaults to.
            LogicalId = 0;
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
            // Each key may appear only once, because Dictionary.Add throws on a duplicate.
            data.Add("ID", LogicalId);
            data.Add("PID", ParentDeviceId);
            data.Add("OID", OnParentId);
            // Sends at most 20 characters of the name; a null Name throws here.
            data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));
            data.Add("E", Enabled);
            data.Add("ORE", Flags.IsSet(OutputFlags.ReportEvents));
            data.Add("OHPE", Flags.IsSet(OutputFlags.HighLowEventPriority));
        }

        /// <summary>
        /// Deserialize outputconfiguration
        /// </summary>
        /// <param name="map"></param>
        //---------------------------------------------------------------------------
        public OutputConfiguration(MessagePackObjectDictionary map)
            : base(map)
        {
            // Runs after base(map). Unknown keys are ignored, and any missing key leaves the field
            // at its initializer value, for example Name stays "Output".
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
                    case "NM":
                        Name = map["NM"].AsString();
                        break;
                    case "E":
                        Enabled = map["E"].AsBoolean();
                        break;
                    case "ORE":
                        // true sets the bit and false clears it, so each key fully decides its own
                        // bit.
                        if (map["ORE"].AsBoolean())
                        {
                            Flags.Set(OutputFlags.ReportEvents);
                        }
                        else
                        {
                            Flags.Clear(OutputFlags.ReportEvents);
                        }
                        break;
                    case "OHPE":
                        if (map["OHPE"].AsBoolean())
                        {
                            Flags.Set(OutputFlags.HighLowEventPriority);
                        }
                        else
                        {
                            Flags.Clear(OutputFlags.HighLowEventPriority);
                        }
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
            // The parent is printed as "S1000" when it equals CommonConsts.ControllerLogicalId,
            // and as its number otherwise.
            return string.Format("{0} LogicalId={1} ParentDevice={2} Enabled={3}",
                base.ToString(),
                LogicalId,
                (ParentDeviceId == CommonConsts.ControllerLogicalId) ? "S1000" : ParentDeviceId.ToString(),
                Enabled ? "Yes" : "No"
                );
        }
        #endregion
    }
}
