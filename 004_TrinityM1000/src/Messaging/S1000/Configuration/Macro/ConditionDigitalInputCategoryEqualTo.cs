using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// 0x02 0x20 0x06 0xHH 0xLL 0x00 XX 0x00
    /// 
    /// XX = Input Category Type
    /// </summary>
    public class ConditionDigitalInputCategoryEqualTo : MacroConditionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConditionDigitalInputCategoryEqualTo()
        {
            // Category is kept in SubCondition here, unlike the area conditions, which keep it in
            // ConditionParameter.
            Reset(MacroConditionType.DigitalInputCategoryEqualTo);
            LogicalId = 0x00;
            Category = InputCategoryType.None;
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
        /// the Input Category
        /// </summary>
        public InputCategoryType Category
        {
            get
            {
                // SubCondition is cast to InputCategoryType unchecked. An unlisted byte comes back
                // as an undefined category.
                return (InputCategoryType)SubCondition;
            }
            set
            {
                // Only the low 8 bits of the category fit in SubCondition, so a category value
                // above 255 loses its high bits.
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
            return String.Format("{0} LogicalId={1} Category={2}", base.ToString(), LogicalId, Category.AsString());
        }
    }
}
