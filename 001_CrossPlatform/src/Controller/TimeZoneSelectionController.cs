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
    public class TimeZoneSelectionController : ViewController
    {
        /// <summary>
        /// The TimeZoneSelectionView interface.
        /// </summary>
        protected ITimeZoneSelectionView _view;

        /// <summary>
        /// The selected TimeZoneItem.
        /// </summary>
        private TimeZoneItem _timeZone;

        /// <summary>
        /// The control that the time zone is saving.
        /// </summary>
        private bool _savingTimeZone;

        /// <summary>
        /// Initializes a new instance of the <see cref="Controller.TimeZoneSelectionController"/> class.
        /// </summary>
        /// <param name="timeZone">selected TimeZoneItem.</param>
        public TimeZoneSelectionController(TimeZoneItem timeZone)
        {
            _timeZone = timeZone;
        }

        /// <summary>
        /// Called when the controller is initially created, after the view is created which you can customize.
        /// </summary>
        ///<param name="view">The corresponding view of the controller.</param>
        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);
            // Any other view type leaves _view null.
            _view = view as ITimeZoneSelectionView;

            AddHandler(new CoreEventHandler<TimeZoneItem>(
                handler => _view.OnTimeZoneSelected += handler,
                OnTimeZoneSelected));

            AddHandler(new CoreEventHandler(
                handler => _view.OnBackButtonClicked += handler,
                () =>
                {
                    PushOnCloseButtonPressed();
                })
            );

            // The initially selected zone is handed to the view after both handlers are attached.
            _view.TimeZone = _timeZone;
        }

        /// <summary>
        /// Called when the controller is resumed by switching from another controller and showing this
        /// controllers view.
        /// </summary>
        public override void OnResume()
        {
        }

        /// <summary>
        /// Handler for when a time zone is selected.
        /// </summary>
        ///<param name="timezone">The selected <see cref="TimeZoneItem"/>.</param>
        protected async void OnTimeZoneSelected(TimeZoneItem timezone)
        {
            // While a save is in flight, further selections are dropped, so repeated taps during
            // the device round-trip send only one SaveTime.
            if(_savingTimeZone)
            {
                return;
            }

            //To prevent delayed user response
            _savingTimeZone = true;

            // Sends the current UTC time together with the chosen offset. A true result shows the
            // success message and false shows the failure message.
            if (await S1000Controller.Instance.SaveTime(DateTime.UtcNow, timezone.TimeZoneOffset))
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SuccessSetTimeZone));
            }
            else
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.FailSetTimeZone));
            }

            // The flag is cleared only after the message has been awaited, so taps made while the
            // message is up are also ignored.
            _savingTimeZone = false;

            // The screen closes after either outcome.
            PushOnCloseButtonPressed();
        }

        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            if (view is ITimeZoneSelectionView)
            {
                _view = view as ITimeZoneSelectionView;
                // The handler lambdas read _view when they subscribe, so _view must point at the
                // restored instance before Resubscribe runs.
                Resubscribe();
            }
        }
    }
}
