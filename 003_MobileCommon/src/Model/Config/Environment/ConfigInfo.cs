/*
 * Shape of one environment's configuration JSON, with one section per key such as update,
 * maintenance, services, endpoints and features. Each field starts as a default instance, so a key
 * missing from the JSON leaves that empty default in place. The sections match AppConfig's
 * properties one for one.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model.Config.Environment
{
    public class ConfigInfo
    {
        [JsonProperty(PropertyName = "update")]
        public UpdateConfig Update = new UpdateConfig();

        [JsonProperty(PropertyName = "maintenance")]
        public MaintenanceConfig Maintenance = new MaintenanceConfig();

        [JsonProperty(PropertyName = "services")]
        public ServiceConfig Services = new ServiceConfig();

        [JsonProperty(PropertyName = "support")]
        public SupportConfig Support = new SupportConfig();

        [JsonProperty(PropertyName = "localization")]
        public LocalizationConfig Localization = new LocalizationConfig();

        [JsonProperty(PropertyName = "endpoints")]
        public EndpointConfig Endpoint = new EndpointConfig();

        [JsonProperty(PropertyName = "features")]
        public FeatureConfig Feature = new FeatureConfig();
    }
}
