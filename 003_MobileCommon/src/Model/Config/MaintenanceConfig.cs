/*
 * Maintenance section holding an enabled flag and a url string from JSON.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model.Config
{
    public class MaintenanceConfig : ModelNotifier<MaintenanceConfig>
    {
        [JsonProperty(PropertyName = "enabled")]
        public bool Enabled;

        [JsonProperty(PropertyName = "url")]
        public string Url;

        /// <summary>
        /// Equal when both Enabled and Url match, so a ModelValue holding this notifies only on a
        /// change, for example when Enabled flips while Url stays the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            var config = obj as MaintenanceConfig;

            if (config != null)
            {
                equals = (Enabled == config.Enabled) && (Url == config.Url);
            }

            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
