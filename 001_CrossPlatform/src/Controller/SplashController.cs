/*
 * Shows an empty loading view as soon as the splash view attaches, without calling the base
 * attach.
 */
using BLEApp.CrossPlatform.View.Interfaces;

namespace BLEApp.CrossPlatform.Controller
{
    public class SplashController : ViewController
    {
        private ISplashView _splashView;

        public override async void OnViewAttached(Mobile.Common.Application.Interfaces.IView view)
        {
            _splashView = view as ISplashView;
            await ShowLoadingView("");
        }
    }
}
