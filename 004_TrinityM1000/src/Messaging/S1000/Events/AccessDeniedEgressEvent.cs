/*
 * Gives AccessEventBase the AccessDeniedEgressEvent type tag and nothing else; its fields and map
 * parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Egress (request to exit) access denied at a door.
    /// </summary>
    public class AccessDeniedEgressEvent : AccessEventBase
    {
        /// <summary>
        /// MsgPack skips this member when serializing, so the tag is fixed by the class and never
        /// read from data.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedEgressEvent; } }

        public AccessDeniedEgressEvent()
        {
        }

        public AccessDeniedEgressEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
