/*
 * Builds a GET to the Brirelia cloud for the latest events of one site; BrireliaRequest adds the
 * cloud url and the bearer token.
 */
using System;
using System.Net.Http;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Events
{
    /// <summary>
    /// Gets the latest events of the site (scope).
    /// </summary>
    public class GetEventsRequest : BrireliaRequest
    {
        private readonly string _scope;
        private readonly int _count;

        public GetEventsRequest(string scope, int count)
        {
            _scope = scope;
            _count = count;
        }

        public override HttpMethod HttpMethod => HttpMethod.Get;
        /// <summary>
        /// The scope is escaped as a single path segment and count is written as is, e.g. scope
        /// "a/b" and count 10 give api/sites/a%2Fb/events?count=10.
        /// </summary>
        public override string Endpoint => $"api/sites/{Uri.EscapeDataString(_scope)}/events?count={_count}";
    }
}
