/*
 * Reports a failed bulk-data request with its download id, the download type and an error code.
 * The values go out under "ID", "TY" and "ERR" after the base fields, and the map constructor
 * reads each one back, casting type and error from a byte. Grade is fixed at InAlarm, so every
 * failure is graded the same way whatever its error code.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class BulkDataRequestFailedEvent : MessageDataEventBase
    {
        public uint DownloadId { get; private set; }
        /// <summary>
        /// The setter is protected, unlike the other two values, so a derived class may also set
        /// it.
        /// </summary>
        public BulkDownloadType TypeId { get; protected set; }
        public FirmwareDownloadError Error { get; private set; }

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.BulkDataRequestFailedEvent; } }

        #region Construction

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", DownloadId);
            // TypeId is added as the enum itself and Error as a byte; the map constructor reads
            // both back with AsByte.
            data.Add("TY", TypeId);
            data.Add("ERR", (byte)Error);
        }

        public BulkDataRequestFailedEvent()
            : base()
        {
        }

        public BulkDataRequestFailedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        DownloadId = map["ID"].AsUInt32();
                        break;

                    case "TY":
                        // Cast with no range check, so an unknown byte is kept as a number.
                        TypeId = (BulkDownloadType)map["TY"].AsByte();
                        break;

                    case "ERR":
                        Error = (FirmwareDownloadError)map["ERR"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        /// <summary>
        /// The same grade for every instance; the error code does not affect it.
        /// </summary>
        public override EventGradeType Grade { get { return EventGradeType.InAlarm; } }

        public override string ToString()
        {
            // Both enums print by name, or as a number when the value is not a named member.
            return string.Format("{0} DownloadId={1} Type={2} Error={3}",
                base.ToString(), DownloadId, TypeId.ToString(), Error.ToString());
        }

        #endregion
    }
}
