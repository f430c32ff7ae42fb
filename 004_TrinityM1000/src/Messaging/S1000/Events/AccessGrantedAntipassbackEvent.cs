/*
 * Gives AccessEventBase the AccessGrantedAntipassbackEvent type tag and nothing else; its fields
 * and map parsing are inherited unchanged.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Access granted at a reader despite an antipassback violation.
    /// </summary>
    public class AccessGrantedAntipassbackEvent : AccessEventBase
    {
        /// <summary>
        /// MsgPack skips this member when serializing, so the tag is fixed by the class and never
        /// read from the incoming data.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AccessGrantedAntipassbackEvent; } }

        public AccessGrantedAntipassbackEvent()
        {
        }

        public AccessGrantedAntipassbackEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
