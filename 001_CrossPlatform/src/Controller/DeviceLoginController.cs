/*
 * Logs the user into a selected Bluetooth device through S1000Controller and keeps the saved
 * device credentials in MobileSettings in step with the outcome. On attach it wires the view's
 * login and back events, pre-fills the saved user id when the saved MAC matches this device, and
 * may add a masked password for auto-login. A login request swaps the mask back to the saved
 * password. DoLogin then shows a cancellable progress dialog, logs in, fetches configuration,
 * domain status, status and events, and records the result in DeviceSessionInfo. A failure clears
 * the saved login and resets the controller; a simulation subclass replaces the device exchange
 * with a delay.
 */
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using Mobile.Common.Application.Models;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Settings;
using System;
using System.Threading.Tasks;
using Utils = Mobile.Common.Core.AppCore;

namespace BLEApp.CrossPlatform.Controller
{
    public class DeviceLoginController : ViewController
    {
        private IDeviceLoginView _view;
        /// <summary>
        /// Shown in the password field instead of the saved password; OnLoginRequested treats this
        /// exact text, together with the saved user id, as a request to reuse the stored password.
        /// </summary>
        private const string _maskedPassword = "********";
        /// <summary>
        /// Auto-login is offered only if the saved last-activity time is at most this many minutes
        /// old.
        /// </summary>
        private const int _maxAutoLoginIntervalMin = 30;
        protected DeviceConnectionProperties _properties;
        /// <summary>
        /// Set when the user cancels the progress dialog or the view is restored mid-login; it
        /// suppresses error dialogs and forces a final controller reset in DoLogin.
        /// </summary>
        private bool _operarionCanceled = false;

        public DeviceLoginController(DeviceConnectionProperties properties)
        {
            _properties = properties;
        }

        public override void OnViewAttached(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewAttached(view);
            _view = view as IDeviceLoginView;

            AddHandler(new CoreEventHandler<DeviceConnectionProperties>(
                (handler) => { _view.OnLoginRequested += handler; },
                OnLoginRequested));

            AddHandler(new CoreEventHandler(
                (handler) => { _view.OnBackButtonClicked += handler; },
                () => { if (!LoginingNow) PushOnCloseButtonPressed(); }));

            // The user id is restored only for the device the settings were saved for.
            if (!string.IsNullOrEmpty(MobileSettings.Instance.DeviceMacAddress)        &&
                !string.IsNullOrEmpty(MobileSettings.Instance.DeviceUserId)            &&
                (MobileSettings.Instance.DeviceMacAddress == _properties.MacAddress))
            {
                _view.UserId = MobileSettings.Instance.DeviceUserId;
            }

            // Runs after the user id pre-fill and may set the same saved id again together with
            // the masked password.
            DoAutoLogin();
        }

        public override void OnResume()
        {

        }

        /// <summary>
        /// Guards DoLogin against re-entry, blocks the back button while a login runs, and makes
        /// OnViewRestored cancel a running login.
        /// </summary>
        protected bool LoginingNow { get; set; }

        protected virtual async void OnLoginRequested(DeviceConnectionProperties properties)
        {
            // Name and MAC always come from the properties this controller was built with, not
            // from the view.
            properties.Name = _properties.Name;
            properties.MacAddress = _properties.MacAddress;

            if (string.IsNullOrEmpty(properties.UserId) || string.IsNullOrEmpty(properties.UserPassword))
            {
                // When auto-login is on, missing credentials also reset the saved device login
                // settings before the error is shown.
                if (MobileSettings.Instance.IsDeviceAutoLoginEnabled)
                {
                    MobileSettings.Instance.ResetDeviceLoginSettings();
                }

                await ShowError(_utils.GetLocalizedString(LocalizedStringKey.LAB_ENTER_CREDENTIALS));
                return;
            }

            if (MobileSettings.Instance.IsDeviceAutoLoginEnabled)
            {
                // For example, if the saved id is "u1" and the field still shows the mask, the
                // saved password is used. If either the id or the password was edited, the saved
                // login is reset and the typed values are sent as they are.
                if ((properties.UserId == MobileSettings.Instance.DeviceUserId)     &&
                    (properties.UserPassword == _maskedPassword))
                {
                    properties.UserPassword = MobileSettings.Instance.DevicePassword;
                }
                else
                {
                    MobileSettings.Instance.ResetDeviceLoginSettings();
                }
            }
            DoLogin(properties);
        }

