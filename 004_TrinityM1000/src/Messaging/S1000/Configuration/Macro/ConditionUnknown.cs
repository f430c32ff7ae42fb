/*
 * Holds a macro condition by its raw 16-bit type code, passing it to the base Reset as a
 * MacroConditionType and printing it with the node id, parameter and sub-condition.
 */
using System;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// ConditionUnknown condition
    /// </summary>
    public class ConditionUnknown : MacroConditionBase
    {
        private ushort conditionType;

        public ConditionUnknown(ushort conditionType)
        {
            Reset((MacroConditionType)conditionType);
            // Kept as a ushort so that ToString prints the number rather than an enum name.
            this.conditionType = conditionType;
        }

        #region Serialization
        
		public override string ToString()
        {
            return string.Format("UnknownCondition Type={0} NodeId={1} Parameter={2} SubCondition={3}",
                                 conditionType, NodeId, ConditionParameter, SubCondition);
        }

        #endregion
    }
}
