/*
 * Gives AccessEventBase the AccessDeniedCardNotProgrammedEvent type tag and nothing else; its
 * fields and map parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access denied at a reader: the card is not programmed.
    /// </summary>
    public class AccessDeniedCardNotProgrammedEvent : AccessEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedCardNotProgrammedEvent; } }

        public AccessDeniedCardNotProgrammedEvent()
        {
        }

        /// <summary>
        /// Hands the whole map to AccessEventBase; the empty body reads no keys, so subclass and
        /// base expect exactly the same map.
        /// </summary>
        public AccessDeniedCardNotProgrammedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
