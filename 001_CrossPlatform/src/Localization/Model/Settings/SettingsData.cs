/*
 * Maps the settings screen's localization JSON. Its message group holds the texts for disabling
 * the PIN, the PIN setup info and the Touch ID setup info.
 */
using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Localization.Model.Settings
{
    public class SettingsData
    {
        [JsonProperty(PropertyName = "message")]
        public MessageData Message { get; set; }
    }

    public class MessageData
    {
        [JsonProperty(PropertyName = "disable_pin_action")]
        public string DisablePinAction { get; set; }

        [JsonProperty(PropertyName = "configure_pin_info")]
        public string ConfigurePinInfo { get; set; }

        [JsonProperty(PropertyName = "configure_touch_id_info")]
        public string ConfigureTouchIdInfo { get; set; }
    }
}
