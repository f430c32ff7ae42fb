/*
 * Command message carrying a start flag, a log category bit mask, a duration and a timestamp,
 * which are sent under the data keys PST, SCAT, DT and TS.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class StreamPuttyLogCommand : MessageDataCommandBase
    {
        // fields
        public bool StartFlag_PST;
        /// <summary>
        /// Bit mask built by OR-ing the SCAT_ constants. For example, SCAT_Osdp | SCAT_Ble |
        /// SCAT_Tcp gives 0x8003, and 0 selects no category.
        /// </summary>
        public uint LogCategories_SCAT;
        public uint Duration;

        /* Stream putty categories */
        public const uint SCAT_None = 0x0;
        /// <summary>
        /// Each constant is a single distinct bit, so any combination can be tested with AND.
        /// SCAT_Everything sets all 32 bits, including SCAT_Other and the bits that no named
        /// category uses.
        /// </summary>
        public const uint SCAT_Osdp = 0x1;
        public const uint SCAT_Ble = 0x2;
        public const uint SCAT_Arc = 0x4;
        public const uint SCAT_Ethernet = 0x8;
        public const uint SCAT_Status = 0x10;
        public const uint SCAT_Config = 0x20;
        public const uint SCAT_EventQueue = 0x40;
        public const uint SCAT_Command = 0x80;
        public const uint SCAT_CommandProcessor = 0x100;
        public const uint SCAT_Macro = 0x200;
        public const uint SCAT_Gprs = 0x400;
        public const uint SCAT_Websockets = 0x800;
        public const uint SCAT_Pstn = 0x1000;
        public const uint SCAT_Wiegand = 0x2000;
        public const uint SCAT_PowerSupply = 0x4000;
        public const uint SCAT_Tcp = 0x8000;
        public const uint SCAT_Watchdog = 0x10000;
        public const uint SCAT_Keypad = 0x20000;
        public const uint SCAT_BulkDownload = 0x40000;
        public const uint SCAT_SSLConnection = 0x80000;
        public const uint SCAT_Lwip = 0x100000;
        public const uint SCAT_Aadp = 0x200000;
        public const uint SCAT_Start = 0x400000;
        public const uint SCAT_Other = 0x80000000;
        public const uint SCAT_Everything = 0xffffffff;
        /// <summary>
        /// Set to the local time at construction and sent as TS after conversion by
        /// DateTimeUtils.ToLorvevikTimeFromLocal.
        /// </summary>
        public System.DateTime Timestamp = System.DateTime.Now;

        #region Constructors

        public StreamPuttyLogCommand() : base()
        {
            // do nothing
        }

        /// <summary>
        /// Type code written first in the packed array; its enum name is what selects this class.
        /// </summary>
        [MessagePackIgnore]        
        public override SerializedDataType DataType { get { return SerializedDataType.StreamPuttyLogCommand; } }

        /// <summary>
        /// The base class adds nothing for commands, so these four keys make up the whole data map.
        /// For example, a default instance sends PST false, SCAT 0, DT 0 and the current time as
        /// TS.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("PST", StartFlag_PST);
            data.Add("SCAT", LogCategories_SCAT);
            data.Add("DT", Duration);
            data.Add("TS", LORVEVIK.Embedded.Messaging.DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
        }
        #endregion // Constructors
        public override string ToString()
        {
            return string.Format("{0} PST={1} SCAT={2} Duration={3}s Timestamp={4}",
                                 base.ToString(),
                                 StartFlag_PST ? "true" : "false",
                                 LogCategories_SCAT,
                                 Duration,
                                 Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
