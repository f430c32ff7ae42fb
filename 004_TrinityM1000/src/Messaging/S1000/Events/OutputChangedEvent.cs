/*
 * Reports an output switching between active and inactive, carrying its logical id and state.
 * GetObjectData writes them under "ID" and "ST", and the map constructor reads those same keys
 * back, so renaming one side breaks the round trip.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Output state changed event.
    /// </summary>
    public class OutputChangedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the output.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// true = output is active, false = output is inactive.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Excluded from MessagePack serialization, since the type is fixed per class and is not
        /// carried as a field.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.OutputChangedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public OutputChangedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("ST", Active);
        }

        public OutputChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys are matched one by one; absent keys leave the defaults (LogicalId 0, Active
            // false), and unknown keys fall to the default branch and are skipped.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ST":
                        // AsBoolean needs a boolean on the wire, which matches the bool that
                        // GetObjectData stores under "ST".
                        Active = map["ST"].AsBoolean();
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
            return string.Format("{0} LogicalId={1} Active={2}", base.ToString(), LogicalId, Active);
        }

        #endregion
    }
}
