/*
 * Describes a macro condition on a valid double badge of a specific card. The condition's node-id
 * slot carries a credential map of type, bit length and card number instead of the plain node id.
 */
using System;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// ConditionValidCardDoubleBadge condition
    /// </summary>
    public class ConditionValidCardDoubleBadge : MacroConditionBase
    {
		#region Fields

        private byte bitLength;
        /// <summary>
        /// This defaults to 16 bytes; deserialization fills it in place and zero-pads when fewer
        /// bytes arrive.
        /// </summary>
        private byte[] cardNumber = new byte[16];

        #endregion
		
		#region Constructor

        public ConditionValidCardDoubleBadge()
        {
            Reset(MacroConditionType.ValidCardDoubleBadge);
        }

        #endregion
		
		#region Properties
		
		public byte[] CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        public byte BitLength
        {
            get { return bitLength; }
            set { bitLength = value; }
        }
					
		#endregion
		
		#region Serialization

		internal override void SerializeNodeId(MsgPack.Packer packer)
		{
            // Writes three keys: CT, always the Card credential type; L, the bit length; and CN,
            // the card bytes written through PackArray.
            packer.PackMapHeader(3);
            packer.PackString("CT");
            packer.Pack((byte)UserCredentialType.Card);
            packer.PackString("L");
            packer.Pack(BitLength);
            packer.PackString("CN");
            packer.PackArray(CardNumber);
		}

		internal override void DeserializeNodeId(MessagePackObjectDictionary map)
		{
            UserCredentialType credentialType = UserCredentialType.Unknown;
            foreach (string fieldName in map.Keys)
            {
                switch (fieldName)
                {
                    case "CT": credentialType = (UserCredentialType)map["CT"].AsByte(); break;
                    case "L": bitLength = map["L"].AsByte(); break;
                    case "CN": 
                        // A CN value that is not an array is ignored and the previous card number
                        // is kept.
                        if (map["CN"].IsArray)
                        {
                            // The array is cleared first so bytes from an earlier, longer value do
                            // not survive; at most cardNumber.Length bytes are copied and any
                            // extra ones are ignored.
                            Array.Clear(cardNumber, 0, cardNumber.Length);
                            var cn = map["CN"].AsList();
                            int pos = 0;
                            foreach (var b in cn)
                            {
                                cardNumber[pos++] = b.AsByte();
                                if (pos >= cardNumber.Length)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
		
            // This check runs after the loop so key order does not matter; a missing CT, or any
            // type other than Card, discards the read length and card number.
            if (credentialType != UserCredentialType.Card)
            {
                bitLength = 0;
                cardNumber = new byte[16];
            }
        }

        public override string ToString()
        {
            return string.Format("{0} CardNumber={1} BitLength={2}",
                                 base.ToString(), (cardNumber == null ? "NotSet" : BitConverter.ToString(cardNumber)),
                                 bitLength.ToString());
        }

        #endregion
    }
}
