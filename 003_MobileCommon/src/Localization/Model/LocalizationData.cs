/*
 * Root of the localization JSON: touch_auth maps to the touch-auth prompt texts and network maps
 * to the network error texts.
 */
using Newtonsoft.Json;
using Mobile.Common.Localization.Model.Network;
using Mobile.Common.Localization.Model.TouchAuth;

namespace Mobile.Common.Localization.Model
{
    public class LocalizationData
    {
        [JsonProperty(PropertyName = "touch_auth")]
        public TouchAuthData TouchAuth { get; set; }

        [JsonProperty(PropertyName = "network")]
        public NetworkData Network { get; set; }
    }
}
