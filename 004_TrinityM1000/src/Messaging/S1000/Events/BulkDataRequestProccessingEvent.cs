/*
 * Reports the progress of one bulk-data request as a download id and a one-byte progress value,
 * packed under "ID" and "PR" after the base fields. The map constructor reads the same keys back,
 * and the private setters mean that values arrive only through it. There is no Grade override
 * here, so grading comes from the base class.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class BulkDataRequestProccessingEvent : MessageDataEventBase
    {
        public uint DownloadId { get; private set; }
        public byte Progress { get; private set; }

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.BulkDataRequestProccessingEvent; } }

        #region Construction

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", DownloadId);
            // Packed as a byte and read back with AsByte. Nothing here limits it to a percentage
            // range.
            data.Add("PR", Progress);
        }

        public BulkDataRequestProccessingEvent()
            : base()
        {
        }

        public BulkDataRequestProccessingEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are ignored, and a missing key leaves its value at 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        DownloadId = map["ID"].AsUInt32();
                        break;

                    case "PR":
                        Progress = map["PR"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        public override string ToString()
        {
            return string.Format("{0} DownloadId={1} Progress={2}",
                base.ToString(), DownloadId, Progress);
        }

        #endregion

    }
}
