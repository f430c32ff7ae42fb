/*
 * Account endpoint settings: the JSON client_api value, initialized to an empty string.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model.Config.Endpoint
{
    public class AccountEndpointConfig
    {
        [JsonProperty(PropertyName = "client_api")]
        public readonly string ClientAPI = string.Empty;
    }
}
