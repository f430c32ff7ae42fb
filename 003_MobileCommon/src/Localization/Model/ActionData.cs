/*
 * A localized title and description pair, read from the JSON keys title and description.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Localization.Model
{
    public class ActionData
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
    }
}
