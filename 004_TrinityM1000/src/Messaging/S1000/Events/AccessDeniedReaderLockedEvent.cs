/*
 * Gives AccessEventBase the AccessDeniedReaderLockedEvent type tag and nothing else; its fields
 * and map parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access denied at a reader: the reader is locked.
    /// </summary>
    public class AccessDeniedReaderLockedEvent : AccessEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedReaderLockedEvent; } }

        public AccessDeniedReaderLockedEvent()
        {
        }

        /// <summary>
        /// Hands the whole map to AccessEventBase; the empty body reads no keys of its own.
        /// </summary>
        public AccessDeniedReaderLockedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
