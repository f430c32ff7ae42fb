// Stands in for the Android app's scene (the activity stack of 002_BLEAppDroid) as IScene: a stack of generic views
// (PlatformView), the views shown over a screen (the loading view), which go with that screen, and the floating views.
// Each view raises OnDidLoad when it is shown and OnDestroyed when it is popped, as the activities did; the view
// that becomes top again after a pop is handed to OnViewRestored.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mobile.Common.Application.Interfaces;

namespace BLEApp.Platform
{
    public class PlatformScene : IScene
    {
        private class Screen
        {
            public IView View { get; set; }
            public bool IsModal { get; set; }
            public List<IView> ShownViews { get; } = new List<IView>();
        }

        private readonly object _lock = new object();
        private readonly List<Screen> _screens = new List<Screen>();
        private readonly List<IView> _shownViews = new List<IView>();
        private readonly List<IFloatingView> _floatingViews = new List<IFloatingView>();

        public event EventHandler<IView> OnViewRestored;

        // For the program and the tests: a view was pushed on the stack or popped from it
        public event EventHandler<IView> OnViewPushed;
        public event EventHandler<IView> OnViewPopped;

        // The pushed views, bottom first
        public List<IView> Views
        {
            get
            {
                lock (_lock)
                {
                    return _screens.Select(screen => screen.View).ToList();
                }
            }
        }

        public IView Top => Views.LastOrDefault();

        // The views shown over the screens (ShowView), oldest first
        public List<IView> ShownViews
        {
            get
            {
                lock (_lock)
                {
                    return _screens.SelectMany(screen => screen.ShownViews).Concat(_shownViews).ToList();
                }
            }
        }

        public List<IFloatingView> FloatingViews
        {
            get
            {
                lock (_lock)
                {
                    return _floatingViews.ToList();
                }
            }
        }

        public Task<T> PushAsync<T>(bool isModal) where T : IView
        {
            var view = (T)PlatformView.Create(typeof(T));

            lock (_lock)
            {
                _screens.Add(new Screen { View = view, IsModal = isModal });
            }

            OnViewPushed?.Invoke(this, view);
            PlatformView.Of(view).Raise(nameof(IView.OnDidLoad));

            return Task.FromResult(view);
        }

        public Task Pop(bool isModal)
        {
            Screen popped = null;
            IView restored = null;

            lock (_lock)
            {
                if (_screens.Count > 0)
                {
                    popped = _screens[_screens.Count - 1];
                    _screens.RemoveAt(_screens.Count - 1);
                    restored = _screens.LastOrDefault()?.View;
                }
            }

            if (popped != null)
            {
                OnViewPopped?.Invoke(this, popped.View);
                PlatformView.Of(popped.View).Raise(nameof(IView.OnDestroyed));

                if (restored != null)
                {
                    OnViewRestored?.Invoke(this, restored);
                }
            }

            return Task.CompletedTask;
        }

        // The view is shown over the top screen and goes with it
        public Task<T> ShowView<T>() where T : IView
        {
            var view = (T)PlatformView.Create(typeof(T));

            lock (_lock)
            {
                (_screens.LastOrDefault()?.ShownViews ?? _shownViews).Add(view);
            }

            PlatformView.Of(view).Raise(nameof(IView.OnDidLoad));

            return Task.FromResult(view);
        }

        // True once the view is hidden, also when it went with its screen
        public Task<bool> HideView<T>(T viewObject) where T : IView
        {
            lock (_lock)
            {
                foreach (var screen in _screens)
                {
                    screen.ShownViews.Remove(viewObject);
                }

                _shownViews.Remove(viewObject);
            }

            return Task.FromResult(true);
        }

        public T ShowFloatingView<T>() where T : IFloatingView
        {
            var view = (T)PlatformView.Create(typeof(T));

            lock (_lock)
            {
                _floatingViews.Add(view);
            }

            PlatformView.Of(view).Raise(nameof(IView.OnDidLoad));

            return view;
        }

        public void HideFloatingView(IFloatingView view)
        {
            lock (_lock)
            {
                _floatingViews.Remove(view);
            }
        }
    }
}