        /// <summary>
        /// This function tries to establish a connection to the device and log into it
        /// </summary>
        private async void DoLogin(DeviceConnectionProperties properties)
        {
            // A second request while one is running is ignored.
            if (LoginingNow)
            {
                return;
            }
            LoginingNow = true;
            _operarionCanceled = false;

            var dialog = Utils.Instance.Dialog;
            
            var dialogParams = new Mobile.Common.Application.Interfaces.DialogParams
            {
                Title = string.Empty,
                Message = _utils.GetLocalizedString(LocalizedStringKey.LAB_LOGGING_TO_DEVICE),
                PositiveButton = Mobile.Common.Application.Interfaces.DialogResult.NONE,
                NegativeButton = Mobile.Common.Application.Interfaces.DialogResult.Cancel,
                ActiveBackground = false,
                ShowLoading = true,
            };

            // The completion source is passed to the dialog and is set to NONE below once the work
            // ends; the watcher task acts only if the awaited result is Cancel.
            var completion = new TaskCompletionSource<Mobile.Common.Application.Interfaces.DialogResult>();
            Task<Mobile.Common.Application.Interfaces.DialogResult> dialogResult = dialog.Show(dialogParams, completion);

            // Not awaited: it runs beside the login and, on Cancel, marshals
            // OnCancelLoginRequested back to the UI thread.
            Task.Run(async () =>
            {
                var result = await dialogResult;
                if (result == Mobile.Common.Application.Interfaces.DialogResult.Cancel)
                {
                    Utils.Instance.Application.RunOnUIThread(() => OnCancelLoginRequested());
                }
            });

            var controller = S1000Controller.Instance;
            bool isUserLoggedIn = false;

            try
            {
                System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();
                var result = await controller.Login(properties);
                if (result)
                {
                    // Credentials are saved as soon as the device accepts them, before
                    // configuration is fetched; if a later step fails, the cleanup below calls
                    // ResetLoginData.
                    UpdateLoginData(properties.MacAddress, properties.UserId, properties.UserPassword);

                    stopWatch.Stop();
                    NetLogger.LogMessage($"PERFORMANCE: Login -> {stopWatch.ElapsedMilliseconds}");

                    dialogParams.Message = _utils.GetLocalizedString(LocalizedStringKey.LAB_FETCHING_CONFIGURATION);
                    dialog.UpdateDialog(dialogParams);

                    bool configResult = false;

                    try
                    {
                        stopWatch = System.Diagnostics.Stopwatch.StartNew();
                        configResult = await controller.FetchConfiguration();
                        stopWatch.Stop();
                        NetLogger.LogMessage($"PERFORMANCE: Fetch config -> {stopWatch.ElapsedMilliseconds}");
                    }
                    catch (Exception ex)
                    {
                        NetLogger.LogMessage($"DeviceLoginController::DoLogin: Internal EXCEPTION -> {ex.Message}");

                        // No error dialog is shown after a user cancel.
                        if (!_operarionCanceled)
                        {
                            await ShowError(ex.Message);
                        }
                    }

                    // When configResult is false, whether from a false return or from the
                    // exception above, isUserLoggedIn stays false and the cleanup below runs.
                    if (configResult)
                    {
                        // The domain-status message is replaced by the device-status message
                        // straight away, before either fetch runs.
                        dialogParams.Message = _utils.GetLocalizedString(LocalizedStringKey.LAB_FETCHING_DOMAIN_STATUS);
                        dialog.UpdateDialog(dialogParams);

                        dialogParams.Message = _utils.GetLocalizedString(LocalizedStringKey.LAB_FETCHING_DEVICE_STATUS);
                        dialog.UpdateDialog(dialogParams);

                        // Only FetchDomainStatus is awaited; FetchStatus and FetchEvents are not
                        // awaited here.
                        await controller.FetchDomainStatus();
                        controller.FetchStatus();
                        controller.FetchEvents();

                        isUserLoggedIn = true;
                        DeviceSessionInfo.DeviceName = controller.GetNameForDevice(S1000DeviceType.MainController);
                        DeviceSessionInfo.DeviceId = controller.BluetoothName;
                    }
                    else
                    {
                        NetLogger.LogMessage($"DeviceLoginController::DoLogin -> Unable to fetch configuration");
                    }
                }
                else
                {
                    if (!_operarionCanceled)
                    {
                        await ShowError(string.Format(_utils.GetLocalizedString(LocalizedStringKey.LAB_FAILED_TO_LOG_TO_DEVICE), properties.Name));
                    }
                }

                // Completing the source with NONE after dismissing the dialog lets the watcher
                // task finish without triggering a cancel.
                dialog.DismissDialog(dialogParams);
                completion.TrySetResult(Mobile.Common.Application.Interfaces.DialogResult.NONE);

                if (!isUserLoggedIn)
                {
                    ResetLoginData();
                    controller.Reset();
                }
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage($"DeviceLoginController::DoLogin: General EXCEPTION -> {ex.Message}");
                dialog.DismissDialog(dialogParams);
                completion.TrySetResult(Mobile.Common.Application.Interfaces.DialogResult.NONE);
                ResetLoginData();
                controller.Reset();
                await ShowError(string.Format(_utils.GetLocalizedString(LocalizedStringKey.LAB_EXCEPTION), ex.Message));
            }

            // Runs whatever the outcome above, so a cancelled attempt always ends with a reset
            // controller.
            if(_operarionCanceled)
            {
                controller.Reset();
            }

            await HideLoadingView();
            // The shared session flag is written only when the attempt ends;
            // BrireliaLoginController and ProfileSelectionController read it.
            DeviceSessionInfo.IsDeviceUserLoggedIn = isUserLoggedIn;
            LoginingNow = false;
        }

