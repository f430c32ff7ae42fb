using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// Calendar configuration class.
    /// </summary>
    public class CalendarConfiguration : MessageDataConfigurationBase
    {
        /// <summary>
        /// Calendar unique identifier.
        /// </summary>
        public ushort LogicalId { get; set; }

        /// <summary>
        /// Indication that calendar is enabled.
        /// </summary>
        public Boolean Enabled;

        /// <summary>
        /// Day type.
        /// </summary>
        public DayTypeEnum DayType;

        /// <summary>
        /// Reccurrence
        /// </summary>
        public DayTypeRecurrenceEnum Recurrence;

        /// <summary>
        /// Year
        /// </summary>
        public Byte Year;

        /// <summary>
        /// Month
        /// </summary>
        public Byte Month;
        
        /// <summary>
        /// Day
        /// </summary>
        public Byte Day;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.CalendarConfiguration; } }

        /// <summary>
        /// Clear
        /// </summary>
        private void clear()
        {
            // Both constructors share these defaults. Month and Day start at 1, not 0, and DayType
            // starts at None.
            this.LogicalId = 0;
            this.Enabled = false;
            this.DayType = DayTypeEnum.None;
            this.Recurrence = DayTypeRecurrenceEnum.OneOff;
            this.Year = 0;
            this.Month = 1;
            this.Day = 1;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarConfiguration()
        {
            clear();
        }

        /// <summary>
        /// Gets object data that is to be serialized
        /// </summary>
        /// <param name="data"></param>
        public override void GetObjectData(ref Dictionary<String, Object> data)
        {
            data.Add("ID", LogicalId);                                  //LogicalId
            data.Add("E", Enabled);                                     //Enabled

            // A disabled entry sends only ID and E. A reader that builds from the map then gets
            // the clear() defaults for the date and type fields.
            if (Enabled)
            {
                data.Add("DR", (Byte)Recurrence);                                   //Day Type Recurrence
                data.Add("DT", (Byte)DayType);                                      //DayType
                data.Add("Y", Year);                                          //Year
                data.Add("M", Month);                                         //Month
                data.Add("D", Day);                                           //Day
            }
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public CalendarConfiguration(MessagePackObjectDictionary map)
        : base(map)
        {
            // Reset first, so keys missing from the map, such as those a disabled entry never
            // sends, fall back to the defaults instead of CLR zeros.
            clear();
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "E":
                        Enabled = map["E"].AsBoolean();
                        break;
                    case "DT":
                        // Neither enum cast is range-checked. An undefined byte is kept as is.
                        DayType = (DayTypeEnum)map["DT"].AsByte();
                        break;
                    case "DR":
                        Recurrence = (DayTypeRecurrenceEnum)map["DR"].AsByte();
                        break;                        
                    case "Y":
                        // Year is a single byte, so only 0–255 can be carried.
                        Year = map["Y"].AsByte();
                        break;
                    case "M":
                        Month = map["M"].AsByte();
                        break;
                    case "D":
                        Day = map["D"].AsByte();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns string that respresents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            return String.Format("{0} LogicalId={1} Enabled={2} Type={3} Recurrence={4} Y/M/D=[{5}/{6}/{7}]", base.ToString(), LogicalId, Enabled ? "Yes" : "No", DayType.ToString(), Recurrence.ToString(), Year, Month, Day);
        }
    }
}
