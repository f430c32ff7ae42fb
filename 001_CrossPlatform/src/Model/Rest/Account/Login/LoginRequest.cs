/*
 * Builds the login POST to the cloud url the user typed, not the stored BrireliaUrl. Unlike
 * BrireliaRequest it sends only the Accept header, with no bearer token.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Mobile.Common.Model.Rest;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Login
{
    /// <summary>
    /// Logs in to the Brirelia cloud at the url the user typed; the credentials go as a form body.
    /// </summary>
    public class LoginRequest : RestRequest
    {
        private readonly string _url;
        private readonly LoginCredentials _credentials;

        public LoginRequest(string url, LoginCredentials credentials)
        {
            _url = url;
            _credentials = credentials;
        }

        public override HttpMethod HttpMethod => HttpMethod.Post;
        public override string RestUrl => _url;
        public override string Endpoint => "api/account/login";

        /// <summary>
        /// Mode is written through its ToString without escaping; identifier and password are
        /// percent-escaped, and a null one goes as an empty value, e.g. a null password gives
        /// "&amp;password=" at the end.
        /// </summary>
        public override object Content =>
            $"mode={_credentials.Mode}" +
            $"&identifier={Uri.EscapeDataString(_credentials.Identifier ?? string.Empty)}" +
            $"&password={Uri.EscapeDataString(_credentials.Password ?? string.Empty)}";

        public override IDictionary<string, string> RequestHeaders => new Dictionary<string, string>
        {
            { Constants.ACCEPT, Constants.APP_JSON }
        };
    }
}
