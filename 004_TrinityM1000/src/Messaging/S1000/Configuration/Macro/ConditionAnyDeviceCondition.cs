using System;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// Any Device is...
    /// 
    /// 0x02 0x40 0x01 HH LL YY 0x00 0x00
    /// 
    /// </summary>
    public class ConditionAnyDeviceCondition : MacroConditionBase
    {

        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAnyDeviceCondition(MacroConditionType conditionType)
        {
            // One class serves a whole range of device types. The type passed in is kept, and
            // ToString prints its enum name.
            Reset(conditionType);
        }


        /// <summary>
        /// returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return String.Format("{0} {1}", base.ToString(), Type.ToString());
        }
    }
}
