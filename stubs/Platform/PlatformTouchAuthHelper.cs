// Stands in for the Android fingerprint/PIN helper (TouchAuthHelper): the phone offers what the caller sets, each
// check answers Result, and the titles asked for are recorded. A PIN check fires OnPinResult as the Android PIN
// screen did when it closed.
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Common.Application.Views;
using Mobile.Common.Helpers;

namespace BLEApp.Platform
{
    public class PlatformTouchAuthHelper : TouchAuthHelper
    {
        public bool TouchIdAvailable { get; set; } = true;
        public bool PasscodeAvailable { get; set; } = true;
        public AuthorizedStatus Result { get; set; } = AuthorizedStatus.Authorized;
        public List<string> RequestedTitles { get; } = new List<string>();

        public override Task<AuthorizedStatus> TouchIdAuthentication(string title)
        {
            RequestedTitles.Add(title);

            return Task.FromResult(Result);
        }

        public override Task<AuthorizedStatus> TouchIdAndPasscodeAuthentication(string title, bool forceEnableTouch = false)
        {
            RequestedTitles.Add(title);
            FireOnPinResult();

            return Task.FromResult(Result);
        }

        public override Task<AuthorizedStatus> PasscodeAuthentication(string title)
        {
            RequestedTitles.Add(title);
            FireOnPinResult();

            return Task.FromResult(Result);
        }

        public override void OpenSystemTouchIdPasscodeConfiguration()
        {
        }

        public override bool TouchIdAuthOptionAvailable() => TouchIdAvailable;

        public override bool PasscodeAuthOptionAvailable() => PasscodeAvailable;

        public override Task DisableTouch(ISettingsView settingsView)
        {
            settingsView.TouchIDOn = false;

            return Task.CompletedTask;
        }

        public override Task EnablePin(ISettingsView settingsView)
        {
            settingsView.PinLockOn = true;

            return Task.CompletedTask;
        }

        public override bool CheckTouchAvailability() => TouchIdAvailable;
    }
}
