/*
 * A command response message whose only addition is its fixed data type tag. It is built either
 * empty or from a received MessagePack map, which the base class reads.
 */
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.CommandResponses
{
    /// <summary>
    /// General response of the controller to a command.
    /// </summary>
    public class GeneralCommandResponse : MessageDataCommandBase
    {
        /// <summary>
        /// The tag comes from the class itself, so it is kept out of the serialized fields.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.GeneralCommandResponse; } }

        public GeneralCommandResponse()
        {
        }

        public GeneralCommandResponse(MessagePackObjectDictionary map)
            : base(map)
        {
        }
    }
}
