using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x22 0x07 0xHH 0xLL 0x00 XX 0x00
    /// 
    /// XX = Area Sub-Mode (i.e AreaSubState)
    /// </summary>
    public class ConditionAreasSubModeEqualTo :MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreasSubModeEqualTo()
        {
            // Unlike ConditionAreaSubModeEqualTo, NodeId here holds an area bit mask, not a single
            // logical id.
            Reset(MacroConditionType.AreasSubmodeEqualTo);
            Areas = 0x00;
            AreaSubMode = AreaSubState.None;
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
        /// Area Sub-Mode
        /// </summary>
        public AreaSubState AreaSubMode
        {
            get
            {
                // SubCondition is cast to AreaSubState unchecked. An unlisted byte comes back as
                // an undefined value.
                return (AreaSubState)SubCondition;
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
            return String.Format("{0} Areas={1} Sub-Mode={2}", base.ToString(), MacroConditionUtils.AreasAsString(Areas), AreaSubMode.AsString());
        }

    }
}
