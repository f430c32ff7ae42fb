/*
 * Gives AccessEventBase the AccessDeniedCardBlockedEvent type tag and nothing else; its fields and
 * map parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access denied at a reader: the card is blocked.
    /// </summary>
    public class AccessDeniedCardBlockedEvent : AccessEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedCardBlockedEvent; } }

        public AccessDeniedCardBlockedEvent()
        {
        }

        /// <summary>
        /// Hands the whole map to AccessEventBase; the empty body reads no keys of its own.
        /// </summary>
        public AccessDeniedCardBlockedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
