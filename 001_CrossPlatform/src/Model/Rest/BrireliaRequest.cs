using System.Collections.Generic;
using BLEApp.CrossPlatform.Model.Session;
using Mobile.Common.Model.Rest;
using Mobile.Common.Settings;

namespace BLEApp.CrossPlatform.Model.Rest
{
    /// <summary>
    /// A request to the Brirelia cloud the user logged in to: its url and the token of that login.
    /// </summary>
    public abstract class BrireliaRequest : RestRequest
    {
        public override string RestUrl => MobileSettings.Instance.BrireliaUrl;

        /// <summary>
        /// Built on each access, so the token current at send time is used; a null token leaves
        /// only the Bearer prefix.
        /// </summary>
        public override IDictionary<string, string> RequestHeaders => new Dictionary<string, string>
        {
            { Constants.ACCEPT, Constants.APP_JSON },
            { Constants.AUTHORIZATION, $"Bearer {DeviceSessionInfo.BrireliaAuthToken}" }
        };
    }
}
