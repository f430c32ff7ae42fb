using System;

using BLEApp.CrossPlatform.Model;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Interfaces;

using Mobile.Common;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Application;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Settings;

using LORVEVIK.Embedded;
using LORVEVIK.Embedded.Messaging;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using BLEApp.CrossPlatform.Model.Device;
using Mobile.Common.Application.Models;

namespace BLEApp.CrossPlatform.Controller
{
    /// <summary>
    /// Controller for the site name, time zone and GPS location screen. Only the site name is saved
    /// here. Time zone and location edits are raised as events for the owner to handle.
    /// </summary>
    public class SystemConfigController : ViewController
    {
        /// <summary>
        /// The EventHandler for the timezone button pressed event.
        /// </summary>
        public event EventHandler<TimeZoneItem> OnEditTimeZoneSelected;

        /// <summary>
        /// The EventHandler for get gps button pressed event.
        /// </summary>
        public event EventHandler OnSetGPSLocationSelected;

        /// <summary>
        /// The SystemConfigurationviewmodel
        /// </summary>
        private SystemConfiguration _sysCfg;

        /// <summary>
        /// The SystemConfig view.
        /// </summary>
        protected ISystemConfigView _view;

        /// <summary>
        /// Basic constructor for the <c>SystemConfigController</c>.
        /// </summary>
        public SystemConfigController() : base()
        {
        }


        /// <summary>
        /// Called when the controller is initially created, after the view is created which you can customize.
        /// </summary>
        ///<param name="view">The corresponding view of the controller.</param>
        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);
            _view = view as ISystemConfigView;

            // A model is built only when the view has none, so a view that kept its model keeps
            // its edits.
            if (_view.SystemConfiguration == null)
            {
                _sysCfg = new SystemConfiguration();

                // Null when the controller configuration is not available. The model then keeps
                // its defaults.
                ControllerConfiguration config = S1000Controller.Instance.ControllerConfiguration;

                if (config != null)
                {
                    _sysCfg.SiteName = config.Name;
                    // Built from the UTC offset alone; the first argument is passed as null.
                    _sysCfg.TimeZone = new TimeZoneItem(null, config.UtcOffset);
                    _sysCfg.Location = new GPSLocation(config.Latitude, config.Longitude);
                }

                _view.SystemConfiguration = _sysCfg;
            }

            AddHandler(new CoreEventHandler(
                handler => _view.OnEditTimeZoneRequested += handler,
                OnEditTimeZoneRequested));

            AddHandler(new CoreEventHandler(
                handler => _view.OnSetGPSLocationRequested += handler,
                OnSetGPSLocationRequested));

            // Subscribes to the model instance present at this moment, not to the view, so
            // replacing SystemConfiguration needs a fresh subscription.
            AddHandler(new CoreEventHandler(
                handler => _view.SystemConfiguration.OnSaveSiteNameRequested += handler,
                OnSaveSiteNameRequested));

            AddHandler(new CoreEventHandler(
                handler => _view.OnBackButtonClicked += handler,
                () => {
                    PushOnCloseButtonPressed();
                }));
        }

        /// <summary>
        /// Called when the controller is resumed by switching from another controller and showing this
        /// controllers view.
        /// </summary>
        public override void OnResume()
        {
            // Re-read on every resume, so the location and time zone shown match the current
            // controller configuration.
            ControllerConfiguration config = S1000Controller.Instance.ControllerConfiguration;
            if (config != null)
            {
                _view.SetGPSLocation(new GPSLocation(config.Latitude, config.Longitude));
                _view.SetTimeZone(new TimeZoneItem(null, config.UtcOffset));
            }
        }

        /// <summary>
        /// The event will handle if timezone button is clicked.
        /// </summary>
        protected void OnEditTimeZoneRequested()
        {
            // Passes the current time zone so the editor can start from it.
            OnEditTimeZoneSelected?.Invoke(this, _view.SystemConfiguration.TimeZone);
        }

        /// <summary>
        /// The event will handle if set location button is clicked.
        /// </summary>
        protected void OnSetGPSLocationRequested()
        {
            OnSetGPSLocationSelected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The event will handle if set the name button is clicked.
        /// </summary>
        protected async void OnSaveSiteNameRequested()
        {
            S1000Controller con = S1000Controller.Instance;

            string name = _view.SystemConfiguration.SiteName;

            // An empty name is neither sent nor reported.
            if (!String.IsNullOrEmpty(name))
            {
                // The user is told the outcome either way.
                if (await con.SetControllerName(name))
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SuccessSetSiteName));
                }
                else
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.FailSetSiteName));
                }
            }
        }

        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            if (view is ISystemConfigView)
            {
                _view = view as ISystemConfigView;
                // Assigned before Resubscribe, because the site-name subscription lambda reads
                // _view.SystemConfiguration.
                _view.SystemConfiguration = _sysCfg;
                Resubscribe();
            }
        }
    }
}
