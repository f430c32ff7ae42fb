/*
 * Carries a device lockout notice with no fields of its own, so it holds only the base event data,
 * and its data type tag marks it as a lockout on the wire.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// A device locked out its users.
    /// </summary>
    public class DeviceLockoutEvent : MessageDataEventBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceLockoutEvent; } }

        public DeviceLockoutEvent()
            : base()
        {
        }

        /// <summary>
        /// Only the base reads this map, so any extra keys in it are ignored.
        /// </summary>
        public DeviceLockoutEvent(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
