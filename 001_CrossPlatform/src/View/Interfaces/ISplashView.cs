/*
 * View contract for the splash screen; adds nothing to IView.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using Mobile.Common.Application.Interfaces;

    public interface ISplashView : IView
    {
    }
}
