using System.Net.Http;
using Mobile.Common.Model.Rest;
using Mobile.Common.Settings;

namespace BLEApp.CrossPlatform.Model.Rest.Firmware
{
    /// <summary>
    /// A request to the firmware server (MobileSettings.FirmwareUrl, when empty Constants.LORVEVIK_MAIN_DOMAIN).
    /// </summary>
    public abstract class FirmwareRequest : RestRequest
    {
        public override HttpMethod HttpMethod => HttpMethod.Get;
        /// <summary>
        /// Read on every access, so a changed FirmwareUrl applies to the next request.
        /// </summary>
        public override string RestUrl =>
            string.IsNullOrEmpty(MobileSettings.Instance.FirmwareUrl) ? Constants.LORVEVIK_MAIN_DOMAIN : MobileSettings.Instance.FirmwareUrl;
    }
}
