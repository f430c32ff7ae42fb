/*
 * A macro condition of type DigitalInputSuspectStateEqualTo holding a logical id, kept in NodeId,
 * and a Suspect flag. Suspect is stored in SubCondition as 1 or 0, and any nonzero SubCondition
 * reads back as true.
 */
namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ConditionDigitalInputSuspectStateEqualTo : MacroConditionBase
    {
        public ConditionDigitalInputSuspectStateEqualTo()
        {
            Reset(MacroConditionType.DigitalInputSuspectStateEqualTo);
            LogicalId = 0;
            Suspect = false;
        }

        public ushort LogicalId { get { return NodeId; } set { NodeId = value; } }

        public bool Suspect { get { return SubCondition == 0 ? false : true; } set { SubCondition = value == false ? (byte)0 : (byte)1; } }

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Suspect={2}", base.ToString(), LogicalId, Suspect == true ? "Yes" : "No");
        }

    }
}
