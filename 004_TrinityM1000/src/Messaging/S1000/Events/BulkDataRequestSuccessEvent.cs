/*
 * Reports that a bulk-data request finished, carrying its download id and download type under "ID"
 * and "TY". The map constructor reads the same keys back, and Grade is fixed at Restoring, in
 * contrast to the failed event's InAlarm. Because of the private and protected setters, an
 * instance built with the parameterless constructor packs zeros.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class BulkDataRequestSuccessEvent : MessageDataEventBase
    {
        public uint DownloadId { get; private set; }
        public BulkDownloadType TypeId { get; protected set; }

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.BulkDataRequestSuccessEvent; } }

        #region Construction

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", DownloadId);
            // The enum is added as is and read back in the map constructor with AsByte.
            data.Add("TY", TypeId);
        }

        public BulkDataRequestSuccessEvent()
            : base()
        {
        }

        public BulkDataRequestSuccessEvent(MessagePackObjectDictionary map)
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
                        // Cast with no range check, so an unknown byte stays a plain number.
                        TypeId = (BulkDownloadType)map["TY"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        /// <summary>
        /// Every success is graded as restoring.
        /// </summary>
        public override EventGradeType Grade { get { return EventGradeType.Restoring; } }

        public override string ToString()
        {
            return string.Format("{0} DownloadId={1} TypeId={2}",
                base.ToString(), DownloadId, TypeId.ToString());
        }

        #endregion

    }
}
