/*
 * Maps the dialog section of the localization JSON into nested title groups. Informational titles
 * and error titles are kept apart, and each has a "default" entry plus entries for specific cases.
 */
using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Localization.Model.Dialog
{
    public class DialogData
    {
        /// <summary>
        /// Stays null when the JSON has no "info_title" object, and the same holds for
        /// "error_title" below.
        /// </summary>
        [JsonProperty(PropertyName = "info_title")]
        public InfoTitleData InfoTitle { get; set; }

        [JsonProperty(PropertyName = "error_title")]
        public ErrorTitleData ErrorTitle { get; set; }
    }

    public class InfoTitleData
    {
        [JsonProperty(PropertyName = "default")]
        public string Default { get; set; }

        [JsonProperty(PropertyName = "remember_me")]
        public string RememberMe { get; set; }
    }

    /// <summary>
    /// Holds separate titles for general, network and backend failures, each read from its own JSON
    /// key.
    /// </summary>
    public class ErrorTitleData
    {
        [JsonProperty(PropertyName = "default")]
        public string Default { get; set; }

        [JsonProperty(PropertyName = "network")]
        public string Network { get; set; }

        [JsonProperty(PropertyName = "backend")]
        public string Backend { get; set; }
    }
}
