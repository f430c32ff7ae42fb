/*
 * Reply of the login request, carrying the access token read from access_token.
 */
using Mobile.Common.Model.Rest;
using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Login
{
    public class LoginResponse : RestResponse
    {
        [JsonProperty(PropertyName = "access_token")]
        public string AccessTocken { get; set; }
    }
}
