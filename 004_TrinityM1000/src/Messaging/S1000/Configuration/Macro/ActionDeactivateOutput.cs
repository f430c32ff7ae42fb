/*
 * Describes a macro action that deactivates an output, keeping only an output logical id in the
 * low 16 bits of ActionParameter1.
 */
using System;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// ActionDeactivateOutput action
    /// </summary>
    public class ActionDeactivateOutput : MacroActionBase
    {
		#region Constructor
		
        public ActionDeactivateOutput()
        {
            Reset(MacroActionType.DeactivateOutput);

            LogicalId = 0;
        }

		#endregion
		
		#region Properties
		
        public UInt16 LogicalId
        {
            get { return (UInt16)(ActionParameter1 & 0xffff); }
            set
            {
                UInt32 actionParameter = ActionParameter1;
                // Only the low half is cleared before the id is OR-ed in, so any high-half bits
                // already in ActionParameter1, such as a value loaded by deserialization, are
                // kept.
                actionParameter &= 0xffff0000;
                actionParameter |= value;
                ActionParameter1 = actionParameter;
            }
        }

		#endregion
		
		#region Serialization

		public override string ToString()
        {
            return string.Format("{0} LogicalId={1}",
                                 base.ToString(), LogicalId);
        }

        #endregion
    }
}
