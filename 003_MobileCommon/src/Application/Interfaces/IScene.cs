/*
 * Navigation contract: views are pushed, popped, shown and hidden asynchronously, and isModal
 * selects modal presentation. Floating views are shown and hidden synchronously, and
 * OnViewRestored passes an IView.
 */
using System;
using System.Threading.Tasks;

namespace Mobile.Common.Application.Interfaces
{
    public interface IScene
    {
        event EventHandler<IView> OnViewRestored;

        Task<T> PushAsync<T>(bool isModal) where T : IView;
        Task Pop(bool isModal);

        Task<T> ShowView<T>() where T : IView;
        Task<bool> HideView<T>(T viewObject) where T : IView;

        T ShowFloatingView<T>() where T : IFloatingView;
        void HideFloatingView(IFloatingView view);
    }
}
