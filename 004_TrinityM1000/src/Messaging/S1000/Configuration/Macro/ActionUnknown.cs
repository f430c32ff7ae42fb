/*
 * Holds a macro action by its raw 16-bit type code, passing it to the base Reset as a
 * MacroActionType and printing it with both action parameters.
 */
using System;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ActionUnknown : MacroActionBase
    {
		#region Fields
		
		private UInt16 actionType;
		
		#endregion
		
        public ActionUnknown(UInt16 actionType)
        {
            Reset((MacroActionType)actionType);
            // Any code casts to the enum without error, and the raw number is kept for ToString.
            this.actionType = actionType;
        }

        #region Serialization
        
		public override string ToString()
        {
            return string.Format("UnknownAction Type={0} Parameter1={1} Parameter2={2}",
                                 actionType, ActionParameter1, ActionParameter2);
        }
        #endregion
    }
}