        /// <summary>
        /// Clears only the password field in the view, so the user id stays for the next attempt.
        /// </summary>
        private void ResetLoginData()
        {
            _view.UserPassword = string.Empty;
            MobileSettings.Instance.ResetDeviceLoginSettings();
        }

        private void UpdateLoginData(string address, string id, string password)
        {
            MobileSettings.Instance.DeviceMacAddress = address;
            MobileSettings.Instance.DeviceUserId = id;
            MobileSettings.Instance.DevicePassword = password;
        }

        /// <summary>
        /// Pre-fills the view for auto-login only when it is enabled, the saved MAC matches this
        /// device and the saved last activity is recent; each failed check after the first resets
        /// the saved login settings and logs the reason.
        /// </summary>
        private void DoAutoLogin()
        {
            if (!MobileSettings.Instance.IsDeviceAutoLoginEnabled)
            {
                return;
            }

            if (MobileSettings.Instance.DeviceMacAddress != _properties.MacAddress)
            {
                // A different device also loses the saved user id and MAC, not only the login
                // settings.
                MobileSettings.Instance.DeviceUserId = string.Empty;
                MobileSettings.Instance.DeviceMacAddress = string.Empty;
                MobileSettings.Instance.ResetDeviceLoginSettings();
                NetLogger.LogMessage("DeviceLoginController::DoAutoLogin() -> unable to autologin to a different device");

                return;
            }

            DateTime lastAutoLoginDateTime;

            // A missing or unparsable saved time counts as expired.
            if (!DateTime.TryParse(MobileSettings.Instance.DeviceLastActivityDateTime, out lastAutoLoginDateTime))
            {
                MobileSettings.Instance.ResetDeviceLoginSettings();
                NetLogger.LogMessage("DeviceLoginController::DoAutoLogin() -> error parsing device last activity date time");

                return;
            }

            // Example: last activity 10:00 and now 10:31 gives 31 minutes, which is above 30, so
            // auto-login is refused; exactly 30 minutes is still allowed.
            if ((DateTime.Now - lastAutoLoginDateTime).TotalMinutes > _maxAutoLoginIntervalMin)
            {
                MobileSettings.Instance.ResetDeviceLoginSettings();
                NetLogger.LogMessage("DeviceLoginController::DoAutoLogin() -> unable to autologin due to a long period of inactivity");

                return;
            }

            // The real password never reaches the view; OnLoginRequested swaps the mask for it.
            _view.UserId = MobileSettings.Instance.DeviceUserId;
            _view.UserPassword = _maskedPassword;
        }

