/*
 * Screen controller that only wires the view's back button to PushOnCloseButtonPressed, which
 * closes this screen.
 */
using BLEApp.CrossPlatform.View.Interfaces;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Core.EventHandlers;

namespace BLEApp.CrossPlatform.Controller
{
	public class QRGController : ViewController
	{
        protected IQRGView _view;

        public QRGController()
        {
        }

        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);
            // Null if the view does not implement IQRGView.
            _view = view as IQRGView;     

            AddHandler(new CoreEventHandler(handler => _view.OnBackButtonClicked += handler, () => { PushOnCloseButtonPressed(); }));
        }
    }
}
