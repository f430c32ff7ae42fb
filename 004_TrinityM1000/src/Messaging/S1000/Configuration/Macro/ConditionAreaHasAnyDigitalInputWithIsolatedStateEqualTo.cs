using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x22 0x07 0xHH 0xLL 0x00 0x00 0x00 
    /// 
    /// bit 7 false deactivated - or - true activated
    /// </summary>
    public class ConditionAreaHasAnyDigitalInputWithIsolatedStateEqualTo : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreaHasAnyDigitalInputWithIsolatedStateEqualTo()
        {
            // There is no category here. Areas goes to NodeId and the isolated flag to
            // SubCondition, while ConditionParameter is left unset.
            Reset(MacroConditionType.AreaHasAnyDigitalInputWithIsolatedStateEqualTo);
            Areas = 0x00;
            Isolated  = false;
        }

        /// <summary>
        /// Areas
        /// </summary>
        public UInt16 Areas
        {
            get
            {
                return NodeId;
            }
            set
            {
                NodeId = value;
            }
        }

        /// <summary>
        /// When ON, Input is Isolated
        /// 
        /// true = Isolated
        /// false = Not Isolated
        /// </summary>
        public Boolean Isolated
        {
            get
            {
                // Any nonzero SubCondition reads as isolated.
                return (SubCondition != 0);
            }

            set
            {
                // Only 0x01 or 0x00 is ever written.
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
            return String.Format("{0} Areas={1} Isolated={2}", base.ToString(), MacroConditionUtils.AreasAsString(Areas), Isolated.ToString());
        }
    }
}
