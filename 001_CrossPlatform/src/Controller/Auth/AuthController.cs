/*
 * Re-checks a logged-in user by asking the touch authentication service each time the app returns
 * to the foreground or user inactivity is detected. Both signals run one shared check, and a
 * failed, unavailable or erroring result raises OnUnauthorized. Nothing happens when no device
 * user is logged in.
 */
using System;
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Model.Session;
using Mobile.Common.Core;
using Mobile.Common.Helpers;

namespace BLEApp.CrossPlatform.Controller.Auth
{
    public class AuthController 
    {
        public event EventHandler OnUnauthorized;
        
        public AuthController()
        {
            AppCore.Instance.OnAppEnteredForeground += AppCoreOnAppEnteredForeground;
            AppCore.Instance.OnUserInactivityDetected += AppCoreOnUserInactivityDetected;
        }

        /// <summary>
        /// These handlers must match the void EventHandler signature, so they are async void and
        /// simply await the shared check.
        /// </summary>
        private async void AppCoreOnAppEnteredForeground(object sender, EventArgs e)
        {
            await AuthorizeUser();
        }

        private async void AppCoreOnUserInactivityDetected(object sender, EventArgs e)
        {
            await AuthorizeUser();
        }

        private async Task AuthorizeUser()
        {
            if (DeviceSessionInfo.IsDeviceUserLoggedIn)
            {
                var authTask = AppCore.Instance?.Services?.TouchAuth?.Authentication();
                // If the app core, its services or the touch service is null, the result counts as
                // Unavailable and so as unauthorized.
                var response = authTask != null ? await authTask : AuthorizedStatus.Unavailable;
                // Any other status raises nothing.
                switch (response)
                {
                    case AuthorizedStatus.AuthenticationFailed:
                    case AuthorizedStatus.Unavailable:
                    case AuthorizedStatus.UnhandledError:
                        OnUnauthorized?.Invoke(this, EventArgs.Empty);
                        break;
                }
            }
        }
    }
}
