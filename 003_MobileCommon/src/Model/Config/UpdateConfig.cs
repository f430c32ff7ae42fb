/*
 * App update section holding the min_version string and an update url from JSON.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model.Config
{

    public class UpdateConfig : ModelNotifier<UpdateConfig>
    {
        [JsonProperty(PropertyName = "min_version")]
        public string MinVersion;

        [JsonProperty(PropertyName = "url")]
        public string Url;

        /// <summary>
        /// Value equality on MinVersion and Url compared as plain strings, so 1.2 and 1.2.0 differ
        /// and notify listeners as a change.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            var config = obj as UpdateConfig;

            if (config != null)
            {
                equals = (MinVersion == config.MinVersion) && (Url == config.Url);
            }

            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
