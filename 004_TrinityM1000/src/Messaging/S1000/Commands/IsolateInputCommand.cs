/*
 * Isolates or de-isolates one input for a duration. GetObjectData writes ID, IS, a derived ISF, DT
 * and TS, and the map constructor restores the id, state, duration and time from those keys in any
 * order.
 */
using System;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;
using System.Collections.Generic;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class IsolateInputCommand : MessageDataCommandBase
    {
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.IsolateInputCommand; }
        }

        public DateTime Timestamp;
        public bool Isolate;
        public ushort LogicalId;
        public ushort Duration;

        public IsolateInputCommand()
        {
            Isolate = false;
            LogicalId = 0;
            Duration = 0;
            Timestamp = DateTime.Now;
        }

        /// <summary>
        /// Stamps the local time at construction; GetObjectData converts that local time for TS.
        /// </summary>
        public IsolateInputCommand(ushort logicalId, bool isolate, ushort duration)
        {

            Isolate = isolate;
            LogicalId = logicalId;
            Duration = duration;
            Timestamp = DateTime.Now;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            data.Add("ID", LogicalId);
            data.Add("IS", Isolate);
            // ISF follows Isolate: 0xFFFF, every bit, when isolating and 0 when de-isolating, so
            // one command covers all alarm types. The receiving constructor ignores ISF and
            // rebuilds the state from IS.
            data.Add("ISF", (Isolate ? (ushort)0xFFFF : (ushort)0x0000));
            data.Add("DT", Duration);
            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
        }

        /// <summary>
        /// The parameterless constructor is not run here, so a map lacking TS leaves Timestamp at
        /// default(DateTime), and a missing DT leaves Duration 0.
        /// </summary>
        public IsolateInputCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                string skey = (string)key;
                switch (skey)
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "IS":
                        Isolate = map["IS"].AsBoolean();
                        break;
                    case "DT":
                        Duration = map["DT"].AsUInt16();
                        break;
                    case "TS":
                        Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                }
            }
        }

        public override string ToString()
        {
            // Logs the state as Isolate or Deisolate, with the duration and time; the logical id
            // is not part of the text.
            return string.Format("{0} State={1} Duration={2} Timestamp={3}",
                base.ToString(), ((Isolate) ? "Isolate" : "Deisolate"), Duration, Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
