/*
 * Inhibits or uninhibits one input, given by its logical id. GetObjectData writes ID, IS, a
 * derived IHF and TS, and the map constructor reads ID, IS and TS back.
 */
using System;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;
using System.Collections.Generic;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class InhibitInputCommand : MessageDataCommandBase
    {
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.InhibitInputCommand; }
        }

        public DateTime Timestamp;
        public bool Inhibit;
        public ushort LogicalId;

        public InhibitInputCommand()
        {
            Inhibit = false;
            LogicalId = 0;
            Timestamp = DateTime.Now;
        }

        /// <summary>
        /// Stamps the command with the local time at construction, and TS carries that time.
        /// </summary>
        public InhibitInputCommand(ushort logicalId, bool inhibit)
        {

            Inhibit = inhibit;
            LogicalId = logicalId;
            Timestamp = DateTime.Now;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            data.Add("ID", LogicalId);
            data.Add("IS", Inhibit);
            // IHF is derived from Inhibit: all sixteen bits set (0xFFFF) when inhibiting and 0
            // otherwise, so every alarm type is covered at once. It is not read back, because
            // Inhibit alone carries the state.
            data.Add("IHF", (Inhibit ? (ushort)0xFFFF : (ushort)0x0000));
            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so a map lacking TS leaves
        /// Timestamp at default(DateTime), and a missing ID or IS leaves 0 or false.
        /// </summary>
        public InhibitInputCommand(MessagePackObjectDictionary map)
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
                        Inhibit = map["IS"].AsBoolean();
                        break;
                    case "TS":
                        Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} State={1} Timestamp={2}",
                base.ToString(), ((Inhibit) ? "Inhibit" : "Uninhibit"), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
