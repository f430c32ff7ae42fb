// Stands in for the Android application (BLEApplication and its activities) as IApplication: one UI thread that
// runs the posted actions in order, the application's life-cycle events, and its Scene, Dialog, Utils and System.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Mobile.Common.Application.Interfaces;

namespace BLEApp.Platform
{
    public class PlatformApplication : IApplication
    {
        private readonly BlockingCollection<Action> _uiActions = new BlockingCollection<Action>();
        private readonly Thread _uiThread;

        public PlatformApplication(string rootFolder)
        {
            Utils = new PlatformUtils(rootFolder);
            System = new PlatformSystem();

            _uiThread = new Thread(RunUIThread) { IsBackground = true, Name = "UI" };
            _uiThread.Start();
        }

        public IScene Scene { get; set; }
        public IDialog Dialog { get; set; }
        public IUtils Utils { get; }
        public ISystem System { get; }

        public bool IsForeground { get; private set; } = true;
        public bool IsClosed { get; private set; }

        public event EventHandler OnLaunched;
        public event EventHandler OnEnteredForeground;
        public event EventHandler OnEnteredBackground;
        public event EventHandler OnUserActivityAppeared;

        public void RunOnUIThread(Action action)
        {
            if (!_uiActions.IsAddingCompleted)
            {
                _uiActions.Add(action);
            }
        }

        public void SetAppState(bool isForegraund)
        {
            IsForeground = isForegraund;
        }

        public void Close()
        {
            IsClosed = true;
            _uiActions.CompleteAdding();
        }

        public void RaiseOnLaunched() => OnLaunched?.Invoke(this, EventArgs.Empty);

        public void RaiseOnEnteredForeground()
        {
            IsForeground = true;
            OnEnteredForeground?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseOnEnteredBackground()
        {
            IsForeground = false;
            OnEnteredBackground?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseOnUserActivityAppeared() => OnUserActivityAppeared?.Invoke(this, EventArgs.Empty);

        // Returns once every action posted before has run on the UI thread
        public void WaitForUIThread()
        {
            using (var done = new ManualResetEventSlim())
            {
                RunOnUIThread(done.Set);
                done.Wait(TimeSpan.FromSeconds(10));
            }
        }

        private void RunUIThread()
        {
            // Awaits in UI actions go on on the UI thread, as on Android's main looper
            SynchronizationContext.SetSynchronizationContext(new UISynchronizationContext(this));

            foreach (var action in _uiActions.GetConsumingEnumerable())
            {
                action();
            }
        }

        private class UISynchronizationContext : SynchronizationContext
        {
            private readonly PlatformApplication _application;

            public UISynchronizationContext(PlatformApplication application)
            {
                _application = application;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _application.RunOnUIThread(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
