using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access denied at a reader: the access rights of the card are suspended.
    /// </summary>
    public class AccessDeniedCardAccessRightsSuspendedEvent : AccessEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedCardAccessRightsSuspendedEvent; } }

        public AccessDeniedCardAccessRightsSuspendedEvent()
        {
        }

        /// <summary>
        /// Adds no fields of its own: the whole map is handed to AccessEventBase, and only DataType
        /// distinguishes this event.
        /// </summary>
        public AccessDeniedCardAccessRightsSuspendedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
