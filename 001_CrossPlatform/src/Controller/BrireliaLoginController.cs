/*
 * Drives the Brirelia login screen: on attach it wires the view's login and back events to
 * handlers and fills the view's URL, user name, password and anonymous flag from MobileSettings. A
 * login request checks credentials unless anonymous mode is on. If a device user is logged in, it
 * then connects through BrireliaSiteService; otherwise it opens the URL in the system browser and
 * stores it. The back button disconnects the service before closing the screen. After a view
 * restore, the stored event subscriptions are attached again to the new view.
 */
using BLEApp.CrossPlatform.Model.Rest.Account.Login;
using BLEApp.CrossPlatform.Services;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using Mobile.Common.Application.Models;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Settings;
using System;
using Utils = Mobile.Common.Core.AppCore;

namespace BLEApp.CrossPlatform.Controller
{
    public class BrireliaLoginController : ViewController
    {
        private IBrireliaLoginView _view;

        public BrireliaLoginController() : base()
        {
            AnonymousUsage = false;
        }

        /// <summary>
        /// This value is copied into the view on attach; the login handler then reads the view's
        /// flag rather than this property, so a change made in the view wins.
        /// </summary>
        public bool AnonymousUsage { get; set; }

        public override void OnViewAttached(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewAttached(view);
            _view = view as IBrireliaLoginView;

            AddHandler(new CoreEventHandler(
                (handler) => { _view.OnLoginRequested += handler; },
                OnLoginRequested));

            AddHandler(new CoreEventHandler(
                (handler) => { _view.OnBackButtonClicked += handler; },
                () => { BrireliaSiteService.Instance.Disconnect(); PushOnCloseButtonPressed(); }));

            _view.Url = MobileSettings.Instance.BrireliaUrl;
            _view.UserName = MobileSettings.Instance.BrireliaUserName;
            _view.UserPassword = MobileSettings.Instance.BrireliaPassword;
            _view.AnonymousUsage = AnonymousUsage;
        }

        public override void OnResume()
        {

        }

        private async void OnLoginRequested()
        {
            if (!_view.AnonymousUsage)
            {
                // Anonymous mode skips this check, so both fields may be empty then.
                if (string.IsNullOrEmpty(_view.UserName) || string.IsNullOrEmpty(_view.UserPassword))
                {
                    await ShowError(_utils.GetLocalizedString(LocalizedStringKey.LAB_ENTER_CREDENTIALS));
                    return;
                }
            }

            await ShowLoadingView("Logging to Brirelia...");

            var properties = new LoginCredentials()
            {
                Mode = _view.AnonymousUsage ? IdentifierMode.Anonymous : IdentifierMode.Username,
                Identifier = _view.UserName,
                Password = _view.UserPassword
            };

            // check if we need to integrate with the device for logging in
            if (Model.Session.DeviceSessionInfo.IsDeviceUserLoggedIn)
            {
                // log to brirelia from the device
                await BrireliaSiteService.Instance.Connect(_view.Url, properties);
            }
            else
            {
                // just open internet browser
                Utils.Instance.Application.System.OpenLink(_view.Url);
                // Only this branch saves the URL; the service branch leaves
                // MobileSettings.BrireliaUrl unchanged.
                MobileSettings.Instance.BrireliaUrl = _view.Url;
            }

            await HideLoadingView();

            // The browser branch does not call Connect, so whether the screen closes there depends
            // on the state the service already holds.
            if (BrireliaSiteService.Instance.LoggedIn)
            {
                // we are logged into Brirelia from the device and we can go back to the scan page
                PushOnCloseButtonPressed();
            }
        }

        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            // Only a view of the expected type replaces _view and triggers resubscription; any
            // other view keeps the old reference.
            if (view is IBrireliaLoginView)
            {
                _view = view as IBrireliaLoginView;
                Resubscribe();
            }
        }
    }
}
