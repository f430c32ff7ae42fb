using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x20 0x09 0xHH 0xLL 0x00 XX CAT 
    /// 
    /// XX = state
    /// CAT = Input Category
    /// </summary>
    public class ConditionAreaHasAnyDigitalInputWithCategoryMaskedStateEqualTo : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreaHasAnyDigitalInputWithCategoryMaskedStateEqualTo()
        {
            // Areas goes to NodeId, Category to ConditionParameter, and State to SubCondition.
            // State starts as Unknown, not as a real input state.
            Reset(MacroConditionType.AreaHasAnyDigitalInputWithCategoryMaskedStateEqualTo);
            Areas = 0x00;
            Category = InputCategoryType.None;
            State = InputState.Unknown;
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
                // Category is cast back from ConditionParameter with no range check.
                return (InputCategoryType)ConditionParameter;
            }
            set
            {
                ConditionParameter = (UInt32)value;
            }
        }

        /// <summary>
        /// Input State
        /// </summary>
        public InputState State
        {
            get
            {
                // SubCondition is cast to InputState unchecked. An unlisted byte comes back as an
                // undefined state.
                return (InputState)SubCondition;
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
            return String.Format("{0} Areas={1} InputCategory={2} InputState={3}", base.ToString(), MacroConditionUtils.AreasAsString(Areas), Category.AsString(), State.AsText());
        }

    }
}
