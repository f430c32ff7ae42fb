/*
 * Support section with no fields; Equals always returns false, so every assignment counts as a
 * change.
 */
namespace Mobile.Common.Model.Config
{

    public class SupportConfig : ModelNotifier<SupportConfig>
    {
        public override bool Equals(object obj)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
