/*
 * Packs and unpacks a bulk-data request that names a download id, an offset and a requested packet
 * size. GetObjectData adds them under "ID", "OFF" and "SZP" after the base fields, and the map
 * constructor reads those keys back. The setters are private, so only the map constructor fills
 * them; an instance made with the parameterless constructor packs zeros for all three.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class BulkDataRequestEvent : MessageDataEventBase
    {
        public uint DownloadId { get; private set; }
        public uint Offset { get; private set; }
        public uint RequestedPacketSize { get; private set; }

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.BulkDataRequestEvent; } }

        #region Construction

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Each value is a uint and is read back with AsUInt32, so the full 32-bit range
            // survives a round trip.
            data.Add("ID", DownloadId);
            data.Add("OFF", Offset);
            data.Add("SZP", RequestedPacketSize);
        }

        public BulkDataRequestEvent()
            : base()
        {
        }

        public BulkDataRequestEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys other than the three listed are ignored, and a key that is absent leaves its
            // value at 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        DownloadId = map["ID"].AsUInt32();
                        break;

                    case "OFF":
                        Offset = map["OFF"].AsUInt32();
                        break;

                    case "SZP":
                        RequestedPacketSize = map["SZP"].AsUInt32();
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
            // RequestedPacketSize is printed under the label "PackedSize".
            return string.Format("{0} DownloadId={1} Offset={2} PackedSize={3}",
                base.ToString(), DownloadId, Offset, RequestedPacketSize);
        }

        #endregion

    }
}
