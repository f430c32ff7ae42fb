/*
 * Shows a release-notes text given at construction. Both attaching and restoring a view copy that
 * text into the view. The view's back button is wired to the close-button action.
 */
using BLEApp.CrossPlatform.View.Interfaces.Firmware;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Core.EventHandlers;

namespace BLEApp.CrossPlatform.Controller.Firmware
{
    /// <summary>
    /// Controller for the firmware release notes view
    /// </summary>
    public class FirmwareReleaseNotesController : ViewController
    {
        protected IFirmwareReleaseNotesView _view;
        private readonly string _text;

        public FirmwareReleaseNotesController(string text)
        {
            _text = text;
        }

        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);
            // Attaching does not check the view type the way OnViewRestored does.
            _view = view as IFirmwareReleaseNotesView;
            _view.Text = _text;

            AddHandler(new CoreEventHandler(handler => _view.OnBackButtonClicked += handler, () => { PushOnCloseButtonPressed(); }));
        }

        public override void OnViewRestored(IView view)
        {
            base.OnViewRestored(view);

            // A restored view of any other type is ignored, and the earlier _view and its text
            // stay in place.
            if (view is IFirmwareReleaseNotesView)
            {
                _view = view as IFirmwareReleaseNotesView;
                // The text is set again because the restored view object is the one now shown.
                _view.Text = _text;
                Resubscribe();
            }
        }
    }
}
