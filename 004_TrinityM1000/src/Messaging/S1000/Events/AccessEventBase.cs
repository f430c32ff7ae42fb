/*
 * Holds the fields that every access event shares and converts them to and from MessagePack form
 * under short keys. GetObjectData appends them after the base fields. The map constructor reads
 * them back by key, so entries may come in any order. Unknown keys are skipped, and a field whose
 * key is absent keeps its default.
 */
using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Base of the events that report an access at a reader (who, with which credential, where).
    /// </summary>
    public class AccessEventBase : MessageDataEventBase
    {
        public UserCredentialType CredentialType;
        public UInt32 UserId;
        /// <summary>
        /// This starts as 16 zero bytes. The map constructor swaps it for an array as long as the
        /// received list, so its length is not fixed at 16.
        /// </summary>
        public byte[] CardNumber = new byte[16];
        public ushort ReaderLogicalId;
        public ushort DoorLogicalId;
        public ushort AreaLogicalId;

        public AccessEventBase()
        {
        }

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so no base class may use these
        /// six keys.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            // The credential type is written as a byte, which matches the AsByte read in the map
            // constructor.
            data.Add("CT", (byte)CredentialType);
            data.Add("UID", UserId);
            data.Add("CN", CardNumber);
            data.Add("RID", ReaderLogicalId);
            data.Add("DID", DoorLogicalId);
            data.Add("AID", AreaLogicalId);
        }

        public AccessEventBase(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var item in map.Keys)
            {
                switch ((string)item)
                {
                    case "CT": { CredentialType = (UserCredentialType)map["CT"].AsByte(); break; };
                    case "UID": { UserId = map["UID"].AsUInt32(); break; };
                    case "CN":
                        {
                            // For example, CN received as [1, 2, 3] gives a three-byte CardNumber.
                            var cardBytes = map["CN"].AsList();
                            CardNumber = new byte[cardBytes.Count];
                            for (int index = 0; index < cardBytes.Count; index++)
                            {
                                CardNumber[index] = cardBytes[index].AsByte();
                            }
                            break;
                        };
                    case "RID": { ReaderLogicalId = map["RID"].AsUInt16(); break; };
                    case "DID": { DoorLogicalId = map["DID"].AsUInt16(); break; };
                    case "AID": { AreaLogicalId = map["AID"].AsUInt16(); break; };
                }
            }
        }

        public override string ToString()
        {
            // The card number is left out of this text.
            return string.Format("{0} CredentialType={1} UserId={2} Reader={3} Door={4} Area={5}", base.ToString(), CredentialType, UserId, ReaderLogicalId, DoorLogicalId, AreaLogicalId);
        }
    }
}
