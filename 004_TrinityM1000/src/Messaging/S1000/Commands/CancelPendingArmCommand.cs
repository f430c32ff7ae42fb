/*
 * Cancels a pending arm for the areas chosen by a one-byte bitmask, with a timestamp. It
 * serializes to keys TS and AR after the base entries and is rebuilt from a MessagePack map by the
 * map constructor. The default constructor selects no area, a mask of 0.
 */
using System;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;
using System.Collections.Generic;
namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class CancelPendingArmCommand : MessageDataCommandBase
    {
        [MessagePackIgnore()]
        public override SerializedDataType DataType
        {
            get { return SerializedDataType.CancelPendingArmCommand; }
        }

        public DateTime Timestamp;
        public byte[] Areas = new byte[1];

        public CancelPendingArmCommand()
        {
            Timestamp = DateTime.Now;
            Areas[0] = 0;
        }

        /// <summary>
        /// Turns the area number into a single bit: area 0 gives 0x01 and area 3 gives 0x08. The
        /// shift is done in int and then cast, so area numbers of 8 or more give 0.
        /// </summary>
        public CancelPendingArmCommand(byte areaNumber, int dummy)
        {
            Timestamp = DateTime.Now;
            Areas[0] = (byte)(1 << areaNumber);
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
            // AR goes out as a one-element byte array holding the mask.
            data.Add("AR", new byte[] { Areas[0] });
        }

        public CancelPendingArmCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                string skey = (string)key;
                switch (skey)
                {
                    case "TS":
                        Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                    case "AR":

                        // AR is applied only when it is an array of exactly one element; any other
                        // shape leaves the mask at its prior value, 0 from the field initializer.
                        if (!map["AR"].IsArray)
                            break;

                        IList<MessagePackObject> _alist = map["AR"].AsList();

                        if (_alist.Count != 1)
                            break;

                        Areas[0] = _alist[0].AsByte();
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} Areas={1} TimeStamp={2}",
                base.ToString(), Areas[0].ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }

    }
}
