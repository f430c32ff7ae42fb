/*
 * A macro condition of type ValidUserSubType holding one UserSubType, defaulting to None. The
 * value lives in the low byte of NodeId, because the setter casts it to byte and the getter reads
 * only that byte.
 */
namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ConditionValidUserSubType : MacroConditionBase
    {
        public ConditionValidUserSubType()
        {
            Reset(MacroConditionType.ValidUserSubType);

            UserSubType = UserSubType.None;
        }

        /// <summary>
        /// User SubType.
        /// </summary>
        public UserSubType UserSubType { get { return (UserSubType)(byte)NodeId; } set { NodeId = (byte)value; } }

        public override string ToString()
        {
            return string.Format("{0} UserSubType=[{1} Is Valid]", base.ToString(), UserSubType.ToString());
        }

    }
}
