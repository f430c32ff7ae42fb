/*
 * Carries an area's logical id and a restore flag, converting them to and from a MessagePack map.
 * GetObjectData writes ID and RS after the base entries, and the map constructor reads those keys
 * back after the base constructor has processed the same map.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Area duress event.
    /// </summary>
    public class AreaDuressEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the area.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// true = the duress is restored.
        /// </summary>
        public bool Restore;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AreaDuressEvent; } }

        #endregion Properties and Fields

        #region Construction

        public AreaDuressEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Base entries go in first. Dictionary.Add throws on a duplicate key, so ID and RS
            // must not repeat a base key.
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("RS", Restore);
        }

        public AreaDuressEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are skipped. A missing RS leaves Restore false, so a map without it
            // cannot be told apart from one that sends false.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "RS":
                        Restore = map["RS"].AsBoolean();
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
            // Example: id 9, not restored, gives the base text plus "LogicalId=9 Restore=False".
            return string.Format("{0} LogicalId={1} Restore={2}", base.ToString(), LogicalId, Restore);
        }

        #endregion
    }
}
