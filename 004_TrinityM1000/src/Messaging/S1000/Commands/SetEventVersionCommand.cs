/*
 * Sets a range of reporting event version ids, a start and an end, each a 64-bit unsigned value.
 * GetObjectData adds RID, ERID and TS after the base entries, and the map constructor reads them
 * back in any key order.
 */
using System;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;
using MsgPack.Serialization;
using System.Collections.Generic;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class SetEventVersionCommand : MessageDataCommandBase
    {
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.SetEventVersionCommand; }
        }
        public DateTime Timestamp;
        public ulong ReportingEventVersionId;
        public ulong EndOfReportingEventVersionId;
        /// <summary>
        /// Defaults to a range of 0 to 0, stamped with the current time.
        /// </summary>
        public SetEventVersionCommand()
        {
            Timestamp = DateTime.Now;
            ReportingEventVersionId = 0;
            EndOfReportingEventVersionId = 0;
        }
        /// <summary>
        /// Both ids are stored as given with no check between them, so an end below the start
        /// passes through.
        /// </summary>
        public SetEventVersionCommand(ulong startId, ulong endId)
        {
            Timestamp = DateTime.Now;
            ReportingEventVersionId = startId;
            EndOfReportingEventVersionId = endId;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("RID", ReportingEventVersionId);
            data.Add("ERID", EndOfReportingEventVersionId);

            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
        }

        public SetEventVersionCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                string skey = (string)key;
                switch (skey)
                {
                    case "RID":
                        // Read as 64-bit unsigned, matching the ulong that is sent, so ids up to
                        // 18446744073709551615 round-trip.
                        ReportingEventVersionId = map["RID"].AsUInt64();
                        break;
                    case "ERID":
                        EndOfReportingEventVersionId = map["ERID"].AsUInt64();
                        break;
                    case "TS":
                        // TS is read as a 32-bit unsigned value. Without it, Timestamp stays at
                        // default(DateTime), because this constructor does not run the
                        // parameterless one.
                        Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ReportingEventVersionId={1} EndOfReportingEventVersionId={2} Timestamp={3}",
                base.ToString(), ReportingEventVersionId, EndOfReportingEventVersionId,
                Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
