/*
 * Base class for status messages that adds an EventId. S1000MessageCollection.GetMessages builds
 * the object through the map constructor and then sets EventId from the payload's second array
 * item; ToString appends it to the base text.
 */
namespace LORVEVIK.Embedded.Common.S1000
{
using MsgPack;
    using System.Collections.Generic;
    using LORVEVIK.Embedded.Messaging.S1000;

    public class MessageDataStatusBase : MessageDataBase
    {
        public ulong EventId { get; set; }
        public MessageDataStatusBase()
            : base()
        {
            this.EventId = default(ulong);
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
        }

        public MessageDataStatusBase(MessagePackObjectDictionary map)
        {
            this.EventId = default(ulong);
        }

        public override string ToString()
        {
            return string.Format("{0} EventId={1}", base.ToString(), this.EventId);
        }
    }
}
