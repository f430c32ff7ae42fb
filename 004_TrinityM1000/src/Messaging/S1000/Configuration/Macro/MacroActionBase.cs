/*
 * Base for macro actions, holding the action type, the enable flags and two raw 32-bit parameters.
 * Each parameter is written and read as a one-entry MessagePack map keyed "P". Subclasses expose
 * typed views over these parameters through their own properties.
 */
using System;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    //
    // Base class for macro actions
    //
    public class MacroActionBase
    {
		#region Properties
		
        public bool Enabled { get; set; }
        public bool PeerToPeer { get; set; }		
        public MacroActionType Type { get; private set; }
        /// <summary>
        /// The setter is protected, so outside code changes this only through subclass properties
        /// or deserialization.
        /// </summary>
        public UInt32 ActionParameter1 { get; protected set; }
        public UInt32 ActionParameter2 { get; protected set; }
		
		#endregion
		
		#region Serialization
		
        /// <summary>
        /// Subclass constructors call this to set their Type and clear the flags and both
        /// parameters before applying their own defaults.
        /// </summary>
        protected void Reset(MacroActionType actionType)
        {
            Type = actionType;
            Enabled = false;
            PeerToPeer = false;
            ActionParameter1 = 0;
            ActionParameter2 = 0;
        }

        internal virtual void SerializeParameter1(Packer packer)
        {
            packer.PackMapHeader(1);
            packer.PackString("P");
            packer.Pack(ActionParameter1);
        }

        internal virtual void DeserializeParameter1(MessagePackObjectDictionary map)
        {
			// Keys other than P are ignored, and a map without P leaves the parameter unchanged.
			foreach (string fieldName in map.Keys) 
			{
				switch (fieldName)
				{
				case "P": ActionParameter1 = map["P"].AsUInt32(); break;
				}
			}
        }

        internal virtual void SerializeParameter2(Packer packer)
        {
            packer.PackMapHeader(1);
            packer.PackString("P");
            packer.Pack(ActionParameter2);
        }

        internal virtual void DeserializeParameter2(MessagePackObjectDictionary map)
        {
			foreach (string fieldName in map.Keys) 
			{
				switch (fieldName)
				{
				case "P": ActionParameter2 = map["P"].AsUInt32(); break;
				}
			}
        }
	
		#endregion
		
        /// <summary>
        /// Subclasses prefix their own fields with this text through base.ToString().
        /// </summary>
        public override string ToString()
        {
            return string.Format("Action {0} Enabled={1}",
                                 Type.ToString(), (Enabled ? "Yes" : "No"));
        }
    }
}
