/*
 * A macro condition of type DigitalOutputStateEqualTo holding a logical id, kept in NodeId, and an
 * Active flag. Active is stored in SubCondition as 1 or 0, and any nonzero value reads back as On.
 */
namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ConditionDigitalOutputStateEqualTo : MacroConditionBase
    {
        public ConditionDigitalOutputStateEqualTo()
        {
            Reset(MacroConditionType.DigitalOutputStateEqualTo);
            LogicalId = 0;
            Active = false;
        }

        public ushort LogicalId { get { return NodeId; } set { NodeId = value; } }

        public bool Active { get { return SubCondition == 0 ? false : true; } set { SubCondition = value == false ? (byte) 0 : (byte)1; } }
        
        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Active={2}", base.ToString(), LogicalId, Active == true ? "On" : "Off");
        }

    }
}
