/*
 * Carries one chunk of a numbered download as a keyed MessagePack map. GetObjectData writes the
 * download id, the offset, the chunk list and a time under short string keys, and the map
 * constructor reads the same keys back into the fields. The chunk list object is created once per
 * instance and filled in place on receive, so callers only read it through ChunkData. ToString
 * gives a one-line summary for logs.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
using static LORVEVIK.Embedded.Messaging.S1000.Configuration.ConfigurationPairLists;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class BulkDataCommand : MessageDataCommandBase
    {
        public uint DownloadId { get; set; }
        public uint Offset { get; set; }
        public DownloadList ChunkData
        {
            get { return chunkData; }
        }
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.BulkDataCommand; }
        }
        /// <summary>
        /// Created with the instance and never replaced; the DATA key is deserialized into this
        /// same object, and ChunkData exposes it without a setter.
        /// </summary>
        private DownloadList chunkData = new DownloadList();
        public DateTime Timestamp = DateTime.Now;

        public BulkDataCommand()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            data.Add("ID", DownloadId);
            data.Add("OFF", Offset);
            data.Add("DATA", ChunkData);
            // TS is the clock reading at the moment of serialization, converted from local time;
            // the Timestamp field is not consulted here.
            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(DateTime.Now));
        }

        public BulkDataCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys may arrive in any order. Each recognised key sets its field, unknown keys are
            // skipped, and a missing key leaves its field at its initial value, so Timestamp keeps
            // the construction time.
            foreach (MessagePackObject key in map.Keys)
            {
                string skey = (string)key;
                switch (skey)
                {
                    case "ID":
                        DownloadId = map["ID"].AsUInt32();
                        break;
                    case "OFF":
                        Offset = map["OFF"].AsUInt32();
                        break;
                    case "DATA":
                        chunkData.Deserialize(map["DATA"]);
                        break;
                    case "TS":
                        Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} DownloadId={1} Offset={2} Size={3} Timestamp={4}",
                base.ToString(), DownloadId, Offset, ChunkData.Count, Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
