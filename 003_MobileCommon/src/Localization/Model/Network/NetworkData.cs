/*
 * Network-related localized texts from the network section of the localization JSON. All of them
 * are plain strings except session_expired, which holds a title and a description.
 */
using Newtonsoft.Json;
using Mobile.Common.Localization.Model;

namespace Mobile.Common.Localization.Model.Network
{
    public class NetworkData
    {
        [JsonProperty(PropertyName = "server_time_out")]
        public string ServerTimeOut { get; set; }

        [JsonProperty(PropertyName = "network_not_available")]
        public string NetworkNotAvailable { get; set; }

        /// <summary>
        /// Read by UnauthorizedException for both its Title and its message.
        /// </summary>
        [JsonProperty(PropertyName = "session_expired")]
        public ActionData SessionExpired { get; set; }

        [JsonProperty(PropertyName = "failed_load_environment")]
        public string FailedLoadEnvironment { get; set; }

        [JsonProperty(PropertyName = "failed_download_data")]
        public string FailedDownloadData { get; set; }
    }
}
