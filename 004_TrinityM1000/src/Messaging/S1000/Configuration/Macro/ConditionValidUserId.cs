/*
 * A macro condition of type ValidUserId holding one user id, which it writes and reads as the
 * condition's node id in MessagePack. SerializeNodeId packs a two-entry map: CT set to the UserId
 * credential type, and UID. DeserializeNodeId reads both keys in any order, then resets the id to
 * 0 unless CT named UserId, including when CT is missing.
 */
using MsgPack.Serialization;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ConditionValidUserId : MacroConditionBase
    {
        private uint userId = 0;
        public ConditionValidUserId()
        {
            Reset(MacroConditionType.ValidUserId);
        }
        /// <summary>
        /// User Id.
        /// </summary>
        public uint UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        internal override void SerializeNodeId(MsgPack.Packer packer)
        {
            // The header count of 2 must match the two pairs packed below.
            packer.PackMapHeader(2);

            // Credential type
            packer.PackString("CT");
            packer.Pack((byte)UserCredentialType.UserId);

            // User Id
            packer.PackString("UID");
            packer.Pack(UserId);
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

                    // User Id
                    case "UID":
                        // The id is kept as read and checked only after the loop, because CT may
                        // arrive after UID.
                        userId = map["UID"].AsUInt32();
                        break;
                }
            }

            // If User Id type is not expected then clear fields
            if (credentialType != UserCredentialType.UserId)
            {
                // User Id
                userId = 0;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} UserId={1}", base.ToString(), userId);
        }

    }
}
