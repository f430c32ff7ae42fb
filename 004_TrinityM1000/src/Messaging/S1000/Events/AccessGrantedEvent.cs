/*
 * Gives AccessEventBase the AccessGrantedEvent type tag and nothing else; its fields and map
 * parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access granted at a reader.
    /// </summary>
    public class AccessGrantedEvent : AccessEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessGrantedEvent; } }

        public AccessGrantedEvent()
        {
        }

        /// <summary>
        /// Hands the whole map to AccessEventBase; the empty body reads no keys of its own.
        /// </summary>
        public AccessGrantedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
