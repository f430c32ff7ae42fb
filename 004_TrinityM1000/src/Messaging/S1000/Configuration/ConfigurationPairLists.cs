/*
 * Converts controller configuration lists between in-memory objects and MessagePack: serial port
 * settings, custom keys, user roles, weekly time schedules, raw download blocks and bulk download
 * type info. Each list class implements IComplexSerializer. Deserialize first empties the object
 * and then rebuilds it from the packed value, and Serialize writes the same shape back, so the key
 * strings, item counts and item order in each pair must stay in step. A failed IsArray, IsMap or
 * count check never throws: it either skips an element or stops the read, keeping whatever was
 * read before it. The outer class only groups these nested types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    public class ConfigurationPairLists
    {
        /// <summary>
        /// The private constructor stops the outer class from being created, so it serves only as a
        /// naming scope for the nested types.
        /// </summary>
        private ConfigurationPairLists() { }

        /// <summary>
        /// Serial port settings, packed as an array with one five-entry map per port; at most one
        /// entry per UART is kept.
        /// </summary>
        public class SerialConfigurationList : List<SerialPortPair>, IComplexSerializer
        {
            #region IComplexSerializer methods
            /// <summary>
            /// A non-array value leaves the list empty, non-map elements are skipped and unknown
            /// keys are ignored. A missing key leaves that field at its default, zero for the
            /// numeric and enum fields.
            /// </summary>
            public void Deserialize(MessagePackObject messagePack)
            {
                this.Clear();

                if (!messagePack.IsArray)
                    return;

                foreach (var messagePackObj in messagePack.AsEnumerable())
                {
                    var pair = new ConfigurationPairLists.SerialPortPair();

                    if (messagePackObj.IsMap)
                    {
                        MessagePackObjectDictionary map = messagePackObj.AsDictionary();

                        foreach (MessagePackObject key in map.Keys)
                        {
                            switch ((String)key)
                            {
                                case "UT":
                                    pair.Uart = (UartNameType)map["UT"].AsByte();
                                    break;
                                case "PT":
                                    pair.ProtocolType = (SerialProtocolType)map["PT"].AsByte();
                                    break;
                                case "BR":
                                    pair.BaudRate = map["BR"].AsUInt32();
                                    break;
                                case "PR":
                                    pair.Parity = (SerialParityType)map["PR"].AsByte();
                                    break;
                                case "SB":
                                    pair.StopBits = (SerialStopBitsType)map["SB"].AsByte();
                                    break;
                            }
                        }

                        // Only the first map for a given UT value is kept, so a second map for the
                        // same UART is dropped even if its other settings differ.
                        if (this.Count(s => s.Uart == pair.Uart) == 0)
                            this.Add(pair);
                    }
                }
            }

            /// <summary>
            /// Enums go out as single bytes and the baud rate as a 32-bit unsigned value, which are
            /// the types Deserialize reads back.
            /// </summary>
            public void Serialize(MsgPack.Packer packer)
            {
                packer.PackArrayHeader(this.Count);

                foreach (var s in this)
                {
                    // The header count must equal the number of key/value pairs written below, so
                    // adding a field means changing this 5 and the switch in Deserialize together.
                    packer.PackMapHeader(5);
                    packer.PackString("UT");
                    packer.Pack((Byte)s.Uart);
                    packer.PackString("PT");
                    packer.Pack((Byte)s.ProtocolType);
                    packer.PackString("BR");
                    packer.Pack(s.BaudRate);
                    packer.PackString("PR");
                    packer.Pack((Byte)s.Parity);
                    packer.PackString("SB");
                    packer.Pack((Byte)s.StopBits);
                }
            }
            #endregion
        }

        /// <summary>
        /// Settings for one UART; there is no range check, so any byte read from the wire is cast
        /// into the enums as it is.
        /// </summary>
        public class SerialPortPair
        {
            public UartNameType Uart;
            public SerialProtocolType ProtocolType;
            public SerialParityType Parity;
            public SerialStopBitsType StopBits;
            public UInt32 BaudRate;
        }

        /// <summary>
        /// Custom key list, packed as an array of two-entry maps; unlike the serial list, entries
        /// with the same key are all kept.
        /// </summary>
        public class CustomKeyList : List<CustomKeyPair>, IComplexSerializer
        {
            #region IComplexSerializer methods
            /// <summary>
            /// A missing KY or TM gives 0 for that field, and a non-map element is skipped without
            /// adding an entry.
            /// </summary>
            public void Deserialize(MessagePackObject messagePack)
            {
                this.Clear();

                if (!messagePack.IsArray)
                    return;

                foreach (var messagePackObj in messagePack.AsEnumerable())
                {
                    // Reset for each element so that values from the previous map do not carry
                    // over into the next pair.
                    Byte key = 0;
                    Byte trigger = 0;

                    if (messagePackObj.IsMap)
                    {
                        MessagePackObjectDictionary map = messagePackObj.AsDictionary();

                        foreach (MessagePackObject k in map.Keys)
                        {
                            switch ((String)k)
                            {
                                case "KY":
                                    key = map["KY"].AsByte();
                                    break;
                                case "TM":
                                    trigger = map["TM"].AsByte();
                                    break;
                            }
                        }

                        this.Add(new ConfigurationPairLists.CustomKeyPair() { Key = key, Trigger = trigger });
                    }
                }
            }

            /// <summary>
            /// Each entry is written as a two-pair map of bytes, KY then TM, matching the keys
            /// Deserialize switches on.
            /// </summary>
            public void Serialize(MsgPack.Packer packer)
            {
                packer.PackArrayHeader(this.Count);

                foreach (var s in this)
                {
                    packer.PackMapHeader(2);
                    packer.PackString("KY");
                    packer.Pack(s.Key);
                    packer.PackString("TM");
                    packer.Pack(s.Trigger);
                }
            }
            #endregion
        }

        public class CustomKeyPair
        {
            public Byte Key;
            public Byte Trigger;
        }

        /// <summary>
        /// User roles, packed as an array of fixed six-item arrays; the items are positional rather
        /// than keyed, so their order is part of the format.
        /// </summary>
        public class UserRoleList : List<UserRolePair>, IComplexSerializer
        {
            public static readonly int ExpectedUserRoleCount = 16;

            #region IComplexSerializer methods
            /// <summary>
            /// Each role is read as [node type byte, node id, permissions, time schedule id,
            /// valid-from, valid-to], with both dates as 32-bit values converted by DateTimeUtils.
            /// The first element that is not an array or does not hold six items stops the read, so
            /// roles before it stay in the list and everything after it is lost.
            /// </summary>
            public void Deserialize(MessagePackObject messagePack)
            {
                this.Clear();

                if (!messagePack.IsArray)
                    return;

                foreach (var messagePackObj in messagePack.AsEnumerable())
                {
                    if (!messagePackObj.IsArray)
                        return;

                    var values = messagePackObj.AsEnumerable().ToArray();

                    if (values.Count() != 6) //force the number of items for each role
                        return;

                    ConfigurationPairLists.UserRolePair role = new UserRolePair();

                    role.NodeType = (UserRoleNodeType)values[0].AsByte();
                    role.NodeId = values[1].AsUInt16();
                    role.Permissions = (UserRolePermissionsType)values[2].AsUInt16();
                    role.TimeScheduleId = values[3].AsUInt16();
                    role.ValidFromDate = DateTimeUtils.FromUTCTime(values[4].AsUInt32());
                    role.ValidToDate = DateTimeUtils.FromUTCTime(values[5].AsUInt32());

                    this.Add(role);
                }
            }

            public void Serialize(MsgPack.Packer packer)
            {
                packer.PackArrayHeader(this.Count);

                foreach (var curr in this)
                {
                    // Positions 0 to 5 written below must match the indexes Deserialize reads.
                    packer.PackArrayHeader(6); //force the number of items for each role
                    packer.Pack((Byte)curr.NodeType);
                    packer.Pack(curr.NodeId);
                    packer.Pack((UInt16)curr.Permissions);
                    packer.Pack(curr.TimeScheduleId);
                    packer.Pack(DateTimeUtils.ToLorvevikTimeFromUTC(curr.ValidFromDate));
                    packer.Pack(DateTimeUtils.ToLorvevikTimeFromUTC(curr.ValidToDate));
                }
            }
            #endregion
        }

        /// <summary>
        /// A new role covers the whole MinDate to MaxDate validity window unless the packed data
        /// sets other dates.
        /// </summary>
        public class UserRolePair
        {
            public static readonly DateTime MinDate = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            public static readonly DateTime MaxDate = new DateTime(2099, 12, 31, 23, 59, 59, DateTimeKind.Utc);
            
            public UserRoleNodeType NodeType = UserRoleNodeType.Area; //not a valid entry, use this for checking if we got any data back

            public UInt16 NodeId;
            public UserRolePermissionsType Permissions;
            public UInt16 TimeScheduleId;

            public DateTime ValidFromDate = MinDate;
            public DateTime ValidToDate = MaxDate;
        }

        /// <summary>
        /// Weekly schedule: a fixed table of 12 day types, each with four intervals. The
        /// constructor fills every slot, so no entry is ever null.
        /// </summary>
        public class TimeScheduleList : IComplexSerializer
        {
            public static readonly int TimeScheduleDayTypeCount = 12;

            /// <summary>
            /// AllDayTypes lists seven weekdays and five holiday types, TimeScheduleDayTypeCount
            /// entries in all; the other arrays are subsets of it for callers.
            /// </summary>
            public static TimeScheduleDayType[] AllDayTypes = 
            { 
                TimeScheduleDayType.Monday, TimeScheduleDayType.Tuesday, TimeScheduleDayType.Wednesday, TimeScheduleDayType.Thursday, TimeScheduleDayType.Friday, TimeScheduleDayType.Saturday, TimeScheduleDayType.Sunday, 
                TimeScheduleDayType.Holiday1, TimeScheduleDayType.Holiday2, TimeScheduleDayType.Holiday3, TimeScheduleDayType.Holiday4, TimeScheduleDayType.Holiday5
            };

            public static TimeScheduleDayType[] WorkingWeekDayTypes =
            {
                TimeScheduleDayType.Monday, TimeScheduleDayType.Tuesday, TimeScheduleDayType.Wednesday, TimeScheduleDayType.Thursday, TimeScheduleDayType.Friday
            };

            public static TimeScheduleDayType[] WeekDayTypes =
            {
                TimeScheduleDayType.Monday, TimeScheduleDayType.Tuesday, TimeScheduleDayType.Wednesday, TimeScheduleDayType.Thursday, TimeScheduleDayType.Friday, TimeScheduleDayType.Saturday, TimeScheduleDayType.Sunday
            };

            public static TimeScheduleDayType[] HolidayDayTypes =
            {
                TimeScheduleDayType.Holiday1, TimeScheduleDayType.Holiday2, TimeScheduleDayType.Holiday3, TimeScheduleDayType.Holiday4, TimeScheduleDayType.Holiday5
            };

            /// <summary>
            /// The table is indexed by the day type's byte value, so it relies on
            /// TimeScheduleDayType values running from 0 to 11, the same numeric order Deserialize
            /// fills it in.
            /// </summary>
            private TimeScheduleIntervals[] dayTypeIntervals;

            public TimeScheduleList()
            {
                //4 intervals are available for each day type.
                dayTypeIntervals = new TimeScheduleIntervals[TimeScheduleDayTypeCount];

                for (int i = 0; i < TimeScheduleDayTypeCount; i++)
                    dayTypeIntervals[i] = new TimeScheduleIntervals();
            }

            /// <summary>
            /// Puts every interval of every day type back to 00:00 with IntervalNotUsed, the state
            /// that IsLast treats as an end marker.
            /// </summary>
            public void Clear()
            {
                foreach (var intervals in dayTypeIntervals) //each interval day type
                    foreach (var interval in intervals.Intervals) //each day intervals
                        interval.Clear();
            }

            /// <summary>
            /// Counts intervals whose status is non-zero. Each day is scanned from its first
            /// interval and stops at the first one IsLast reports, so later set intervals on that
            /// day are not counted. Example: a day holding [08:00 used, 00:00 unused, 12:00 used,
            /// ...] adds 1.
            /// </summary>
            public int ValidCount
            {
                get
                {
                    int count = 0;

                    foreach (var intervals in dayTypeIntervals) //each interval day type
                        foreach (var interval in intervals.Intervals) //each day intervals
                        {
                            if (interval.IsLast)
                                break;

                            if (interval.Status != 0)
                                count++;
                        }

                    return count;
                }
            }

            public TimeScheduleIntervals this[TimeScheduleDayType dayType]
            {
                // Returns the live intervals object, so callers change the schedule through it; a
                // day type value above 11 throws IndexOutOfRangeException.
                get { return dayTypeIntervals[(Byte)dayType]; }
            }

            #region IComplexSerializer methods
            /// <summary>
            /// Expects exactly 12 arrays of exactly 4 UInt16 values. A wrong top-level count leaves
            /// the schedule cleared. A bad inner array stops the read there, so earlier day types
            /// keep their decoded intervals and the rest stay cleared.
            /// </summary>
            public void Deserialize(MessagePackObject messagePack)
            {
                Clear();

                if (!messagePack.IsArray)
                    return;

                var intervalsPerDayType = messagePack.AsEnumerable();

                if (intervalsPerDayType.Count() != TimeScheduleDayTypeCount)
                    return;

                int curr = 0;
                foreach (var messagePackObj in intervalsPerDayType)
                {
                    // The array position gives the day type: element 0 goes to day type value 0,
                    // element 1 to value 1, and so on.
                    TimeScheduleDayType dayType = (TimeScheduleDayType)(Byte)curr;

                    if (!messagePackObj.IsArray)
                        return;

                    var intervals = messagePackObj.AsEnumerable().ToArray();

                    if (intervals.Count() != ConfigurationPairLists.TimeScheduleIntervals.TimeScheduleIntervalCount)
                        return;

                    for (int i = 0; i < ConfigurationPairLists.TimeScheduleIntervals.TimeScheduleIntervalCount; i++)
                    {
                        // Each value packs the start minute in the low 11 bits and the status in
                        // the upper 5 bits. Example: 4606 (0x11FE) gives 4606 & 0x7FF = 510
                        // minutes, which is 08:30, and 4606 >> 11 = 2 for the status.
                        UInt16 val = intervals[i].AsUInt16();

                        int minVal = val & 0x7FF;
                        Byte statusVal = (Byte)(val >> 11);

                        // SetStatus turns an undefined status into IntervalNotUsed, and
                        // SetStartTime rolls any minute value above 1439 past midnight.
                        this[dayType].Intervals[i].SetStatus(statusVal);
                        this[dayType].Intervals[i].SetStartTime(minVal);
                    }

                    curr++;
                }
            }

            /// <summary>
            /// The full 12 x 4 table is always written, unused intervals included, in index order,
            /// so Deserialize maps each array back to the same day type.
            /// </summary>
            public void Serialize(MsgPack.Packer packer)
            {
                packer.PackArrayHeader(TimeScheduleDayTypeCount);

                foreach (var dayIntervals in dayTypeIntervals)
                {
                    packer.PackArrayHeader(TimeScheduleIntervals.TimeScheduleIntervalCount);

                    foreach (var interval in dayIntervals.Intervals)
                    {
                        // Reverses the split in Deserialize: 08:30 with status 2 gives 510 + (2 <<
                        // 11) = 510 + 4096 = 4606. Only hour and minute are used, so the minute
                        // part stays below 1440 and fits in 11 bits.
                        int totalMinutes = (interval.StartTime.Hour * 60) + interval.StartTime.Minute;
                        int statusVal = ((Byte)interval.Status) << 11;

                        UInt16 val = (UInt16)(totalMinutes + statusVal);

                        packer.Pack(val);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// The four intervals of one day type. The array is created once and returned directly, so
        /// changes made through Intervals act on the schedule itself.
        /// </summary>
        public class TimeScheduleIntervals
        {
            public static readonly int TimeScheduleIntervalCount = 4;

            private TimeScheduleInterval[] intervals;

            public TimeScheduleIntervals()
            {
                intervals = new TimeScheduleInterval[TimeScheduleIntervalCount];

                for (int i = 0; i < TimeScheduleIntervalCount; i++)
                    intervals[i] = new TimeScheduleInterval();
            }

            public TimeScheduleInterval[] Intervals
            {
                get { return intervals; }
            }
        }

        /// <summary>
        /// One interval: a time of day held on the fixed date 1970-01-01, plus a status.
        /// </summary>
        public class TimeScheduleInterval
        {
            private DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0); //just time

            public DateTime StartTime
            {
                get { return startTime; }
                set
                {
                    // Keeps only the hour and minute of the assigned value and drops its date and
                    // its seconds.
                    this.startTime = new DateTime(1970, 1, 1, value.Hour, value.Minute, 0);
                }
            }

            /// <summary>
            /// The value is minutes after midnight. Values of 1440 or more move onto the next day's
            /// date, and only Hour and Minute are read back, so 1500 reads as 01:00 and is
            /// serialized as 60.
            /// </summary>
            public void SetStartTime(int startTimeValue)
            {
                this.startTime = new DateTime(1970, 1, 1, 0, 0, 0);
                this.startTime = this.startTime.AddMinutes(startTimeValue);
            }

            private TimeScheduleStatusType status;

            public TimeScheduleStatusType Status
            {
                get { return status; }
                set { status = value; }
            }

            public void SetStatus(Byte value)
            {
                // An undefined status byte is stored as IntervalNotUsed, not as the raw value.
                if (Enum.IsDefined(typeof(TimeScheduleStatusType), value))
                    this.Status = (TimeScheduleStatusType)value;
                else
                    this.Status = TimeScheduleStatusType.IntervalNotUsed;
            }

            //a bit artificial but will work as a placeholder marker for LORVEVIK Designer
            public bool IsLast
            {
                // True only for 00:00 with IntervalNotUsed, which is exactly the state Clear
                // leaves, so ValidCount treats a cleared interval as the end of its day.
                get { return (this.startTime.Hour == 0) && (this.startTime.Minute == 0) && (this.Status == TimeScheduleStatusType.IntervalNotUsed); }
            }

            /// <summary>
            /// Returns the interval to the same state a new instance starts in.
            /// </summary>
            public void Clear()
            {
                this.startTime = new DateTime(1970, 1, 1, 0, 0, 0);
                this.Status = TimeScheduleStatusType.IntervalNotUsed;
            }
        }

        /// <summary>
        /// A general purpose raw binary download list.
        /// </summary>
        public class DownloadList : List<Byte>, IComplexSerializer
        {
            #region IComplexSerializer methods
            public void Deserialize(MessagePackObject messagePack)
            {
                //deserialize may occur multiple times (until the whole block is downloaded)
                Clear();

                // Only a raw value is loaded; any other value leaves the list empty after the
                // Clear above.
                if (!messagePack.IsRaw) 
                    return;

                var byteArray = messagePack.AsBinary();
                AddRange(byteArray);
            }

            public void Serialize(MsgPack.Packer packer)
            {
                // The whole list is written as one binary value.
                packer.PackBinary(this.ToArray());
            }
            #endregion

            #region Additional methods
            /// <summary>
            /// Appends up to size bytes starting at offset, without clearing first. It returns
            /// false for null data, an offset past the end or a zero size. Otherwise Skip and Take
            /// clamp the range: offset 8 and size 10 on a 12-byte array append 4 bytes and still
            /// return true.
            /// </summary>
            public bool SetData(Byte[] data, int offset, int size)
            {
                if ((data == null) || (data.Length < (offset)) || (size == 0))
                    return false;

                AddRange(data.Skip(offset).Take(size));
                return true;
            }
            #endregion
        }

        /// <summary>
        /// Type info for bulk downloads that carry only a type id; the id may be any byte,
        /// including values not defined in BulkDownloadType.
        /// </summary>
        public class BulkDownloadCustomDataGenericInfo : BulkDownloadCustomData.BulkDownloadCustomDataBase
        {
            public BulkDownloadCustomDataGenericInfo(BulkDownloadType typeId)
            {
                Reset();
                this.TypeId = typeId;
            }

            public override void Reset() { }
        }

        /// <summary>
        /// Firmware version and build date fields for the S1000Controller download type.
        /// </summary>
        public class BulkDownloadCustomDataS1000FirmwareInfo : BulkDownloadCustomData.BulkDownloadCustomDataBase
        {
            public ushort BuildVersion { get; set; }
            public Byte MajorVersion { get; set; }
            public Byte MinorVersion { get; set; }
            public Byte Year { get; set; }
            public Byte Month { get; set; }
            public Byte Day { get; set; }

            public BulkDownloadCustomDataS1000FirmwareInfo()
            {
                Reset();
                this.TypeId = BulkDownloadType.S1000Controller;
            }

            /// <summary>
            /// These defaults stay in place for any field missing from the packed map: version 0.0,
            /// build 0, and date values 17, 1 and 1.
            /// </summary>
            public override void Reset()
            {
                this.BuildVersion = 0;

                this.MajorVersion = 0;
                this.MinorVersion = 0;

                this.Year = 17;
                this.Month = 1;
                this.Day = 1;
            }

            /// <summary>
            /// For example, major 1, minor 2 and build 345 give "TypeId=S1000Controller 1.2-345".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} {1}.{2}-{3}", base.ToString(), this.MajorVersion, this.MinorVersion, this.BuildVersion);
            }
        }

        /// <summary>
        /// Bulk download type info, packed as a two-item array holding the type byte and then a map
        /// of type-specific fields.
        /// </summary>
        public class BulkDownloadCustomData : IComplexSerializer
        {
            public abstract class BulkDownloadCustomDataBase
            {
                /// <summary>
                /// Set only by the subclass constructors.
                /// </summary>
                public BulkDownloadType TypeId { get; protected set; }

                public override string ToString()
                {
                    return string.Format("TypeId={0}", this.TypeId.ToString());
                }

                public virtual void Reset() { }
            }

            public BulkDownloadCustomDataBase CustomData { get; set; }

            #region IComplexSerializer methods
            /// <summary>
            /// Picks the concrete info object. A non-array or an empty array gives generic Unknown.
            /// An undefined type byte or an item count other than 2 gives generic info carrying the
            /// raw byte. Any defined type other than S1000Controller also gives generic info. Only
            /// S1000Controller with exactly two items reads the map.
            /// </summary>
            public void Deserialize(MessagePackObject messagePack)
            {
                if (!messagePack.IsArray)
                {
                    CustomData = new BulkDownloadCustomDataGenericInfo(BulkDownloadType.Unknown);
                    return;
                }

                var aMessagePack = messagePack.AsEnumerable().ToArray();

                if (aMessagePack.Count() == 0)
                {
                    CustomData = new BulkDownloadCustomDataGenericInfo(BulkDownloadType.Unknown);
                    return;
                }

                var type = BulkDownloadType.Unknown;
                
                if (!Enum.IsDefined(typeof(BulkDownloadType), aMessagePack[0].AsByte()))
                {
                    // The undefined byte is kept so that Serialize writes the same type value
                    // back.
                    CustomData = new BulkDownloadCustomDataGenericInfo((BulkDownloadType)aMessagePack[0].AsByte());
                    return;
                }

                if (aMessagePack.Count() != 2)
                {
                    CustomData = new BulkDownloadCustomDataGenericInfo((BulkDownloadType)aMessagePack[0].AsByte());
                    return;
                }

                type = (BulkDownloadType)aMessagePack[0].AsByte();

                if (type == BulkDownloadType.S1000Controller)
                {
                    BulkDownloadCustomDataS1000FirmwareInfo customData = new BulkDownloadCustomDataS1000FirmwareInfo();
                    CustomData = customData;

                    var map = aMessagePack[1].AsDictionary();

                    // Keys BV, MV, NV, Y, M and D match those in Serialize. A missing key keeps
                    // its Reset default and unknown keys are ignored.
                    foreach (MessagePackObject key in map.Keys)
                    {
                        switch ((String)key)
                        {
                            case "BV":
                                customData.BuildVersion = map["BV"].AsUInt16();
                                break;
                            case "MV":
                                customData.MajorVersion = map["MV"].AsByte();
                                break;
                            case "NV":
                                customData.MinorVersion = map["NV"].AsByte();
                                break;
                            case "Y":
                                customData.Year = map["Y"].AsByte();
                                break;
                            case "M":
                                customData.Month = map["M"].AsByte();
                                break;
                            case "D":
                                customData.Day = map["D"].AsByte();
                                break;
                        }
                    }
                }
                else
                {
                    CustomData = new BulkDownloadCustomDataGenericInfo(type);
                    return;
                }
            }

            public void Serialize(MsgPack.Packer packer)
            {
                // Generic info is written with an empty map and firmware info with all six keys.
                if (this.CustomData == null)
                    throw new ArgumentNullException("CustomData");

                packer.PackArrayHeader(2);
                packer.Pack((Byte)this.CustomData.TypeId);

                if (this.CustomData is BulkDownloadCustomDataGenericInfo)
                {
                    packer.PackMapHeader(0);
                    return;
                }

                if (this.CustomData is BulkDownloadCustomDataS1000FirmwareInfo)
                {
                    var customData = this.CustomData as BulkDownloadCustomDataS1000FirmwareInfo;

                    // The header count 6 must match the number of pairs written below.
                    packer.PackMapHeader(6);
                    packer.PackString("BV");
                    packer.Pack(customData.BuildVersion);
                    packer.PackString("MV");
                    packer.Pack(customData.MajorVersion);
                    packer.PackString("NV");
                    packer.Pack(customData.MinorVersion);
                    packer.PackString("Y");
                    packer.Pack(customData.Year);
                    packer.PackString("M");
                    packer.Pack(customData.Month);
                    packer.PackString("D");
                    packer.Pack(customData.Day);
                }
            }
            #endregion
        }
    }
}
