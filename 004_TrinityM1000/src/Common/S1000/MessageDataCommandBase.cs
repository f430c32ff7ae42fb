using System;
using System.Collections.Generic;
using MsgPack;
using LORVEVIK.Embedded.Common;
using LORVEVIK.Embedded.Messaging.S1000.Utils;

namespace LORVEVIK.Embedded.Common.S1000
{
    public class MessageDataCommandBase : MessageDataBase
    {
        public UInt64 CommandId { get; set; }

        public MessageDataCommandBase() : base()
        { 
            // Each newly built command takes the next ID from the shared generator.
            this.CommandId = StaticIDGenerator.GenNextCommandID();
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            /* CommandID is a special data type as it is wrapped in its own structure in the stream */
            
        }

        public MessageDataCommandBase(MessagePackObjectDictionary map) : base(map)
        {
            // Commands rebuilt from a map always get CommandId 0; no ID is read from the map here.
            this.CommandId = 0;
        }

        public override string ToString()
        {
            return string.Format("{0} CommandId={1}", base.ToString(), CommandId);
        }
    }
}
