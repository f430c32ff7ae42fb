/*
 * Reports that a user's credential changed. It carries the credential type, a card bit length, the
 * card number bytes and a user id. GetObjectData packs these under "CT", "L", "CN" and "UID", and
 * the map constructor reads them back, copying at most 16 card bytes from an array. ToString
 * prints only the details that match the credential type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class UserPinChangedEvent : MessageDataEventBase
    {
        #region Properties and Fields

        public UserCredentialType CredentialType;
        public byte CardBitLength;
        /// <summary>
        /// Starts as an empty array, so an event without a card number still packs and prints one.
        /// </summary>
        public byte[] CardNumber = new byte[0];
        public uint UserId;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.UserPinChangedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public UserPinChangedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            data.Add("CT", (byte)CredentialType);
            data.Add("L", CardBitLength);
            // The byte array is added as is, and the map constructor expects it back as an array
            // of numbers.
            data.Add("CN", CardNumber);
            data.Add("UID", UserId);
        }

        public UserPinChangedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch(((string)key))
                {
                    case "CT":
                        CredentialType = (UserCredentialType)map["CT"].AsByte();
                        break;

                    case "L":
                        CardBitLength = map["L"].AsByte();
                        break;

                    case "CN":
                        // Anything under "CN" that is not an array is ignored, and CardNumber
                        // stays at whatever it held before.
                        if (map["CN"].IsArray)
                        {
                            IList<MessagePackObject> list = map["CN"].AsList();
                            // Copies at most 16 entries; for example, a 20-entry list keeps the
                            // first 16 and a 4-entry list gives 4 bytes.
                            CardNumber = new byte[Math.Min(16, list.Count)];
                            for (int i = 0; i < CardNumber.Length; i++)
                            {
                                // Each entry must be readable as a byte by AsByte.
                                CardNumber[i] = list[i].AsByte();
                            }
                        }
                        break;
                    
                    case "UID":
                        UserId = map["UID"].AsUInt32();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(String.Format("CredentialType={0} ", CredentialType.ToString()));
            // Card credentials show the card bytes and bit length, UserId credentials show the id,
            // and any other type shows only the credential type. BitConverter prints the bytes as
            // hyphen-separated hex, so {0x1A, 0x2B} gives "1A-2B".
            if (CredentialType == UserCredentialType.Card)
            {
                builder.Append(String.Format("CardNumber={0} CardLength={1}bits ", BitConverter.ToString(CardNumber, 0), CardBitLength));
            }
            else if (CredentialType == UserCredentialType.UserId)
            {
                builder.Append(String.Format("UserId={0} ", UserId));
            }
            return String.Format("{0} {1}", base.ToString(), builder.ToString());
        }
    }
}