        protected void OnCancelLoginRequested()
        {
            // Only requests cancellation; DoLogin keeps running to its end and does the cleanup.
            _operarionCanceled = true;
            S1000Controller.Instance.CancelCurrentOperation(true);
        }

        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            if (view is IDeviceLoginView)
            {
                _view = view as IDeviceLoginView;

                // A view restored while a login is running cancels that login.
                if (LoginingNow)
                {
                    OnCancelLoginRequested();
                }

                Resubscribe();
            }
        }
    }

    /// <summary>
    /// Replaces the device exchange with a timed delay and marks the session as logged in once the
    /// delay ends.
    /// </summary>
    public class SimulateDeviceLoginController : DeviceLoginController
    {
        public SimulateDeviceLoginController(DeviceConnectionProperties properties) : base(properties)
        {
        }

        /// <summary>
        /// Unlike the base, this skips copying the MAC, the auto-login password swap and the
        /// LoginingNow re-entry check.
        /// </summary>
        protected override async void OnLoginRequested(DeviceConnectionProperties properties)
        {
            properties.Name = _properties.Name;

            if (string.IsNullOrEmpty(properties.UserId) || string.IsNullOrEmpty(properties.UserPassword))
            {
                await ShowError(_utils.GetLocalizedString(LocalizedStringKey.LAB_ENTER_CREDENTIALS));
                return;
            }
            LoginingNow = true;

            var dialog = Utils.Instance.Dialog;

            var dialogParams = new Mobile.Common.Application.Interfaces.DialogParams
            {
                Title = string.Empty,
                Message = _utils.GetLocalizedString(LocalizedStringKey.LAB_LOGGING_TO_DEVICE),
                PositiveButton = Mobile.Common.Application.Interfaces.DialogResult.NONE,
                NegativeButton = Mobile.Common.Application.Interfaces.DialogResult.Cancel,
                ActiveBackground = false,
                ShowLoading = true,
            };

            var completion = new TaskCompletionSource<Mobile.Common.Application.Interfaces.DialogResult>();
            Task<Mobile.Common.Application.Interfaces.DialogResult> dialogResult = dialog.Show(dialogParams, completion);

            Task.Run(async () =>
            {
                var result = await dialogResult;
                if (result == Mobile.Common.Application.Interfaces.DialogResult.Cancel)
                {
                    Utils.Instance.Application.RunOnUIThread(() => OnCancelLoginRequested());
                }
            });

            // A cancel during this wait calls OnCancelLoginRequested, but it neither shortens the
            // wait nor stops the lines below.
            await Task.Delay(Model.Simulation.SimulationConfig.LoginDelayMs);
            dialog.DismissDialog(dialogParams);
            completion.TrySetResult(Mobile.Common.Application.Interfaces.DialogResult.NONE);

            DeviceSessionInfo.DeviceName = properties.Name;
            DeviceSessionInfo.DeviceId = "S1000 Controller";
            DeviceSessionInfo.IsDeviceUserLoggedIn = true;
            LoginingNow = false;
        }
    }
}
