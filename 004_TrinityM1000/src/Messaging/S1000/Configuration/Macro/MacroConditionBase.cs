/*
 * Base for macro conditions, holding the condition type, raw parameter, sub-condition and node id,
 * plus the logical settings that join conditions together. The parameter and node id are
 * serialized as one-entry MessagePack maps keyed "P" and "I". Subclasses can override the node-id
 * methods to carry other data in that slot.
 */
using System;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// Base class for macro conditions
    /// </summary>
    public class MacroConditionBase
    {
		#region Properties
		
        private MacroConditionType type;
        public MacroConditionType Type
        {
            get { return type; }
            private set { type = value; }
        }

        public UInt32 ConditionParameter{ get; internal set; }
        public byte SubCondition{ get; internal set; }
        public UInt16 NodeId{ get; internal set; }

        public MacroConditionParenthesisEnum Parenthesis { get; set; }
        public MacroConditionOperatorEnum Operator { get; set; }
        public bool NegateStatement { get; set; }
        public MacroConditionTriggerEnum Trigger { get; set; }

        /// <summary>
        /// Sets the defaults: no parenthesis, the Then operator, no negation, edge triggered, and
        /// zero node id, parameter and sub-condition.
        /// </summary>
        protected void Reset(MacroConditionType conditionType)
        {
            Type = conditionType;
            Parenthesis = MacroConditionParenthesisEnum.NoParanethesis;
            NodeId = 0;
            ConditionParameter = 0;
            SubCondition = 0;
            Operator = MacroConditionOperatorEnum.Then;
            NegateStatement = false;
            Trigger = MacroConditionTriggerEnum.EdgeTriggered;
        }
		
		#endregion

       #region Serialization

        /// <summary>
        /// Writes {"P": ConditionParameter}; SubCondition and the Parenthesis, Operator,
        /// NegateStatement and Trigger settings are not written by either serializer here.
        /// </summary>
        internal virtual void SerializeParameter(Packer packer)
        {
			packer.PackMapHeader(1);
            packer.PackString("P");
            packer.Pack(ConditionParameter);	
        }

        internal virtual void DeserializeParameter(MessagePackObjectDictionary map)
        {
			foreach (string fieldName in map.Keys) 
			{
				switch (fieldName)
				{
				case "P": ConditionParameter = map["P"].AsUInt32(); break;
				}
			}
		}

        internal virtual void SerializeNodeId(Packer packer)
        {
			packer.PackMapHeader(1);
            packer.PackString("I");
            packer.Pack(NodeId);
        }

        internal virtual void DeserializeNodeId(MessagePackObjectDictionary map)
        {
			foreach (string fieldName in map.Keys) 
			{
				switch (fieldName)
				{
				case "I": NodeId = map["I"].AsUInt16(); break;
				}
			}
		}

		#endregion
	
        public override string ToString()
        {
            return string.Format("Condition {0} Negate={1} Trigger={2} Operator={3}",
                                 Type.ToString(), (NegateStatement ? "Yes" : "No"), Trigger.ToString(), Operator.ToString());
        }
    }
}
