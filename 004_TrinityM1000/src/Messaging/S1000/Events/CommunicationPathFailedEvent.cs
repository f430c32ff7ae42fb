using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Communication path to the receiving centre failed or restored event.
    /// </summary>
    public class CommunicationPathFailedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// The logical id of the ARC service of the path.
        /// </summary>
        public ushort ArcServiceLogicalID;

        /// <summary>
        /// The logical id of the path.
        /// </summary>
        public ushort ArcPathLogicalID;

        /// <summary>
        /// true = the communication on the path is restored, false = it failed.
        /// </summary>
        public bool IsPathRestored;

        /// <summary>
        /// Fixed for this class and excluded from serialization, so it adds no key to the map.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.CommunicationPathFailedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public CommunicationPathFailedEvent()
            : base()
        {
        }

        /// <summary>
        /// The base entries go in first. ID, ACID, APID and RS must differ from the base's keys,
        /// because Dictionary.Add throws on a duplicate.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("ACID", ArcServiceLogicalID);
            data.Add("APID", ArcPathLogicalID);
            // Sent as a MessagePack boolean and read back with AsBoolean, so both sides must
            // change together.
            data.Add("RS", IsPathRestored);
        }

        /// <summary>
        /// This reverses GetObjectData, and every key string here must match the one written there.
        /// Other keys fall to default and are ignored. A key that never arrives leaves its field at
        /// 0 or false, and false reads as a failed path.
        /// </summary>
        public CommunicationPathFailedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ACID":
                        ArcServiceLogicalID = map["ACID"].AsUInt16();
                        break;

                    case "APID":
                        ArcPathLogicalID = map["APID"].AsUInt16();
                        break;

                    case "RS":
                        IsPathRestored = map["RS"].AsBoolean();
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
            return string.Format("{0} LogicalId={1} ArcServiceLogicalID={2} ArcPathLogicalID={3} IsPathRestored={4}", base.ToString(), LogicalId, ArcServiceLogicalID, ArcPathLogicalID, IsPathRestored);
        }

        #endregion
    }
}
