using Mobile.Common;
using Mobile.Common.Settings;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Application;
using Mobile.Common.Application.Interfaces;

using BLEApp.CrossPlatform.Model;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.Model.Device;

namespace BLEApp.CrossPlatform.Controller
{
	/// <summary>
	/// Backs the settings page. It copies the stored settings into the view on attach and restore,
	/// and writes them back when the view raises OnAppSettingsUpdated.
	/// </summary>
	public class AppSettingsController : ViewController
	{
		protected IAppSettingsView _view;

		public AppSettingsController() : base()
		{
		}

        /// <summary>
        /// Called when the controller is initially created, after the view is created which you can customize.
        /// </summary>
        ///<param name="view">The corresponding view of the controller.</param>
		public override void OnViewAttached(IView view)
		{
			base.OnViewAttached(view);
			_view = view as IAppSettingsView;

			AddHandler(new CoreEventHandler(
				handler => _view.OnBackButtonClicked += handler,
				() =>
				{
					PushOnCloseButtonPressed();
				})
			);

			AddHandler(new CoreEventHandler(
				handler => _view.OnAppSettingsUpdated += handler,
                OnAppSettingsUpdated));

			InitSettings();
		}

        /// <summary>
        /// Called when the controller is resumed by switching from another controller and showing this
        /// controllers view.
        /// </summary>
        public override void OnResume()
        {
        }

        /// <summary>
        /// Inits all the settings on the Settings page.
        /// </summary>
        private void InitSettings()
		{
			_view.InactivityDisconnectTimeout = MobileSettings.Instance.InactivityDisconnectTimeout;
            // The language is persisted as an int. OnAppSettingsUpdated casts it back, so changing
            // the numeric values of Language changes how stored settings are read.
            _view.CurrentLanguage = (Language)MobileSettings.Instance.CurrentLanguage;
		}

        /// <summary>
        /// Handler for when the settings are updated (saved) clicked.
        /// </summary>
        private void OnAppSettingsUpdated()
		{
			MobileSettings.Instance.InactivityDisconnectTimeout = _view.InactivityDisconnectTimeout;
            MobileSettings.Instance.CurrentLanguage = (int)_view.CurrentLanguage;
		}

        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            // A view of another type is ignored and _view keeps pointing at the previous instance.
            if (view is IAppSettingsView)
            {
                _view = view as IAppSettingsView;
                // Reload the settings before Resubscribe so the new view shows the stored values.
                InitSettings();
                Resubscribe();
            }

        }
    }
}
