/*
 * Holds the settings of one area and converts them to and from a MessagePack key map.
 * GetObjectData writes each setting under a short key, and the map constructor reads the same keys
 * back in any order. The three booleans "ARE", "AHPE" and "AAA" are stored as bits in Flags, and
 * the entry and exit timers travel as two-byte arrays.
 */
using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// Area configuration.
    /// </summary>
    public class AreaConfiguration : MessageDataConfigurationBase
    {
        /// <summary>
        /// Area unique id.
        /// </summary>
        public ushort LogicalId { get; set; }

        /// <summary>
        /// Area name.
        /// </summary>
        public String Name;

        /// <summary>
        /// Parent area id; 0 indicates whole site.
        /// </summary>
        public UInt16 ParentAreaId;

        /// <summary>
        /// Flags.
        /// </summary>
        public FlagsKeeper<AreaFlags> Flags;

        /// <summary>
        /// Default entry delay.
        /// </summary>
        public Byte[] EntryTimer = new Byte[] { 25 /* H12 */, 5 /* H14 */ };

        /// <summary>
        /// Default exit delay.
        /// </summary>
        public Byte[] ExitTimer = new Byte[] { 10 /* H12 */, 10 /* H14 */ };

        /// <summary>
        /// Indication that configuration is enabled.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// site UTC alarm schedule  - zero means disabled.
        /// </summary>
        public byte ScheduleId;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AreaConfiguration; } }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public AreaConfiguration()
        {
            // Defaults describe an unconfigured, disabled area named "Area" under the whole site
            // (parent 0) with no schedule. The timer arrays keep their field initializers.
            LogicalId = 0;
            Enabled = false;
            Name = "Area";
            ParentAreaId = 0;
            Flags = new FlagsKeeper<AreaFlags>();
            this.ScheduleId = 0;
        }

        /// <summary>
        /// Gets object data that is to be serialized
        /// </summary>
        /// <param name="data"></param>
        public override void GetObjectData(ref Dictionary<String, Object> data)
        {
            // Dictionary.Add throws on a key that is already present, so the caller must pass a
            // dictionary that does not yet hold any of these keys.
            data.Add("ID", LogicalId);                                                              //LogicalId
            data.Add("PA", ParentAreaId);                                                           //ParentAreaId
            data.Add("E", Enabled);                                                                 // Enabled, or unassigned (that means not configured)
            // Each flag is sent as its own boolean rather than as the whole flag set. The map
            // constructor rebuilds the bits from these same three keys.
            data.Add("ARE", Flags.IsSet(AreaFlags.ReportEvents));                                   //ReportEvents
            data.Add("AHPE", Flags.IsSet(AreaFlags.HighLowEventPriority));                          //IsHighPriorityEvent
            data.Add("AAA", Flags.IsSet(AreaFlags.AutoArm));                                        //AutoArm
            // Sends at most the first 20 characters: a 25-character name is cut to 20, and shorter
            // names pass unchanged. Name must not be null here.
            data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));                           //Name            
            data.Add("AS", this.ScheduleId);                                                        //ScheduleId
            // Only the first two bytes are copied into a new array, so the map never shares the
            // timer field. Each timer array must hold at least two bytes.
            data.Add("ET", new Byte[] { EntryTimer[0], EntryTimer[1] });                            //Entry Timer
            data.Add("XT", new Byte[] { ExitTimer[0], ExitTimer[1] });                              //Exit Timer
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public AreaConfiguration(MessagePackObjectDictionary map)
        : base(map)
        {
            // Flags must exist before the loop because the flag cases call Set and Clear on it. A
            // field whose key is absent keeps its type default, so Name stays null, while the
            // timers keep their initializer values.
            Flags = new FlagsKeeper<AreaFlags>();
            // Keys are handled in whatever order the map yields them. Keys not listed in the
            // switch are skipped without error.
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID":
                        {
                            LogicalId = map["ID"].AsUInt16();
                            break;
                        }
                    case "PA":
                        ParentAreaId = map["PA"].AsUInt16();
                        break;
                    case "NM":
                        Name = map["NM"].AsString();
                        break;
                    case "ARE":
                        // A false value clears the bit explicitly rather than relying on the fresh
                        // keeper.
                        if (map["ARE"].AsBoolean())
                            Flags.Set(AreaFlags.ReportEvents);
                        else
                            Flags.Clear(AreaFlags.ReportEvents);
                        break;
                    case "AHPE":
                        if (map["AHPE"].AsBoolean())
                            Flags.Set(AreaFlags.HighLowEventPriority);
                        else
                            Flags.Clear(AreaFlags.HighLowEventPriority);
                        break;
                    case "AAA":
                        if (map["AAA"].AsBoolean())
                            Flags.Set(AreaFlags.AutoArm);
                        else
                            Flags.Clear(AreaFlags.AutoArm);
                        break;
                    case "AS":
                        ScheduleId = map["AS"].AsByte();
                        break;
                    case "ET":
                        // A value that is not an array is ignored, and the defaults remain.
                        if (map["ET"].IsArray)
                        {
                            Int32 k = 0;
                            foreach (MessagePackObject n in map["ET"].AsList())
                            {
                                // Copies no more elements than the array holds and drops the rest.
                                // A shorter list overwrites only the leading bytes, so [30] yields
                                // {30, 5}.
                                if (k >= EntryTimer.Length)
                                    break;
                                EntryTimer[k++] = n.AsByte();
                            }
                        }
                        break;
                    case "XT":
                        // Applies the same rules as "ET": a non-array value is ignored, and extra
                        // elements are dropped.
                        if (map["XT"].IsArray)
                        {
                            Int32 k = 0;
                            foreach (MessagePackObject n in map["XT"].AsList())
                            {
                                if (k >= ExitTimer.Length)
                                    break;
                                ExitTimer[k++] = n.AsByte();
                            }
                        }
                        break;
                    case "E":
                        Enabled = map["E"].AsBoolean();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns string that represents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            // Shows only the id, Enabled as Yes or No, and the name. Flags, timers, parent and
            // schedule are left out.
            return String.Format("{0} LogicalId={1} Enabled={2} Name={3}", base.ToString(), LogicalId, Enabled ? "Yes" : "No", Name);
        }
    }
}
