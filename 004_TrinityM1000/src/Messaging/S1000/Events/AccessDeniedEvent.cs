/*
 * Gives AccessEventBase the AccessDeniedEvent type tag and nothing else; its fields and map
 * parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access denied at a reader.
    /// </summary>
    public class AccessDeniedEvent : AccessEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedEvent; } }

        public AccessDeniedEvent()
        {
        }

        /// <summary>
        /// Hands the whole map to AccessEventBase; the empty body reads no keys of its own.
        /// </summary>
        public AccessDeniedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
