using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// Partial Arm Area 0x8003 (8003-area bit fields)
    ///
    /// 0x04 0x80 0x03 XX 0x00  0x00 0x00 0x00 0x00 
    /// 
    /// XX=Bit significance areas 
    /// 
    ///    XX=0x01 Area 1
    ///    XX=0x02 Area 2
    ///    XX=0x04 Area 3
    ///    XX=0x08 Area 4
    ///    XX=0x10 Area 5
    ///    XX=0x20 Area 6
    ///    XX=0x40 Area 7
    ///    XX=0x80 Area 8
    /// </summary>
    public class ActionPartialArmArea : MacroActionBase
    {
        /// <summary>
        /// Areas bit fields...
        /// </summary>
        public Byte Areas
        {
            // Areas is the low byte of ActionParameter1, one bit per area. For example, 0x06
            // selects areas 2 and 3.
            get
            {
                // bit 0
                return (Byte)(ActionParameter1 & 0xff);
            }
            set
            {
                // Only bits 0-7 are replaced. The upper three bytes of ActionParameter1 are left
                // as they were.
                UInt32 temp = ActionParameter1;
                temp &= 0xffffff00;                 //  clear the old Areas
                temp |= value;
                ActionParameter1 = temp;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public ActionPartialArmArea()
        {
            // Areas starts at 0x00, so no area is selected until the caller sets one.
            Reset(MacroActionType.PartialArmArea);
            Areas = 0x00;
        }

        /// <summary>
        /// returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return String.Format("{0} Partial Arm Areas={1}", base.ToString(), MacroConditionUtils.AreasAsString(Areas));
        }
    }
}
