/*
 * Base class for screen controllers. It keeps the view lifecycle hooks, a list of core event
 * handlers that are released on stop, a single loading overlay guarded by a flag, and helpers that
 * show message and choice dialogs through the shared dialog service. Its constructor also installs
 * a data error handler on the shared data provider. That handler logs every network or data
 * failure and shows a dialog only while the site service reports it is updating. Subclasses call
 * the protected helpers from async code and override the lifecycle methods they need.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Data;
using BLEApp.CrossPlatform.Localization;
using BLEApp.CrossPlatform.Services;
using BLEApp.CrossPlatform.View.Interfaces;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Core.Interfaces;
using Mobile.Common.Data;
using Mobile.Common.Model.Exceptions;
using Mobile.Common.Services.Sockets;

namespace BLEApp.CrossPlatform.Controller
{
    public abstract class ViewController
    {
        #region Fields

        /// <summary>
        /// Read from the core once at construction; used here only to look up localized strings.
        /// </summary>
        protected IUtils _utils;

        /// <summary>
        /// Handlers added through AddHandler; OnStop unsubscribes and empties this list, and
        /// Resubscribe walks the same list.
        /// </summary>
        private readonly List<CoreEventHandler> _coreEventHandlers = new List<CoreEventHandler>();
        /// <summary>
        /// The overlay returned by the scene; reset to null after it is hidden.
        /// </summary>
        private ILoadingView _loadingView;
        /// <summary>
        /// Starts true so the first ShowLoadingView call actually asks the scene for an overlay; it
        /// becomes false only once the scene has returned one.
        /// </summary>
        private bool _isLoadingViewHidden = true;
        /// <summary>
        /// Captured once in the constructor; the dialog helpers below read AppCore.Instance.Dialog
        /// at call time instead of using this field.
        /// </summary>
        protected readonly IDialog _dialogProvider;
        #endregion

        #region Events

        // Events
        public event EventHandler OnCloseButtonClicked;
        /// <summary>
        /// Static, so every controller instance shares one subscriber list, and a subscriber hears
        /// FireUpdateProfileData from any controller.
        /// </summary>
        public static event EventHandler OnUpdateProfileData;
        #endregion

        #region Properties

        // Properties
        public bool ClosingView { get; set; }
        protected IView View { get; set; }
        /// <summary>
        /// Resolved from the singleton on every access rather than cached.
        /// </summary>
        protected IAppCore Core
        {
            get { return AppCore.Instance; }
        }
        protected IApplication Application
        {
            get { return AppCore.Instance.Application; }
        }
        #endregion
   
        #region Constructor

        /// <summary>
        /// The error handler is installed first. It replaces DataProvider.Instance.ErrorHandler, so
        /// the most recently constructed controller is the one whose dialogs report data errors.
        /// </summary>
        protected ViewController()
        {         
            // Add DataErrorHandler
            InitDataErrorHandler();
            // Set DialogProvider
            _dialogProvider = AppCore.Instance.Dialog;
       
            // Utils
            _utils = AppCore.Utils;
       
        }
        #endregion

        #region IViewController

        // Called when view is attached
        public virtual void OnViewAttached(IView view)
        {
            // Called when the view has been attached, performing setup here can be fruitfull,
            // as this method is called after creation and therefor no previous state exists
        }

        public virtual void OnResume()
        {
            // Perform action when view is resumed
        }

        public virtual void OnPause()
        {
            // Perform action when view is paused
        }

        /// <summary>
        /// Overrides should call the base method, or the handlers stay subscribed. Null entries are
        /// skipped, and because the list is cleared, a later Resubscribe does nothing until
        /// handlers are added again.
        /// </summary>
        public virtual void OnStop()
        {
            // Perform action when view is stopped
            foreach (var evt in _coreEventHandlers)
            {
                evt?.Unsubscribe();
            }
            _coreEventHandlers.Clear();

        }

        public virtual void OnViewRestored(IView view)
        {
            // Called when an already existing ViewController is restored with a new view
            // (typically after a device rotation from portrait to landscape or the other way)
        }

        // Called when view is destroyed
        public virtual void OnViewDestroyed()
        {
            // Perform destruction
        }
        #endregion

        #region ViewController
        /// <summary>
        /// Only records the handler; it does not subscribe it and does not check for duplicates.
        /// </summary>
        public virtual void AddHandler(CoreEventHandler handler)
        {
            _coreEventHandlers.Add(handler);
        }

        /// <summary>
        /// Hook for subclasses; runs first in CatchUnauthorizedException, before the overlay is
        /// hidden and the logout message is shown.
        /// </summary>
        protected virtual void OnUserLoggedOut()
        {
        }

        // Dialogs
        protected async Task CatchUnauthorizedException(UnauthorizedException ex)
        {
            // Order matters: the subclass reacts to the logout, the overlay is removed, and then
            // the localized logout notice is shown as an info dialog.
            OnUserLoggedOut();
            await HideLoadingView();
            await ShowInfo(string.Format(_utils.GetLocalizedString(LocalizedStringKey.YouHaveBeenLoggedOut), "Brirelia"));
        }

        /// <summary>
        /// Hides the overlay first so the dialog is not shown while the loading view is still up.
        /// </summary>
        protected async Task ShowDialog(string title, string message)
        {
            await HideLoadingView();

            var dialog = AppCore.Instance.Dialog;
            var parameters = new DialogParams()
            {
                Title = title,
                Message = message
            };

            await dialog.Show(parameters);
        }

        /// <summary>
        /// Yes/No question whose message is chosen by activate, for example activate true shows
        /// activateText; the title is empty either way. Unlike the single-message ShowDialog, it
        /// does not hide the overlay first.
        /// </summary>
        protected async Task<DialogResult> ShowDialog(bool activate, string activateText, string deactivateText)
        {
            var dialog = AppCore.Instance.Dialog;
            var parameters = new DialogParams()
            {                
                PositiveButton = DialogResult.Yes,
                NegativeButton = DialogResult.No
            };

            if (activate)
            {
                parameters.Title = string.Empty;
                parameters.Message = activateText;
            }
            else
            {
                parameters.Title = string.Empty;
                parameters.Message = deactivateText;
            }

            return await dialog.Show(parameters);
        }

        /// <summary>
        /// Same Yes/No choice, but both title and message are chosen by activate; the result is the
        /// button the user pressed.
        /// </summary>
        protected async Task<DialogResult> ShowDialog(bool activate, string activateTitle, string deactivateTitle, string activateText, string deactivateText)
        {
            var dialog = AppCore.Instance.Dialog;
            var parameters = new DialogParams()
            {
                PositiveButton = DialogResult.Yes,
                NegativeButton = DialogResult.No
            };

            if (activate)
            {
                parameters.Title = activateTitle;
                parameters.Message = activateText;
            }
            else
            {
                parameters.Title = deactivateTitle;
                parameters.Message = deactivateText;
            }

            return await dialog.Show(parameters);
        }

        /// <summary>
        /// Uses the default info title; the overlay is hidden through ShowDialog.
        /// </summary>
        protected async Task ShowInfo(string message)
        {
            await ShowDialog(LocalizationHelper.Dialog.InfoTitle.Default, message);
        }

        /// <summary>
        /// Uses the default error title; the overlay is hidden through ShowDialog.
        /// </summary>
        protected async Task ShowError(string message)
        {
            await ShowDialog(LocalizationHelper.Dialog.ErrorTitle.Default, message);
        }

        // Loading view
        protected async Task ShowLoadingView(string text = "")
        {
            try 
            {				
                NetLogger.LogMessage("ShowLoadingView(text=" + text + ")");
			    // Calls made while an overlay is already shown are ignored, so repeated calls do
			    // not stack overlays and the text is not replaced.
			    if (_isLoadingViewHidden)
			    {

                    var scene = AppCore.Instance.Scene;
                    if (scene != null)
                    {
                        _loadingView = await scene.ShowView<ILoadingView>();
                        // A null view from the scene leaves the flag true, so a later call will
                        // try again.
                        _isLoadingViewHidden = _loadingView == null;
                        if (!string.IsNullOrEmpty(text))
                        {
                            _loadingView.LoadingText = text;
                        }
                    }
                }
            }
			catch (Exception ex) 
			{				
				// Failures are only logged, so awaiting callers never see an exception from
				// showing the overlay.
				NetLogger.LogMessage("Unexpected Exception in ShowLoadingView. Message: " + ex.Message);
			}
		}

        /// <summary>
        /// Call only while an overlay is shown; an empty or null text leaves the current text
        /// unchanged.
        /// </summary>
        protected void SetLoadingViewText(string text = "")
        {
            if (!string.IsNullOrEmpty(text))
            {
                _loadingView.LoadingText = text;
            }
        }

        protected async Task HideLoadingView()
        {
            try
            {
                NetLogger.LogMessage("HideLoadingView");
                if (!_isLoadingViewHidden)
                {
                    // The flag takes the scene's result, so the next ShowLoadingView works only if
                    // HideView reported success.
                    _isLoadingViewHidden = await AppCore.Instance.Scene.HideView(_loadingView);
                    _loadingView = null;
                }
            }
			catch (Exception ex) 
			{				
				NetLogger.LogMessage("Unexpected Exception in HideLoadingView. Message: " + ex.Message);
			}
        }

        // Profile data
        protected void FireUpdateProfileData()
        {
            // Raised with this controller as sender and empty event data.
            OnUpdateProfileData?.Invoke(this, new EventArgs());
        }
        #endregion


        #region ErrorHandling

        protected void PushOnCloseButtonPressed()
        {
            // Raised with this controller as sender; the event is per instance, unlike
            // OnUpdateProfileData.
            OnCloseButtonClicked?.Invoke(this, new EventArgs());
        }

        private void InitDataErrorHandler()
        {
            // Each action logs the exception every time and shows a dialog only while the site
            // service status is Updating, so errors during other states reach the log alone.
            DataProvider.Instance.ErrorHandler = new DataErrorHandler {

                UnauthorizedAction = async ex => {
                    NetLogger.LogMessage("UnauthorizedException. Message: " + ex.Message);
                    // An unauthorized reply during an update marks the site offline before running
                    // the logout flow.
                    if (BrireliaSiteService.Instance.Status == BrireliaSiteStatus.Updating) {
                        BrireliaSiteService.Instance.UpdateOfflineStatus();
                        await CatchUnauthorizedException(ex);
                    }
                },

                TimeoutAction = async ex => {
                    NetLogger.LogMessage("TimeoutException. Message: " + ex.Message);
                    if (BrireliaSiteService.Instance.Status == BrireliaSiteStatus.Updating) {
                        // The timeout text itself is shown under the info title.
                        await ShowInfo(ex.Message);
                    }
                },

                BackendAction = async ex => {
                    NetLogger.LogMessage("BackendException. Message: " + ex.Message);
                    if (BrireliaSiteService.Instance.Status == BrireliaSiteStatus.Updating) {
                        await ShowDialog(LocalizationHelper.Dialog.ErrorTitle.Backend, ex.Message);
                    }
                },

                NoInternetAction = async ex => {
                    NetLogger.LogMessage("NoInternetException. Message: " + ex.Message);
                    if (BrireliaSiteService.Instance.Status == BrireliaSiteStatus.Updating) {
                        await ShowError(ex.Message);
                    }
                    // Runs whatever the status, after the error dialog when one is shown.
                    BrireliaSiteService.Instance.UpdateOfflineStatus();
                },

                NetworkAction = async (NetworkException ex) => {
                    // The log line carries the network error code; the dialog shows only the
                    // message.
                    NetLogger.LogMessage($"NetworkException. Code: {ex.Code}, Message: {ex.Message}");
                    if (BrireliaSiteService.Instance.Status == BrireliaSiteStatus.Updating) {
                        await ShowDialog(LocalizationHelper.Dialog.ErrorTitle.Network, ex.Message);
                    }
                },

                DataAction = async ex => {
                    NetLogger.LogMessage("DataException. Message: " + ex.Message);
                    if (BrireliaSiteService.Instance.Status == BrireliaSiteStatus.Updating) {
                        // The exception text is not shown; the user sees the general localized
                        // error.
                        await ShowError(LocalizationHelper.Error.General);
                    }
                }
            };
        }

         /// <summary>
         /// Builds a handler with only a backend action and does not install it, so the caller
         /// decides where it applies.
         /// </summary>
         protected DataErrorHandler InitLoginDataErrorHandler()
        {
            return new DataErrorHandler
            {
                BackendAction = async ex =>
                {
                    string translation = string.Empty;
                    // A missing key leaves translation null, which the whitespace check below
                    // turns into the general error.
                    LocalizationHelper.LocalizedErrors.Login.TryGetValue(ex.ErrorNo, out translation);
                    
                    // ErrorNo 0 uses the backend's own text; for example ErrorNo 0 with an empty
                    // message falls through to the general error, and a nonzero ErrorNo without a
                    // login entry does the same.
                    string message = ex.ErrorNo == 0 ? ex.Message : translation;
                    message = string.IsNullOrWhiteSpace(message) ? LocalizationHelper.Error.General : message;
                    
                    NetLogger.LogMessage($"BackendException. Message: {message} ErrorNo: {ex.ErrorNo}");
                    await ShowDialog(LocalizationHelper.Dialog.ErrorTitle.Backend, message);
                }
            };
        }
        #endregion

        #region Core

        /// <summary>
        /// Subscribes every non-null handler still in the list; after OnStop the list is empty, so
        /// this is useful only between AddHandler and OnStop.
        /// </summary>
        protected void Resubscribe()
        {
            foreach (var evt in _coreEventHandlers)
            {
                evt?.Subscribe();
            }
        }

        /// <summary>
        /// OK/Cancel dialog shown after the overlay is hidden; returns the pressed button.
        /// </summary>
        protected async Task<DialogResult> ShowCancelOkDialog(string title, string message)
        {
            await HideLoadingView();

            var dialog = AppCore.Instance.Dialog;
            var parameters = new DialogParams()
            {
                Title = title,
                Message = message,
                PositiveButton = DialogResult.OK,
                NegativeButton = DialogResult.Cancel
            };

            return await dialog.Show(parameters);
        }

        /// <summary>
        /// Reboot/Cancel dialog shown after the overlay is hidden; returns the pressed button.
        /// </summary>
        protected async Task<DialogResult> ShowCancelRebootDialog(string title, string message)
        {
            await HideLoadingView();

            var dialog = AppCore.Instance.Dialog;
            var parameters = new DialogParams()
            {
                Title = title,
                Message = message,
                PositiveButton = DialogResult.Reboot,
                NegativeButton = DialogResult.Cancel
            };

            return await dialog.Show(parameters);
        }

        /// <summary>
        /// OK/DontAllow dialog shown after the overlay is hidden; returns the pressed button.
        /// </summary>
        protected async Task<DialogResult> ShowDontAllowUploadDialog(string title, string message)
        {
            await HideLoadingView();

            var dialog = AppCore.Instance.Dialog;
            var parameters = new DialogParams()
            {
                Title = title,
                Message = message,
                PositiveButton = DialogResult.OK,
                NegativeButton = DialogResult.DontAllow
            };

            return await dialog.Show(parameters);
        }

        /// <summary>
        /// Has only an OK button, so the result reflects OK or however the dialog service reports a
        /// dismissal.
        /// </summary>
        protected async Task<DialogResult> ShowWarningOk(string title, string message)
        {
            await HideLoadingView();

            var dialog = AppCore.Instance.Dialog;
            var parameters = new DialogParams()
            {
                Title = title,
                Message = message,
                PositiveButton = DialogResult.OK
            };

            return await dialog.Show(parameters);
        }

        #endregion Core
    }
}
