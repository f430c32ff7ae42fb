using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// areaModeAndRestoreFactoryResets all inputs and outputs in area 0x8004
    /// 
    /// 0x04 0x80 0x04 AA BB CC 00 00 00
    /// 
    /// AA = areas (bit significant)
    /// BB = area mode (0=ARMED, 1=DISARMED)
    /// CC = isSystem (0 = false, 1=true)  
    /// </summary>
    public class ActionChangeAreaModeAndRestoreAllInputsAndOutputsInArea : MacroActionBase
    {
        /// <summary>
        /// Areas bit fields...
        /// </summary>
        public Byte Areas
        {
            // Layout of ActionParameter1: byte 0 is areas, byte 1 is area mode, byte 2 is system
            // restore, byte 3 is exit delay.
            get
            {
                // bit 0
                return (Byte)(ActionParameter1 & 0xff);
            }
            set
            {
                // Only byte 0 changes. Mode, restore and delay bytes are kept.
                UInt32 temp = ActionParameter1;
                temp &= 0xffffff00;                 //  clear the old Areas
                temp |= value;
                ActionParameter1 = temp;
            }
        }

        /// <summary>
        /// Sets the Area Mode of Area (armed or disarmed)
        /// </summary>
        public AreaState AreaMode
        {
            get
            {
                // bit 8
                Byte result = (Byte)((ActionParameter1 & 0x0000ff00) >> 8);
                // Byte 1 is cast straight to AreaState with no range check. An unlisted value
                // comes back as an undefined enum value.
                return (AreaState)(result);
            }
            set
            {
                UInt32 temp = ActionParameter1;
                temp &= 0xffff00ff;                 //  clear the old AreaMode
                // The enum is narrowed to a byte first, so only its low 8 bits reach bits 8-15.
                temp |= (UInt32)(Byte)value << 8;
                ActionParameter1 = temp;
            }
        }

        /// <summary>
        /// When ON System Wide Restore is invoked (for Arming Area)
        /// 
        /// true = Invoked
        /// false = Not Invoked
        /// </summary>
        public Boolean IsSystemRestore
        {
            get
            {
                // bit 16
                Byte result = (Byte)((ActionParameter1 & 0x00ff0000) >> 16);
                // Any nonzero byte 2 reads as true.
                return result > 0 ? true : false;
            }
            set
            {
                UInt32 temp = ActionParameter1;
                // Only byte 2 changes. The setter writes exactly 0x01 or 0x00.
                temp &= 0xff00ffff;                 //  clear the old IsSystemRestore
                Byte newval = value == true ? (byte)0x01 : (byte)0x00;
                temp |= (UInt32)newval << 16;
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
                return result > 0 ? true : false;
            }
            set
            {
                // Only byte 3 changes. For example, Areas 0x02 with restore and delay on gives
                // bytes 3..0 of 01 01 mode 02.
                UInt32 temp = ActionParameter1;
                temp &= 0x00ffffff;                 //  clear the old WithExitDelay
                Byte newval = value == true ? (byte)0x01 : (byte)0x00;
                temp |= (UInt32)newval << 24;
                ActionParameter1 = temp;
            }
        }

        public ActionChangeAreaModeAndRestoreAllInputsAndOutputsInArea()
        {
            // Defaults differ from ActionArmArea: system restore and exit delay both start on.
            Reset(MacroActionType.ChangeAreaModeAndRestoreAllInputsAndOutputsInArea);
            Areas = 0x00;
            AreaMode = AreaState.Armed;
            IsSystemRestore = true;
            WithExitDelay = true;
        }

        /// <summary>
        /// returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Placeholders {1} to {4} take areas, mode, restore text and delay text, in that
            // order.
            return String.Format("{0} Change Areas Mode={1} => New Mode=[{2}], [{3}], [{4}] ", 
                base.ToString(), 
                MacroConditionUtils.AreasAsString(Areas), 
                AreaMode.ToString(), 
                IsSystemRestore ? "Restore System" : "Don't Restore System",
                WithExitDelay ? "With Exit Delay" : "Without Exit Delay");
        }

    }
}
