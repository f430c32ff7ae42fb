// Stands in for the Android application (BLEApplication and its activities) as IApplication: one UI thread that
// runs the posted actions in order, the application's life-cycle events, and its Scene, Dialog, Utils and System.
// An exception that escapes an action is logged and kept in Errors (where Android would end the app).
using System;
using System.Collections.Concurrent;
using System.Threading;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Services.Sockets;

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
        public ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        public event EventHandler<Exception> OnError;

        public event EventHandler OnLaunched;
        public event EventHandler OnEnteredForeground;
        public event EventHandler OnEnteredBackground;
        public event EventHandler OnUserActivityAppeared;

        public void RunOnUIThread(Action action)
        {
            // A post after Close is dropped: the check and the add go together, apart from CompleteAdding
            lock (_uiActions)
            {
                if (!_uiActions.IsAddingCompleted)
                {
                    _uiActions.Add(action);
                }
            }
        }

        public void SetAppState(bool isForegraund)
        {
            IsForeground = isForegraund;
        }

        public void Close()
        {
            IsClosed = true;
            lock (_uiActions)
            {
                _uiActions.CompleteAdding();
            }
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

        // Returns once every action posted before, and those they posted in turn, have run on the UI thread
        public void WaitForUIThread()
        {
            bool idle = false;

            do
            {
                using (var done = new ManualResetEventSlim())
                {
                    RunOnUIThread(() =>
                    {
                        idle = _uiActions.Count == 0;
                        done.Set();
                    });

                    if (!done.Wait(TimeSpan.FromSeconds(10)))
                    {
                        return;
                    }
                }
            }
            while (!idle);
        }

        private void RunUIThread()
        {
            // Awaits in UI actions go on on the UI thread, as on Android's main looper
            SynchronizationContext.SetSynchronizationContext(new UISynchronizationContext(this));

            foreach (var action in _uiActions.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    NetLogger.LogMessage("PlatformApplication::RunUIThread() -> EXCEPTION: " + ex);
                    Errors.Enqueue(ex);
                    OnError?.Invoke(this, ex);
                }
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
