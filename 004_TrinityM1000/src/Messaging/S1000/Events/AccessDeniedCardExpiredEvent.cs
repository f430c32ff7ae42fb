/*
 * Gives AccessEventBase the AccessDeniedCardExpiredEvent type tag and nothing else; its fields and
 * map parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access denied at a reader: the card is expired.
    /// </summary>
    public class AccessDeniedCardExpiredEvent : AccessEventBase
    {
        /// <summary>
        /// MsgPack skips this member when serializing, so the tag is fixed by the class and never
        /// read from data.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedCardExpiredEvent; } }

        public AccessDeniedCardExpiredEvent()
        {
        }

        public AccessDeniedCardExpiredEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
