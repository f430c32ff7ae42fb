/*
 * Defines the list-valued parts of controller statuses (temperatures, power supply readings,
 * expansion slots and ARC connections), each as a small pair class plus a List subclass that packs
 * itself as a MessagePack array of string-keyed maps and rebuilds itself from one. Every
 * Deserialize clears the list and walks the maps yielded by the shared Maps helper, filling one
 * new pair per map. Every Serialize writes an array header with the count and then one map per
 * item, using the same keys that Deserialize reads.
 */
namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    #region Using Directives

    using global::MsgPack;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion Using Directives

    /// <summary>
    /// The lists of pairs that the controller statuses carry (temperatures, power supply readings, expansion cards, ARC connections).
    /// </summary>
    public class StatusPairLists
    {
        /// <summary>
        /// Private, so the class only acts as a container for the nested types and the Maps helper
        /// and cannot be instantiated.
        /// </summary>
        private StatusPairLists() { }

        /// <summary>
        /// One temperature reading: where it was taken, its value and whether it is flagged as
        /// failed.
        /// </summary>
        public class TemperaturePair
        {
            public TemperatureLocationType Location;
            public int TemperatureValue;
            public bool TemperatureFailed;

            public override string ToString()
            {
                // With TemperatureValue 25 and TemperatureFailed true this gives the location name
                // followed by "=25 Failed"; when the reading has not failed, the suffix is empty.
                return string.Format("{0}={1}{2}", Location, TemperatureValue, TemperatureFailed ? " Failed" : "");
            }
        }

        public class TemperatureList : List<TemperaturePair>, IComplexSerializer
        {
            public void Deserialize(MessagePackObject messagePack)
            {
                // Clearing first makes repeated calls replace the contents instead of appending to
                // them.
                this.Clear();
                foreach (var map in Maps(messagePack))
                {
                    // A map missing some keys still yields a pair, with those members left at
                    // their defaults; unknown keys are skipped.
                    var pair = new TemperaturePair();
                    foreach (MessagePackObject key in map.Keys)
                    {
                        switch ((String)key)
                        {
                            case "TYP": pair.Location = (TemperatureLocationType)map["TYP"].AsByte(); break;
                            case "STT": pair.TemperatureValue = map["STT"].AsInt32(); break;
                            case "STF": pair.TemperatureFailed = map["STF"].AsBoolean(); break;
                        }
                    }
                    this.Add(pair);
                }
            }

            public void Serialize(Packer packer)
            {
                // The header count must equal the number of items written below, or a reader will
                // misalign; an empty list packs as an empty array.
                packer.PackArrayHeader(this.Count);
                foreach (var t in this)
                {
                    // The map header states three entries, matching the three key/value pairs that
                    // follow, so adding a member means changing this count too.
                    packer.PackMapHeader(3);
                    packer.PackString("TYP");
                    // Enums are cast to Byte so they go out as integers that the matching AsByte
                    // read accepts.
                    packer.Pack((Byte)t.Location);
                    packer.PackString("STT");
                    packer.Pack<object>(t.TemperatureValue);
                    packer.PackString("STF");
                    packer.Pack<object>(t.TemperatureFailed);
                }
            }

            public override string ToString()
            {
                // Items are joined with single spaces, and an empty list gives an empty string.
                return string.Join(" ", this.Select(t => t.ToString()));
            }
        }

        public class PowerSupplyReadingPair
        {
            public PowerSupplyReadingType ReadingType;
            public int Value;

            public override string ToString()
            {
                return string.Format("{0}={1}", ReadingType, Value);
            }
        }

        public class PowerSupplyReadingList : List<PowerSupplyReadingPair>, IComplexSerializer
        {
            public void Deserialize(MessagePackObject messagePack)
            {
                this.Clear();
                foreach (var map in Maps(messagePack))
                {
                    var pair = new PowerSupplyReadingPair();
                    foreach (MessagePackObject key in map.Keys)
                    {
                        switch ((String)key)
                        {
                            case "TYP": pair.ReadingType = (PowerSupplyReadingType)map["TYP"].AsByte(); break;
                            case "PRV": pair.Value = map["PRV"].AsInt32(); break;
                        }
                    }
                    this.Add(pair);
                }
            }

            public void Serialize(Packer packer)
            {
                packer.PackArrayHeader(this.Count);
                foreach (var p in this)
                {
                    // Two entries per map, matching the "TYP" and "PRV" pairs written next.
                    packer.PackMapHeader(2);
                    packer.PackString("TYP");
                    packer.Pack((Byte)p.ReadingType);
                    packer.PackString("PRV");
                    packer.Pack<object>(p.Value);
                }
            }

            public override string ToString()
            {
                return string.Join(" ", this.Select(p => p.ToString()));
            }
        }

        public class ExpansionPair
        {
            public byte SlotNumber;
            public ExpansionType Type;

            public override string ToString()
            {
                // Slot 3 holding some type prints as "Slot3=" followed by the type name.
                return string.Format("Slot{0}={1}", SlotNumber, Type);
            }
        }

        public class ExpansionList : List<ExpansionPair>, IComplexSerializer
        {
            public void Deserialize(MessagePackObject messagePack)
            {
                this.Clear();
                foreach (var map in Maps(messagePack))
                {
                    var pair = new ExpansionPair();
                    foreach (MessagePackObject key in map.Keys)
                    {
                        switch ((String)key)
                        {
                            case "SNO": pair.SlotNumber = map["SNO"].AsByte(); break;
                            case "EYP": pair.Type = (ExpansionType)map["EYP"].AsByte(); break;
                        }
                    }
                    this.Add(pair);
                }
            }

            public void Serialize(Packer packer)
            {
                packer.PackArrayHeader(this.Count);
                foreach (var e in this)
                {
                    packer.PackMapHeader(2);
                    packer.PackString("SNO");
                    // SlotNumber is already a byte, so it is packed as is and read back with
                    // AsByte.
                    packer.Pack(e.SlotNumber);
                    packer.PackString("EYP");
                    packer.Pack((Byte)e.Type);
                }
            }

            public override string ToString()
            {
                return string.Join(" ", this.Select(e => e.ToString()));
            }
        }

        public class ArcConnectionPair
        {
            public byte Location;
            public bool Online;
            public AlarmLatchStatus LatchStatus;
            public bool ConnectedOnPrimary;
            public bool ConfiguredToConnectToBRIRELIA;

            public override string ToString()
            {
                return string.Format("Location={0} Online={1} Latch={2} Primary={3} Configured={4}",
                                     Location, Online, LatchStatus, ConnectedOnPrimary, ConfiguredToConnectToBRIRELIA);
            }
        }

        public class ArcConnectionList : List<ArcConnectionPair>, IComplexSerializer
        {
            public void Deserialize(MessagePackObject messagePack)
            {
                this.Clear();
                foreach (var map in Maps(messagePack))
                {
                    var pair = new ArcConnectionPair();
                    foreach (MessagePackObject key in map.Keys)
                    {
                        switch ((String)key)
                        {
                            // The location travels under the key "ID", not under a location-named
                            // key.
                            case "ID": pair.Location = map["ID"].AsByte(); break;
                            case "STC": pair.Online = map["STC"].AsBoolean(); break;
                            case "LTH": pair.LatchStatus = (AlarmLatchStatus)map["LTH"].AsByte(); break;
                            case "APP": pair.ConnectedOnPrimary = map["APP"].AsBoolean(); break;
                            case "ACFG": pair.ConfiguredToConnectToBRIRELIA = map["ACFG"].AsBoolean(); break;
                        }
                    }
                    this.Add(pair);
                }
            }

            public void Serialize(Packer packer)
            {
                packer.PackArrayHeader(this.Count);
                foreach (var a in this)
                {
                    // Five entries per map, one for each member of ArcConnectionPair; the count
                    // must track the pairs written below.
                    packer.PackMapHeader(5);
                    packer.PackString("ID");
                    packer.Pack(a.Location);
                    packer.PackString("STC");
                    packer.Pack<object>(a.Online);
                    packer.PackString("LTH");
                    packer.Pack((Byte)a.LatchStatus);
                    packer.PackString("APP");
                    packer.Pack<object>(a.ConnectedOnPrimary);
                    packer.PackString("ACFG");
                    packer.Pack<object>(a.ConfiguredToConnectToBRIRELIA);
                }
            }

            public override string ToString()
            {
                // Each connection is wrapped in square brackets because its own text contains
                // spaces, which keeps the entries apart when they are joined.
                return string.Join(" ", this.Select(a => "[" + a.ToString() + "]"));
            }
        }

        /// <summary>
        /// Shared by all four Deserialize methods, it turns a packed array into the maps it holds.
        /// </summary>
        private static IEnumerable<MessagePackObjectDictionary> Maps(MessagePackObject messagePack)
        {
            // Anything that is not an array, such as nil, yields no maps, so Deserialize leaves
            // the list empty rather than throwing.
            if (!messagePack.IsArray)
                return Enumerable.Empty<MessagePackObjectDictionary>();

            // Non-map elements are skipped silently, so a mixed array yields only its maps; the
            // sequence is lazy and is evaluated as Deserialize iterates it.
            return messagePack.AsEnumerable().Where(item => item.IsMap).Select(item => item.AsDictionary());
        }
    }
}
