using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x22 0x04 0xHH 0xLL 0x00 XX 0x00
    /// 
    /// XX = Area Mode (ie AreaState)
    /// </summary>
    public class ConditionAreasModeEqualTo : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreasModeEqualTo()
        {
            // Unlike ConditionAreaModeEqualTo, NodeId here holds an area bit mask, not a single
            // logical id.
            Reset(MacroConditionType.AreasModeEqualTo);
            Areas = 0x00;
            AreaMode = AreaState.Armed;
        }

        /// <summary>
        /// Areas
        /// </summary>
        public UInt16 Areas
        {
            get
            {
                // Areas is kept in NodeId.
                return NodeId;
            }
            set
            {
                NodeId = value;
            }
        }

        /// <summary>
        /// Area Mode
        /// </summary>
        public AreaState AreaMode
        {
            get
            {
                // SubCondition is cast to AreaState unchecked. An unlisted byte comes back as an
                // undefined value.
                return (AreaState)SubCondition;
            }
            set
            {
                // Only the low 8 bits of the enum value fit in SubCondition.
                SubCondition = (byte)value;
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
            return String.Format("{0} Areas={1} Mode={2}", base.ToString(), MacroConditionUtils.AreasAsString(Areas), AreaMode.ToString());
        }

    }
}
