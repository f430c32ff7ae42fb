/*
 * Static shortcuts to the touch-auth and network text groups loaded by LocalizationProvider. Each
 * getter reads through the provider's shared instance on every call, so the first access triggers
 * loading.
 */
using Mobile.Common.Localization.Model.Network;
using Mobile.Common.Localization.Model.TouchAuth;

namespace Mobile.Common.Localization
{
    abstract class LocalizationHelper
    {
        public static TouchAuthData TouchAuth
        {
            get
            {
                return LocalizationProvider.Instance.Localization.TouchAuth;
            }
        }

        public static NetworkData Network
        {
            get
            {
                return LocalizationProvider.Instance.Localization.Network;
            }
        }
    }
}
