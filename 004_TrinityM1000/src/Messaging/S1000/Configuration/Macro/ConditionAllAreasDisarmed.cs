using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x20 0x05 0x00 0x00 0x00 0x00 0x00
    /// </summary>
    public class ConditionAllAreasDisarmed : MacroConditionBase
    {

        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAllAreasDisarmed()
        {
            // This condition has no parameters of its own. The condition type alone carries its
            // meaning, so only Reset is needed.
            Reset(MacroConditionType.AllAreasDisarmed);
        }

        /// <summary>
        /// returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return String.Format("{0} All Areas Disarmed", base.ToString());
        }
    }
}
