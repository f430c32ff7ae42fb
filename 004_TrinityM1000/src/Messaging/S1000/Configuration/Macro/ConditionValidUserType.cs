/*
 * A macro condition of type ValidUserType holding one UserType, defaulting to Normal. The value
 * lives in the low byte of NodeId and is cast to byte on both write and read.
 */
namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    public class ConditionValidUserType : MacroConditionBase
    {
        public ConditionValidUserType()
        {
            Reset(MacroConditionType.ValidUserType);

            UserType = UserType.Normal;
        }

        /// <summary>
        /// User type.
        /// </summary>
        public UserType UserType { get { return (UserType)(byte)NodeId; } set { NodeId = (byte)value; } }

        public override string ToString()
        {
            return string.Format("{0} UserType=[{1} Is Valid]", base.ToString(), UserType.ToString());
        }
        
    }
}
