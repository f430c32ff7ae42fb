/*
 * Logs out of the Brirelia cloud with a POST that carries the current bearer token.
 */
using System.Net.Http;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Logout
{
    public class LogoutRequest : BrireliaRequest
    {
        public override HttpMethod HttpMethod => HttpMethod.Post;
        public override string Endpoint => "api/account/logout";
    }
}
