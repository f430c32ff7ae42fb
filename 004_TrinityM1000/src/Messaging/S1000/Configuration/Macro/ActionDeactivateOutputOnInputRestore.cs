using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// Deactivate Output On Input Restore 0x1043 (return the output to its previous state when the input restores)
    /// 
    /// 0x04 0x42 X X 0x11 0x00 0x00 0x00 0x00 0x00 
    /// 
    /// XX = LogicalID
    /// </summary>
    public class ActionDeactivateOutputOnInputRestore : MacroActionBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ActionDeactivateOutputOnInputRestore()
        {
            // The type goes to Reset before LogicalId is written. LogicalId lives inside
            // ActionParameter1, so it is set here only after Reset.
            Reset(MacroActionType.DeactivateOutputOnInputRestore);
            LogicalId = 0;
        }

        /// <summary>
        /// Logical id of output
        /// </summary>
        public UInt16 LogicalId
        {
            get
            {
                // Only the low 16 bits are the id. The upper half of ActionParameter1 is ignored.
                return (UInt16)(ActionParameter1 & 0xffff);
            }
            set
            {
                // The high 16 bits are kept. For example, 0xFFFF0000 with LogicalId 7 becomes
                // 0xFFFF0007.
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
