/*
 * Carries a keypad's logical id in the event raised when too many invalid logons are tried,
 * converting it to and from a string-keyed MessagePack map under the key "ID". GetObjectData
 * writes the same key that the map constructor reads back, so the two must stay in step.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Keypad too many invalid logon attempts event.
    /// </summary>
    public class KeypadTooManyInvalidLogonAttemptsEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the keypad.
        /// </summary>
        public ushort LogicalId;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.KeypadTooManyInvalidLogonAttemptsEvent; } }

        #endregion Properties and Fields

        #region Construction

        public KeypadTooManyInvalidLogonAttemptsEvent()
            : base()
        {
        }

        /// <summary>
        /// The base fields are added first, and Dictionary.Add throws on a key that is already
        /// present, so "ID" must not clash with any key the base writes.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
        }

        public KeypadTooManyInvalidLogonAttemptsEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // A map without "ID" leaves LogicalId at 0, and any other key falls to the default
            // branch and is ignored.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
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
            return string.Format("{0} LogicalId={1}", base.ToString(), LogicalId);
        }

        #endregion
    }
}
