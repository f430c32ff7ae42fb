using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 
    /// 0x02 0x20 0x64 0xHH 0xLL 0x00 0x00 CAT
    /// 
    /// </summary>
    public class ConditionAreaHasAnyActiveInput : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionAreaHasAnyActiveInput(MacroConditionType conditionType)
        {
            // The type is passed in because one class serves every AreaHasAnyActiveInput type in
            // the range MacroConditionList checks.
            Reset(conditionType);
            Areas = 0x00;
            Category = InputCategoryType.None;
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
        /// Category
        /// </summary>
        public InputCategoryType Category
        {
            get
            {
                // Category is kept in the 32-bit ConditionParameter. It is cast back with no range
                // check, so an unlisted value comes back as an undefined enum value.
                return (InputCategoryType)ConditionParameter;
            }
            set
            {
                ConditionParameter = (UInt32)value;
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
            return String.Format("{0} Areas={1} InputCategory={2}", base.ToString(), MacroConditionUtils.AreasAsString(Areas), Category.AsString());
        }

    }
}
