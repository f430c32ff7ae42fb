/*
 * Gives AccessEventBase the AccessDeniedAntipassbackEvent type tag and nothing else; every field
 * and all map parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access denied at a reader: antipassback violation.
    /// </summary>
    public class AccessDeniedAntipassbackEvent : AccessEventBase
    {
        /// <summary>
        /// MsgPack skips this member when serializing, so the tag comes from the class itself
        /// rather than from the data.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessDeniedAntipassbackEvent; } }

        public AccessDeniedAntipassbackEvent()
        {
        }

        public AccessDeniedAntipassbackEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
