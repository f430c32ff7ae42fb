/*
 * Asks the controller to restart into a chosen bank. GetObjectData writes BK, a fixed RK value and
 * TS after the base entries. The map constructor restores the bank and the time and checks RK
 * against the same fixed value.
 */
using System;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;
using MsgPack.Serialization;
using System.Collections.Generic;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class RestartControllerCommand : MessageDataCommandBase
    {
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.RestartControllerCommand; }
        }
        public DateTime Timestamp;
        /// <summary>
        /// Read-only and the same for every instance, so the sending side and the receiving side
        /// compare against one constant.
        /// </summary>
        public uint Key { get { return 1437226369u; } }
        public BankNumberType BankNumber;


        public RestartControllerCommand()
        {
            Timestamp = DateTime.Now;
            // The default target is RestartToLatest.
            BankNumber = BankNumberType.RestartToLatest;
        }

        public RestartControllerCommand(BankNumberType bankType)
        {
            Timestamp = DateTime.Now;
            BankNumber = bankType;
        }


        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // The bank enum is sent as a single byte and cast back on receive, so its values must
            // fit in 0 to 255.
            data.Add("BK", (byte)BankNumber);
            data.Add("RK", Key);

            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
        }

        public RestartControllerCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                string skey = (string)key;
                switch (skey)
                {
                    case "BK":
                        BankNumber = (BankNumberType)map["BK"].AsByte();
                        break;
                    case "RK":
                        // A map whose RK differs from Key makes construction throw, so no command
                        // object is produced; a map with no RK skips this check.
                        if (map["RK"].AsUInt32() != Key)
                        {
                            throw new Exception("Invalid key!");
                        }
                        break;
                    case "TS":
                        Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} Timestamp={1}",
                base.ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }

    }

}
