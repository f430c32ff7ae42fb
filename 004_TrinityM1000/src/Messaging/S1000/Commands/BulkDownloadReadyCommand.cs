/*
 * Announces that a download is ready, with its id, name, total size and an extra custom-data
 * block. GetObjectData writes these after the base class's own entries, and the second constructor
 * rebuilds them from such a map. The custom-data object belongs to the instance and is filled in
 * place on receive.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
using static LORVEVIK.Embedded.Messaging.S1000.Configuration.ConfigurationPairLists;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class BulkDownloadReadyCommand : MessageDataCommandBase
    {
        public uint DownloadId { get; set; }
        public string UpdateName { get; set; }
        public uint UpdateSize { get; set; }
        public BulkDownloadCustomData Info
        {
            get { return info; }
        } 

        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.BulkDownloadReadyCommand; }
        }
        private BulkDownloadCustomData info = new BulkDownloadCustomData();
        public BulkDownloadReadyCommand()
        {
        }

        /// <summary>
        /// The base entries go into the dictionary first, then ID, NM, SZ and INFO; Dictionary.Add
        /// throws on a key that is already present, so these keys must not clash with the base's.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", DownloadId);
            data.Add("NM", UpdateName);
            data.Add("SZ", UpdateSize);
            data.Add("INFO", Info);
        }

        public BulkDownloadReadyCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            // Each recognised key sets one field and their order does not matter; absent keys
            // leave UpdateName null and the numbers at 0.
            foreach (MessagePackObject key in map.Keys)
            {
                string skey = (string)key;
                switch (skey)
                {
                    case "ID":
                        DownloadId = map["ID"].AsUInt32();
                        break;
                    case "NM":
                        UpdateName = map["NM"].AsString();
                        break;
                    case "SZ":
                        UpdateSize = map["SZ"].AsUInt32();
                        break;
                    case "INFO":
                        // INFO is handed to the existing Info object's Deserialize rather than
                        // creating a new object.
                        Info.Deserialize(map["INFO"]);
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} DownloadId={1} UpdateName={2} Size={3} Info=[{4}]",
                base.ToString(), DownloadId, UpdateName, UpdateSize, Info == null ? "None":Info.ToString());
        }
    }
}
