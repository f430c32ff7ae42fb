/*
 * Chooses which platform authentication prompt to show, based on the user's TouchId and PinLock
 * settings and on what the device offers. Subclasses supply the platform prompts and availability
 * checks. Authentication combines them with MobileSettings, while ForceAuthentication ignores the
 * settings and uses whatever is available. OnPinResult is a delegate field that FireOnPinResult
 * raises for whoever has subscribed.
 */
using System;
using System.Threading.Tasks;
using Mobile.Common.Localization;
using Mobile.Common.Model.Settings;
using Mobile.Common.Settings;
using Mobile.Common.Application.Views;

namespace Mobile.Common.Helpers
{
    public abstract class TouchAuthHelper
    {
        /// <summary>
        /// The three prompt texts are read from localization once, when the helper is constructed.
        /// </summary>
        private string PasscodeAndTouchMessage = LocalizationHelper.TouchAuth.PinOrTouchAuthAction;
        private string PasscodeMessage = LocalizationHelper.TouchAuth.PinAuthAction;
        private string TouchMessage = LocalizationHelper.TouchAuth.TouchAuthAction;

        /// <summary>
        /// This is a public delegate field, not an event, so any holder can replace or clear its
        /// handlers.
        /// </summary>
        public EventHandler OnPinResult;

        public abstract Task<AuthorizedStatus> TouchIdAuthentication(string title);

        public abstract Task<AuthorizedStatus> TouchIdAndPasscodeAuthentication(string title, bool forceEnableTouch = false);

        public abstract Task<AuthorizedStatus> PasscodeAuthentication(string title);

        public abstract void OpenSystemTouchIdPasscodeConfiguration();

        public abstract bool TouchIdAuthOptionAvailable();

        public abstract bool PasscodeAuthOptionAvailable();

        public abstract Task DisableTouch(ISettingsView settingsView);

        public abstract Task EnablePin(ISettingsView settingsView);

        public abstract bool CheckTouchAvailability();

        /// <summary>
        /// Returns Unavailable when neither setting is on or when an enabled setting's prompt is
        /// missing on the device; otherwise it returns the chosen prompt's result.
        /// </summary>
        public async Task<AuthorizedStatus> Authentication()
        {
            if (MobileSettings.Instance.TouchId == SettingState.On || MobileSettings.Instance.PinLock == SettingState.On)
            {
                bool bTouchIdAuth = TouchIdAuthOptionAvailable();
                bool bPasscodeAuth = PasscodeAuthOptionAvailable();

                // If neither option is available, this returns early even when both settings are
                // on.
                if (!bTouchIdAuth && !bPasscodeAuth)
                {
                    return AuthorizedStatus.Unavailable;
                }

                AuthorizedStatus authResult = AuthorizedStatus.UnhandledError;

                // With both settings on, the fullest available prompt is used: combined, then
                // touch only, then passcode only. For example, touch missing with passcode present
                // falls through to PasscodeAuthentication.
                if (MobileSettings.Instance.TouchId == SettingState.On && MobileSettings.Instance.PinLock == SettingState.On)
                {
                    if (bTouchIdAuth && bPasscodeAuth)
                    {
                        authResult = await TouchIdAndPasscodeAuthentication(PasscodeAndTouchMessage);
                    }
                    else if (bTouchIdAuth)
                    {
                        authResult = await TouchIdAuthentication(TouchMessage);
                    }
                    else if (bPasscodeAuth)
                    {
                        authResult = await PasscodeAuthentication(PasscodeMessage);
                    }
                }
                else if (MobileSettings.Instance.TouchId == SettingState.On)
                {
                    // With TouchId alone on, there is no fallback to the passcode prompt.
                    if (!bTouchIdAuth)
                    {
                        return AuthorizedStatus.Unavailable;
                    }
                    authResult = await TouchIdAuthentication(TouchMessage);
                }
                else if (MobileSettings.Instance.PinLock == SettingState.On)
                {
                    if (!bPasscodeAuth)
                    {
                        return AuthorizedStatus.Unavailable;
                    }
                    // PIN-only users still get the combined prompt, with forceEnableTouch true,
                    // when both CheckTouchAvailability and the touch option report true; otherwise
                    // they get the plain passcode prompt.
                    if (CheckTouchAvailability() && bTouchIdAuth)
                    {
                        authResult = await TouchIdAndPasscodeAuthentication(PasscodeAndTouchMessage, true);
                    }
                    else
                    {
                        authResult = await PasscodeAuthentication(PasscodeMessage);
                    }
                }

                return authResult;
            }

            return AuthorizedStatus.Unavailable;
        }

        /// <summary>
        /// Ignores the TouchId and PinLock settings and prompts with whatever the device offers,
        /// passing forceEnableTouch false to the combined prompt. When no option is available, no
        /// prompt runs and UnhandledError is returned.
        /// </summary>
        public async Task<AuthorizedStatus> ForceAuthentication()
        {
            bool bTouchIdAuth = TouchIdAuthOptionAvailable();
            bool bPasscodeAuth = PasscodeAuthOptionAvailable();
            AuthorizedStatus authResult = AuthorizedStatus.UnhandledError;

            if (bTouchIdAuth && bPasscodeAuth)
            {
                authResult = await TouchIdAndPasscodeAuthentication(PasscodeAndTouchMessage, false);
            }
            else if (bTouchIdAuth)
            {
                authResult = await TouchIdAuthentication(TouchMessage);
            }
            else if (bPasscodeAuth)
            {
                authResult = await PasscodeAuthentication(PasscodeMessage);
            }

            return authResult;
        }

        /// <summary>
        /// Invokes OnPinResult with this helper as sender and empty args; nothing happens when no
        /// handler is set.
        /// </summary>
        public void FireOnPinResult()
        {
            OnPinResult?.Invoke(this, EventArgs.Empty);
        }
    }
}
