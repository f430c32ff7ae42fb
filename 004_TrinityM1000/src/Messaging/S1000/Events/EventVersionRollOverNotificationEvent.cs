/*
 * Signals that the controller's event version counter rolled over. It carries only the base event
 * data, and its data type tag identifies the notice on the wire.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// The controller's event version counter rolled over.
    /// </summary>
    public class EventVersionRollOverNotificationEvent : MessageDataEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.EventVersionRollOverNotificationEvent; } }

        public EventVersionRollOverNotificationEvent()
            : base()
        {
        }

        /// <summary>
        /// Only the base reads this map, so any extra keys in it are ignored.
        /// </summary>
        public EventVersionRollOverNotificationEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
