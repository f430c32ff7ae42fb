using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x20 0x02 0xHH 0xLL 0x00 0x00 0x00 
    /// 
    /// bit 7 false deactivated - or - true activated
    /// </summary>
    public class ConditionDigitalInputInhibitStateEqualTo : MacroConditionBase
    {
       /// <summary>
        /// constructor
        /// </summary>
        public ConditionDigitalInputInhibitStateEqualTo()
        {
            // LogicalId goes to NodeId and the inhibit flag to SubCondition. Both start cleared.
            Reset(MacroConditionType.DigitalInputInhibitStateEqualTo);
            LogicalId = 0x00;
            Inhibit = false;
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
        /// When ON, Input is Inhibited
        /// 
        /// true = Inhibited
        /// false = Not Inhibited
        /// </summary>
        public Boolean Inhibit
        {
            get
            {
                // Any nonzero SubCondition reads as inhibited.
                return (SubCondition != 0);
            }

                set
            {
                // Only 0x01 or 0x00 is written, so SubCondition holds nothing else for this
                // condition.
                SubCondition = value == true ? (byte)0x01 : (byte)0x00;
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
            return String.Format("{0} LogicalId={1} Inhibit={2}", base.ToString(), LogicalId, Inhibit ? "Yes" : "No");
        }
    }
}
