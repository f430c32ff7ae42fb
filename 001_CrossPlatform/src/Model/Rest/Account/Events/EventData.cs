/*
 * JSON shape of one site event: its id, its time and its custom data, which carries the
 * configuration upload progress.
 */
using System;
using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Events
{
    public class EventData
    {
        [JsonProperty(PropertyName = "event_id")]
        public string EventId { get; set; }

        [JsonProperty(PropertyName = "time")]
        public DateTime Time { get; set; }

        [JsonProperty(PropertyName = "custom_data")]
        public CustomData CustomData { get; set; }
    }
}
