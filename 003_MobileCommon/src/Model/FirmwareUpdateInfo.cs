/*
 * Firmware update description read from JSON: uri, file_name, system_file_name, release_notes and
 * version, all kept as strings without any parsing.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model
{
    public class FirmwareUpdateInfo
    {
        [JsonProperty(PropertyName = "uri")]
        public string Uri { get; set; }

        [JsonProperty(PropertyName = "file_name")]
        public string FileName { get; set; }

        [JsonProperty(PropertyName = "system_file_name")]
        public string SystemFileName { get; set; }

        [JsonProperty(PropertyName = "release_notes")]
        public string ReleaseNotes { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
    }
}
