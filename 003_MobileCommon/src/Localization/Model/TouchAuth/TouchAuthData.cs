/*
 * Prompt texts for device authentication, keyed pin_or_touch_auth_action, pin_auth_action and
 * touch_auth_action; TouchAuthHelper uses one per kind of prompt.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Localization.Model.TouchAuth
{
    public class TouchAuthData
    {
        [JsonProperty(PropertyName = "pin_or_touch_auth_action")]
        public string PinOrTouchAuthAction { get; set; }

        [JsonProperty(PropertyName = "pin_auth_action")]
        public string PinAuthAction { get; set; }

        [JsonProperty(PropertyName = "touch_auth_action")]
        public string TouchAuthAction { get; set; }
    }
}
