/*
 * Maps the home screen's localization JSON. It has a message group with logged-in text and
 * logout-action text, and a menu group with the settings label.
 */
using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Localization.Model.Home
{
    public class HomeData
    {
        [JsonProperty(PropertyName = "message")]
        public MessageData Message { get; set; }

        [JsonProperty(PropertyName = "menu")]
        public MenuData Menu { get; set; }
    }

    /// <summary>
    /// A different type from the MessageData in the Settings namespace, even though the names
    /// match.
    /// </summary>
    public class MessageData
    {
        [JsonProperty(PropertyName = "logged_in")]
        public string LoggedIn { get; set; }

        [JsonProperty(PropertyName = "logout_action")]
        public string LogoutAction { get; set; }
    }

    public class MenuData
    {
        [JsonProperty(PropertyName = "settings")]
        public string Settings { get; set; }
    }
}
