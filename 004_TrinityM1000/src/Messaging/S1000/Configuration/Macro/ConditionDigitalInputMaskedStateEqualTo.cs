/*
 * A macro condition of type DigitalInputMaskedStateEqualTo holding a logical id and an InputState.
 * Both properties are views over base fields: LogicalId over NodeId, and State over SubCondition
 * stored as a byte.
 */
namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ConditionDigitalInputMaskedStateEqualTo : MacroConditionBase
    {
        public ConditionDigitalInputMaskedStateEqualTo()
        {
            Reset(MacroConditionType.DigitalInputMaskedStateEqualTo);
            LogicalId = 0;
            State = InputState.Unknown;
        }

        public ushort LogicalId { get { return NodeId; } set { NodeId = value; } }

        public InputState State { get { return (InputState)SubCondition; } set { SubCondition = (byte)value; } }

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} State={2}", base.ToString(), LogicalId, State.AsText());
        }

    }
}
