/*
 * Empty feature section; any new instance differs under reference equality.
 */
namespace Mobile.Common.Model.Config
{
    public class FeatureConfig : ModelNotifier<FeatureConfig>
    {
    }
}
