/*
 * Signals that a pulse count input changed; it adds no fields, so both constructors only defer to
 * the base class and the event carries nothing but the base data and its DataType.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// A pulse count input changed.
    /// </summary>
    public class PulseCountInputChangedEvent : MessageDataEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.PulseCountInputChangedEvent; } }

        public PulseCountInputChangedEvent()
            : base()
        {
        }

        public PulseCountInputChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
