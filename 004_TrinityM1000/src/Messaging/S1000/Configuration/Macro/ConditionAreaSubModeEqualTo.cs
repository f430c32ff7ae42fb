using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x20 0x07 0xHH 0xLL 0x00 XX 0x00
    /// 
    /// XX = Area Sub-Mode (ie AreaSubState)
    /// </summary>
    public class ConditionAreaSubModeEqualTo : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreaSubModeEqualTo()
        {
            // This condition names one area by LogicalId, not by a bit mask. The sub-mode starts
            // as None.
            Reset(MacroConditionType.AreaSubmodeEqualTo);
            LogicalId = 0x00;
            AreaSubMode = AreaSubState.None;
        }

        /// <summary>
        /// Logical Id
        /// </summary>
        public UInt16 LogicalId
        {
            get
            {
                // LogicalId is kept in NodeId.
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
            return String.Format("{0} LogicalId={1} Sub-Mode={2}", base.ToString(), LogicalId, AreaSubMode.AsString());
        }

    }
}
