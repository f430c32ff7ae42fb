/*
 * Acknowledges a subscription with a timestamp and an optional requested poll timeout, and
 * converts it to and from MessagePack maps under TS and RPOL. A timeout of 0 stands for none
 * requested. GetObjectData does not write it and ToString does not print it, and a map without
 * RPOL parses back to 0.
 */
using System;
using LORVEVIK.Embedded.Common;
using MsgPack;
using MsgPack.Serialization;
using System.Text;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class SubscriptionAcknowledgeCommand : MessageDataCommandBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.SubscriptionAcknowledgeCommand; } }

        public DateTime Timestamp = DateTime.Now;
        public ushort RequestedPollTimeout = 0;

        public SubscriptionAcknowledgeCommand() { }

        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());   // DateTime
            // For example, a RequestedPollTimeout of 30 adds RPOL=30, while 0 leaves the key out.
            // A receiver therefore sees an explicit 0 the same as no value.
            if(RequestedPollTimeout > 0) data.Add("RPOL", RequestedPollTimeout);   // Requested poll timeout
        }
        #endregion Json
        
        #region Serialization
        public SubscriptionAcknowledgeCommand(MessagePackObjectDictionary map) : base(map)
        {
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "TS":      // Timestamp
                        Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;
                    case "RPOL":      // Requested poll timeout
                        RequestedPollTimeout = map["RPOL"].AsUInt16();
                        break;
                }
            }
        }
        #endregion Serialization

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("{0} Timestamp={1}", base.ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss")));
            // The timeout is appended only when it is nonzero, matching what GetObjectData sends.
            if(RequestedPollTimeout > 0) sb.Append(string.Format(" RequestedPollTimeout={0}", RequestedPollTimeout));
            return sb.ToString();
        }
    }
}
