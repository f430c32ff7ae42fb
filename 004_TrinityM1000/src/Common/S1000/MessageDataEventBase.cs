/*
 * Base class for event messages. It carries EventId as the extended id and a Timestamp that is
 * sent under the data key TS. New events take the next event id and the current local time.
 * Received events start at zero and the current time, then read TS from the map, and Deserialize
 * later fills in EventId.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common;
using LORVEVIK.Embedded.Messaging.S1000.Utils;
using LORVEVIK.Embedded.Messaging.S1000;

namespace LORVEVIK.Embedded.Common.S1000
{
    public class MessageDataEventBase : MessageDataBase
    {
        public UInt64 EventId { get; set; }
        public DateTime Timestamp { get; set; }
       
        public MessageDataEventBase() : base() 
        {
            EventId = StaticIDGenerator.GenNextEventID();
            Timestamp = DateTime.Now;
        }

        /// <summary>
        /// Subclasses that call base get TS added here, so they must not add TS themselves.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("TS", Embedded.Messaging.DateTimeUtils.ToLorvevikTimeFromLocal(this.Timestamp));
        }
        public MessageDataEventBase(MessagePackObjectDictionary map) : base(map)
        {
            this.EventId = 0;
            // The current time remains the timestamp when the map has no TS key.
            this.Timestamp = DateTime.Now;//unknown
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "TS":
                        UInt32 EventTimestamp = map["TS"].AsUInt32();
                        Timestamp = Embedded.Messaging.DateTimeUtils.FromLorvevikTime(EventTimestamp);
                        break;
                }
            }            
        }

        /// <summary>
        /// Defaults that subclasses can override; both are kept out of the MsgPack members.
        /// </summary>
        [MessagePackIgnore]
        public virtual EventGradeType Grade { get { return Embedded.Messaging.S1000.EventGradeType.GeneralInformation; } }

        [MessagePackIgnore]
        public virtual UInt16 InformativeLogicalId { get { return 0; } }
        
        public override string ToString()
        {
            return string.Format("{0} EventId={1} Timestamp=[{2}]",
                                 base.ToString(),
                                 this.EventId, 
                                 this.Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
