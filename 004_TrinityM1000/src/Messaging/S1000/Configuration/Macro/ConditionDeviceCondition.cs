using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// Device is...
    /// 
    /// 0x02 0x40 0x09 0xHH 0xLL 0x00 0x00 0x00 0x00 0x00
    /// 
    /// 
    /// </summary>
    public class ConditionDeviceCondition : MacroConditionBase
    {

        /// <summary>
        /// constructor
        /// </summary>
        public ConditionDeviceCondition(MacroConditionType conditionType)
        {
            // One class serves every Device_Is type. The type passed in selects the state tested,
            // and LogicalId picks the device.
            Reset(conditionType);
            LogicalId = 0x00;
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
        /// returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return String.Format("{0} Device LogicalId={1} {2}.", base.ToString(), LogicalId, Type.ToString());
        }
    }
}
