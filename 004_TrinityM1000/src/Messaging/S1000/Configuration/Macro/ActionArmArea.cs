using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// For the Area Management and Testing
    /// 
    /// Arm Area 0x8001 (8001-area bit fields /delay)
    /// 
    /// 0x04 0x80 0x01 XX YY 0x00 0x00 0x00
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
    ///   
    /// YY=Delay option
    ///   YY = 0x00 no delay
    ///   YY = 0x01 with exit delay
    /// </summary>
    public class ActionArmArea : MacroActionBase
    {
        /// <summary>
        /// Areas bit fields...
        /// </summary>
        public Byte Areas
        {
            // Areas is the low byte of ActionParameter1, one bit per area. For example, 0x05
            // selects areas 1 and 3.
            get
            {
                // bit 0
                return (Byte)(ActionParameter1 & 0xff);
            }
            set
            {
                // Only bits 0-7 are replaced. The exit delay flag in the top byte is kept.
                UInt32 temp = ActionParameter1;
                temp &= 0xffffff00;                 //  clear the old Areas
                temp |= value;
                ActionParameter1 = temp;
            }
        }

        /// <summary>
        /// With Exit Delay
        /// 
        /// true = with Exit Delay
        /// false = without Exit Delay
        /// </summary>
        public Boolean WithExitDelay
        {
            get
            {
                // bit 24
                Byte result = (Byte)((ActionParameter1 & 0xff000000) >> 24);
                // Any nonzero top byte reads as true, even though the setter only ever writes
                // 0x01.
                return result > 0 ? true : false;
            }
            set
            {
                // The flag sits in bits 24-31. For example, Areas 0x03 with exit delay gives
                // 0x01000003.
                UInt32 temp = ActionParameter1;
                temp &= 0x00ffffff;                 //  clear the old WithExitDelay
                Byte newval = value == true ? (byte)0x01 : (byte)0x00;
                temp |= (UInt32)newval << 24;
                ActionParameter1 = temp;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public ActionArmArea()
        {
            // Each setter keeps the other bits of ActionParameter1, so the two defaults can be
            // written in any order. Together they mean no area, no delay.
            Reset(MacroActionType.ArmArea);
            Areas = 0x00;
            WithExitDelay = false;
        }

        /// <summary>
        /// returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return String.Format("{0} Arm Areas={1} => {2}", base.ToString(), MacroConditionUtils.AreasAsString(Areas), WithExitDelay ? "With Exit Delay" : "Without Exit Delay");
        }
    }
}
