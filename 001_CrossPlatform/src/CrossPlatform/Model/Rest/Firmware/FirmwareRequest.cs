using System.Net.Http;
using Mobile.Common.Model.Rest;
using Mobile.Common.Settings;

namespace BLEApp.CrossPlatform.Model.Rest.Firmware
{
    /// <summary>
    /// A request to the firmware server (MobileSettings.FirmwareUrl).
    /// </summary>
    public abstract class FirmwareRequest : RestRequest
    {
        public override HttpMethod HttpMethod => HttpMethod.Get;
        public override string RestUrl => MobileSettings.Instance.FirmwareUrl;
    }
}
