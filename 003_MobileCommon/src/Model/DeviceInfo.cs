/*
 * Device description read from JSON, holding just its name.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model
{
    public class DeviceInfo
    {
        [JsonProperty(PropertyName = "name")]
        public string Name {get; set; }
    }
}
