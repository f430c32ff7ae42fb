using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// the S1000 Controller is...
    /// 
    /// 0x02 0x20 0x16 0x00 0x00 0x00 0x00 0x00
    /// </summary>
    public class ConditionControllerCondition : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionControllerCondition(MacroConditionType conditionType)
        {
            // One class serves the whole Controller range of condition types. The type passed in
            // is kept, and ToString prints its name.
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
            return String.Format("{0} Controller {1}", base.ToString(), Type.ToString());
        }
    }
}
