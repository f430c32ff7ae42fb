using System;

using Mobile.Common.Application;
using Mobile.Common.Core;
using Mobile.Common.Application.Models;
using Mobile.Common.Core.EventHandlers;

using BLEApp.CrossPlatform.Model;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Interfaces;
using Mobile.Common.Application.Interfaces;
using BLEApp.CrossPlatform.Model.Device;

namespace BLEApp.CrossPlatform.Controller
{
	/// <summary>
	/// Lets the user pick a GPS location and saves it to the controller configuration. The view is
	/// read from the controller configuration when attached.
	/// </summary>
	public class GPSLocationController : ViewController
	{
		/// <summary>
		/// The GPSLocationView interface.
		/// </summary>
		protected IGPSLocationView _view;

        /// <summary>
        /// The control that the GPS location is saving.
        /// </summary>
        private bool _savingGPSLocation;

        /// <summary>
        /// Initializes a new instance of the <see cref="Controller.GPSLocationController"/> class.
        /// </summary>
        public GPSLocationController(){

		}

        /// <summary>
        /// Called when the controller is initially created, after the view is created which you can customize.
        /// </summary>
        ///<param name="view">The corresponding view of the controller.</param>
        public override void OnViewAttached(IView view)
		{
			base.OnViewAttached(view);
			// The view must implement IGPSLocationView; otherwise _view is null and the assignment
			// below throws.
			_view = view as IGPSLocationView;
			GPSLocation location = null;
            LORVEVIK.Embedded.Messaging.S1000.Configuration.ControllerConfiguration configuration = S1000Controller.Instance.ControllerConfiguration;
            // With no configuration loaded yet, the view receives a null location instead of
            // coordinates.
            if (configuration != null)
                location = new GPSLocation(configuration.Latitude, configuration.Longitude);
			_view.Location = location;

            AddHandler(new CoreEventHandler<GPSLocation>(
				handler => _view.OnGPSLocationSelected += handler,
                OnLocationSelected));

			AddHandler(new CoreEventHandler(
				handler => _view.OnBackButtonClicked += handler,
				() =>
				{
					PushOnCloseButtonPressed();
				})
			);
		}

        /// <summary>
        /// Called when the controller is resumed by switching from another controller and showing this
        /// controllers view.
        /// </summary>
        public override void OnResume()
        {
        }

        /// <summary>
        /// Handler for when a GPS location is selected.
        /// </summary>
        ///<param name="location">The selected <see cref="GPSLocation"/>.</param>
        protected async void OnLocationSelected(GPSLocation location)
		{
            if (location == null) return;

			// Drops taps that arrive while an earlier save is still awaiting the device, so the
			// location is written only once per attempt.
			if(_savingGPSLocation)
			{
				return;
			}

			//To prevent delayed user response
			_savingGPSLocation = true;

			// Coordinates are narrowed from double to float for the device call, so precision
			// beyond float is lost.
			if(await S1000Controller.Instance.SaveGPSLocation((float)location.Latitude, (float)location.Longitude))
			{
				await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SuccessSetGPSLocation));
                _savingGPSLocation = false;

                // The screen closes only after a successful save; on failure the user stays here
                // and can retry.
                PushOnCloseButtonPressed();
            }
			else
			{
				await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.FailSetGPSLocation));
            }

            // Cleared on both outcomes so the next selection is accepted.
            _savingGPSLocation = false;
		}

        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            // A restored view is a new instance, so the event handlers are re-bound to it.
            if (view is IGPSLocationView)
            {
                _view = view as IGPSLocationView;
                Resubscribe();
            }
        }
    }
}
