/*
 * Base class for configuration messages, whose extended id is ConfigurationId. New instances take
 * it from the command id generator; received instances get it from Deserialize.
 */
using System;
using MsgPack;
using LORVEVIK.Embedded.Common;
using LORVEVIK.Embedded.Messaging.S1000.Utils;

namespace LORVEVIK.Embedded.Common.S1000
{
    public class MessageDataConfigurationBase : MessageDataBase
    {        
        public UInt64 ConfigurationId { get; set; }

        public MessageDataConfigurationBase() : base()
        {
            ConfigurationId = StaticIDGenerator.GenNextCommandID();
        }

        public MessageDataConfigurationBase(MessagePackObjectDictionary map)
            : base(map)
        {
            // Zero is kept only until Deserialize overwrites it with the id at array position 1.
            this.ConfigurationId = 0;
        }
        public override string ToString()
        {
            return string.Format("{0} ConfigurationId={1}", base.ToString(), ConfigurationId);
        }
    }
}
