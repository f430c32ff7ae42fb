/*
 * Reports a failed self test on an input, or its restoration, using the input logical id, a reason
 * byte and a restore flag. GetObjectData adds the base entries and then "ID", "RSN" and "RS". The
 * map constructor reads the same keys back. Note that the Restore field is stored under the key
 * "RS", not under its own name.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Input self test failed event.
    /// </summary>
    public class InputSelfTestFailedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the input.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Self test failure reason.
        /// </summary>
        public byte RSN;

        /// <summary>
        /// true = the self test failure is restored.
        /// </summary>
        public bool Restore;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.InputSelfTestFailedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public InputSelfTestFailedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Dictionary.Add throws on a duplicate key, so these keys must not repeat any key the
            // base wrote.
            data.Add("ID", LogicalId);
            // The reason is passed through as a raw byte and is not mapped to any named value
            // here.
            data.Add("RSN", RSN);
            // Restore goes out under "RS", which is the key the map constructor looks for.
            data.Add("RS", Restore);
        }

        public InputSelfTestFailedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Any key that is missing leaves its field at the default: LogicalId and RSN stay 0,
            // and Restore stays false, meaning the failure is still active.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "RSN":
                        RSN = map["RSN"].AsByte();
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
            // Example: input 8 with reason 3, not yet restored, gives "<base> LogicalId=8 RSN=3
            // Restore=False".
            return string.Format("{0} LogicalId={1} RSN={2} Restore={3}", base.ToString(), LogicalId, RSN, Restore);
        }

        #endregion
    }
}
