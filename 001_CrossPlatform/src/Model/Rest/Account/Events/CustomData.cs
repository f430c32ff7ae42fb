using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Events
{
    /// <summary>
    /// Holds an event's custom_data object; only this field is read.
    /// </summary>
    public class CustomData
    {
        // Progress of a configuration upload to the controller, e.g. "45%"
        [JsonProperty(PropertyName = "config_uploading_state")]
        public string ConfigUploadingState { get; set; }
    }
}
