using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// Activate Output On Input Active 0x1042 (save output state prior so input restore action)
    /// 
    /// 0x04 0x42 X X Y Y Y Y 0x00 0x00
    /// 
    /// XX = LogicalID
    /// </summary>
    public class ActionActivateOutputOnInputActive : MacroActionBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ActionActivateOutputOnInputActive()
        {
            // The type goes to Reset before LogicalId is written. LogicalId lives inside
            // ActionParameter1, so it is set here only after Reset.
            Reset(MacroActionType.ActivateOutputOnInputActive);
            LogicalId = 0;
        }

        /// <summary>
        /// Logical id of output
        /// </summary>
        public UInt16 LogicalId
        {
            get
            {
                // Only the low 16 bits are the id. Anything in the upper half of ActionParameter1
                // is ignored on read.
                return (UInt16)(ActionParameter1 & 0xffff);
            }
            set
            {
                // The high 16 bits of ActionParameter1 are kept. For example, 0xABCD0000 with
                // LogicalId 0x0012 becomes 0xABCD0012.
                UInt32 temp = ActionParameter1;
                temp &= 0xffff0000;                 //  clear the old Logical Id
                temp |= value;
                ActionParameter1 = temp;
            }
        }

        /// <summary>
        /// returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return String.Format("{0} LogicalId={1}", base.ToString(), LogicalId);
        }


    }
}
