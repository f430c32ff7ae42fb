/*
 * Loading screen whose only state is the message text it shows.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using Mobile.Common.Application.Interfaces;
    public interface ILoadingView : IView
    {
        string LoadingText { get; set; }
    }
}
