/*
 * Reply to the site-by-gateway request: the site's scope, read from JSON scope.
 */
using Mobile.Common.Model.Rest;
using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Site
{
    public class GetSiteByGatewayResponse : RestResponse
    {
        [JsonProperty(PropertyName = "scope")]
        public string Scope { get; set; }
    }
}
