using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x20 0x13 0xHH 0xLL 0x00 0x00 0x00
    /// </summary>
    public class ConditionAreaHasAllDigitalInputsIsolated : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreaHasAllDigitalInputsIsolated()
        {
            // Areas has no storage of its own. It is kept in NodeId, so setting it overwrites
            // NodeId.
            Reset(MacroConditionType.AreaHasAllDigitalInputsIsolated);
            Areas = 0x00;
        }

        /// <summary>
        /// Areas
        /// </summary>
        public UInt16 Areas
        {
            get
            {
                // NodeId is 16 bits wide, so Areas here is a UInt16 mask rather than the byte used
                // by the area actions.
                return NodeId;
            }
            set
            {
                NodeId = value;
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
            return String.Format("{0} Areas={1} Has All Digital Inputs Isolated.", base.ToString(), MacroConditionUtils.AreasAsString(Areas));
        }

    }
}
