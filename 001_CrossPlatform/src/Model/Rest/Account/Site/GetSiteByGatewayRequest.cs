using System;
using System.Net.Http;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Site
{
    /// <summary>
    /// Gets the site the controller with this serial number is the gateway of.
    /// </summary>
    public class GetSiteByGatewayRequest : BrireliaRequest
    {
        private readonly string _serialNumber;

        public GetSiteByGatewayRequest(string serialNumber)
        {
            _serialNumber = serialNumber;
        }

        public override HttpMethod HttpMethod => HttpMethod.Get;
        /// <summary>
        /// The serial number is escaped to stay one path segment; the returned scope is kept until
        /// disconnect.
        /// </summary>
        public override string Endpoint => $"api/sites/gateway/{Uri.EscapeDataString(_serialNumber)}";
    }
}
