/*
 * Endpoint section of the app configuration, with equality decided by its account settings.
 */
using Mobile.Common.Model.Config.Endpoint;

using Newtonsoft.Json;

namespace Mobile.Common.Model.Config
{
    public class EndpointConfig : ModelNotifier<EndpointConfig>
    {
        [JsonProperty(PropertyName = "account")]
        public AccountEndpointConfig Account = new AccountEndpointConfig();

        /// <summary>
        /// Returns true only when the other object is an EndpointConfig with a non-null Account and
        /// the same ClientAPI; the hash still comes from object identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            var config = obj as EndpointConfig;

            if (config != null && config.Account != null)
            {
                equals = (Account.ClientAPI == config.Account.ClientAPI);
            }


            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
