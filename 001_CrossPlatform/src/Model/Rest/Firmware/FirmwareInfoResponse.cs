using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Model.Rest.Firmware
{
    public class FirmwareInfoResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "filename")]
        public string Filename { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        // Id of the release notes file of this firmware
        [JsonProperty(PropertyName = "referenced_file_id")]
        public string ReferencedFileId { get; set; }

        // 1 for the latest release
        [JsonProperty(PropertyName = "is_latest")]
        public int IsLatest { get; set; }
    }
}
