/*
 * Describes one selectable environment as read from JSON: its type, name, code, and config and
 * media URLs.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model.Config.Environment
{
    public class EnvironmentInfo
    {

        [JsonProperty(PropertyName = "type")]
        public EnvironmentType Type { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "config_url")]
        public string ConfigUrl { get; set; }

        [JsonProperty(PropertyName = "media_url")]
        public string MediaUrl { get; set; }

        /// <summary>
        /// Displays only the Type, so two environments of the same type print alike.
        /// </summary>
        public override string ToString()
        {
            return Type.ToString();
        }

        /// <summary>
        /// Value equality over all five properties, which AvailableEnvironmentConfig uses to
        /// compare Current. GetHashCode stays identity-based, so equal instances do not match as
        /// dictionary keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            var info = obj as EnvironmentInfo;
            if (info != null)
            {
                equals = (Type == info.Type) && (Name == info.Name) && (Code == info.Code) &&
                         (ConfigUrl == info.ConfigUrl) && (MediaUrl == info.MediaUrl);
            }
            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
