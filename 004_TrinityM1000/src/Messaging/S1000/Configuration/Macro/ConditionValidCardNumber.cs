/*
 * A macro condition of type ValidCardNumber holding a card number and its bit length, which it
 * writes and reads as the condition's node id in MessagePack. SerializeNodeId packs a three-entry
 * map with the keys CT, L and CN. DeserializeNodeId reads those keys in any order, then discards
 * the card data unless CT named the Card credential type, including when CT is missing.
 */
using System;
using MsgPack;
using MsgPack.Serialization;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ConditionValidCardNumber : MacroConditionBase
    {
        private byte bitLength;
        /// <summary>
        /// Holds up to 16 bytes of card number. DeserializeNodeId fills this same array in place,
        /// and replaces it with a new one only when the credential type does not match.
        /// </summary>
        private byte[] cardNumber = new byte[16];
        public ConditionValidCardNumber()
        {
            Reset(MacroConditionType.ValidCardNumber);
        }
        
        /// <summary>
        /// Card number.
        /// </summary>
        public byte[] CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        /// <summary>
        /// Card bits length.
        /// </summary>
        public byte BitLength
        {
            get { return bitLength; }
            set { bitLength = value; }
        }

        internal override void SerializeNodeId(MsgPack.Packer packer)
        {
            // The header count must match the three key-value pairs packed below, or a reader will
            // mis-parse the data that follows.
            packer.PackMapHeader(3);

            // Credential type
            packer.PackString("CT");
            packer.Pack((byte)UserCredentialType.Card);

            // Bits length
            packer.PackString("L");
            packer.Pack(BitLength);

            // Card number
            packer.PackString("CN");
            packer.PackArray(CardNumber);
        }

        internal override void DeserializeNodeId(MessagePackObjectDictionary map)
        {
            UserCredentialType credentialType = UserCredentialType.Unknown;

            // Credential type
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "CT":
                        credentialType = (UserCredentialType)map["CT"].AsByte();
                        break;

                    // Bits length
                    case "L":
                        bitLength = map["L"].AsByte();
                        break;

                    // Card number
                    case "CN":
                        {
                            if (map["CN"].IsArray)
                            {
                                // The buffer is zeroed first so that a shorter number leaves no
                                // bytes from an earlier one. For example, a 4-byte list fills
                                // indexes 0 to 3 and leaves 4 to 15 at 0, and items past the
                                // sixteenth are dropped.
                                Array.Clear(cardNumber, 0, cardNumber.Length);
                                var l = map["CN"].AsList();
                                int idx = 0;
                                foreach (var item in l)
                                {
                                    cardNumber[idx++] = item.AsByte();
                                    if (idx >= cardNumber.Length)
                                        break;
                                }
                            }
                        }
                        break;
                }
            }

            // If credential type is not expected then clear fields
            if (credentialType != UserCredentialType.Card)
            {
                // Bits length
                bitLength = 0;

                // Card number
                cardNumber = new byte[16];
            }
        }


        public override string ToString()
        {
            // A null card number, which the setter allows, prints NotSet. Otherwise BitConverter
            // gives hyphen-separated hex pairs such as 01-A2-00.
            return string.Format("{0} CardNumber={1} BitLength={2}", base.ToString(), cardNumber == null ? "NotSet" : BitConverter.ToString(cardNumber), bitLength.ToString());
        }

    }
}
