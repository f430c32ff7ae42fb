using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access granted at a reader but the door was not opened.
    /// </summary>
    public class AccessNotTakenEvent : AccessEventBase
    {
        /// <summary>
        /// DataType is fixed per class and not serialized, so the enum value alone tells this event
        /// apart.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessNotTakenEvent; } }

        public AccessNotTakenEvent()
        {
        }

        /// <summary>
        /// No fields of its own: AccessEventBase decodes the whole map.
        /// </summary>
        public AccessNotTakenEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
