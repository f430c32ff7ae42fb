using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x20 0x0B 0xHH 0xLL 0x00 XX CAT 
    /// 
    /// XX = state
    /// CAT = Input Category
    /// </summary>
    public class ConditionAreaHasAnyDigitalInputWithCategoryIsolatedStateEqualTo : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreaHasAnyDigitalInputWithCategoryIsolatedStateEqualTo()
        {
            // Three separate slots are used: Areas goes to NodeId, Category to ConditionParameter,
            // and the isolated flag to SubCondition.
            Reset(MacroConditionType.AreaHasAnyDigitalInputWithCategoryIsolatedStateEqualTo);
            Areas = 0x00;
            Category = InputCategoryType.None;
            Isolated = false;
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
        /// Category
        /// </summary>
        public InputCategoryType Category
        {
            get
            {
                // Category is cast back from ConditionParameter with no range check. An unlisted
                // number comes back as an undefined enum value.
                return (InputCategoryType)ConditionParameter;
            }
            set
            {
                ConditionParameter = (UInt32)value;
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
            return String.Format("{0} Areas={1} InputCategory={2} Isolated={3}", base.ToString(), MacroConditionUtils.AreasAsString(Areas), Category.AsString(), Isolated.ToString());
        }

    }
}
