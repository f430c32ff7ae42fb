/*
 * Describes a macro action that activates an output for a time. It packs an output logical id and
 * a duration into the single 32-bit ActionParameter1 inherited from MacroActionBase, which is the
 * value that gets serialized.
 */
using System;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// ActionActivateOutput action
    /// </summary>
    public class ActionActivateOutput : MacroActionBase
    {
		#region Constructor

        public ActionActivateOutput()
        {
            // Reset must run first: it sets Type and zeroes both parameters, and the property
            // setters below read, modify and write ActionParameter1.
            Reset(MacroActionType.ActivateOutput);

            LogicalId = 0;
            Duration = 0;
        }
	    
		#endregion
		 
		#region Properties
		
		public UInt16 LogicalId
        {
            // The low 16 bits hold the logical id, so an ActionParameter1 of 0x0005000A gives
            // LogicalId 10 and Duration 5.
            get { return (UInt16)(ActionParameter1 & 0xffff); }
            set
            {
                UInt32 actionParameter = ActionParameter1;
                // Only the low half is cleared before the id is OR-ed in, so the duration in the
                // high half is kept.
                actionParameter &= 0xffff0000;
                actionParameter |= value;
                ActionParameter1 = actionParameter;
            }
        }

        /// <summary>
        /// Duration (seconds)
        /// </summary>
        public UInt16 Duration
        {
            // The high 16 bits hold the duration; they are masked and shifted down into the UInt16
            // range.
            get { return (UInt16)((ActionParameter1 & 0xffff0000) >> 16); }
            set
            {
                UInt32 actionParameter = ActionParameter1;
                // Clearing the high half first keeps LogicalId intact while the new duration is
                // shifted into bits 16 to 31.
                actionParameter &= 0x0000ffff;
                actionParameter |= (UInt32)(value << 16);
                ActionParameter1 = actionParameter;
            }
        }

        #endregion
		
		#region Serialization

		public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Duration=[{2} second(s)]",
                                 base.ToString(), LogicalId, Duration.ToString());
        }

        #endregion
    }
}
