/*
 * Signals that the controller's clock was changed; it adds no fields of its own, so serialization
 * and the map constructor rely entirely on the base class.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// The controller's time was changed.
    /// </summary>
    public class TimeChangeEvent : MessageDataEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.TimeChangeEvent; } }

        public TimeChangeEvent()
            : base()
        {
        }

        public TimeChangeEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
