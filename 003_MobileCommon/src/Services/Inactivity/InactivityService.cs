/*
 * Singleton that raises OnInactivityDetected after 60 minutes without a call to
 * RegisterUserActivity. Start begins the timer, each registered activity restarts it, and Stop
 * halts it.
 */
using System;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Sockets;

namespace Mobile.Common.Services.Inactivity
{
    public class InactivityService : IService
    {
        private static readonly InactivityService instance = new InactivityService();

        private readonly Application.Interfaces.Utils.ITimer _inactivityTimer;
        private readonly CoreEventHandler _inactivityHandler;

        private readonly int _inactivityPeriodMinutes = 60;

        private InactivityService()
        {
            _inactivityTimer = AppCore.Instance.Application.Utils.CreateTimer(TimeSpan.FromMinutes(_inactivityPeriodMinutes).TotalMilliseconds);
            // The lambda attaches to the timer's OnTimerElapsed event, with
            // OnInactivityTimerElapsed as the callback passed alongside.
            _inactivityHandler = new CoreEventHandler<DateTime>(handler => _inactivityTimer.OnTimerElapsed += handler, OnInactivityTimerElapsed);
        }

        public static InactivityService Instance => instance;

        public event EventHandler OnInactivityDetected;

        public void Start()
        {
            _inactivityTimer.Start();

            NetLogger.LogMessage($"{DateTime.Now} InactivityService was started");
        }

        public void Stop()
        {
            _inactivityTimer.Stop();

            NetLogger.LogMessage($"{DateTime.Now} InactivityService was stoped");
        }

        public void Resume()
        {
        }

        public void RegisterUserActivity()
        {
            NetLogger.LogMessage($"{DateTime.Now} InactivityService: user activity was registered");

            _inactivityTimer.Restart();
        }

        private void OnInactivityTimerElapsed(DateTime e)
        {
            NetLogger.LogMessage($"{DateTime.Now} InactivityService: {_inactivityPeriodMinutes} mins inactivity was detected");

            // Invoked null-conditionally, so when there are no subscribers the timer elapsing only
            // writes the log entry.
            OnInactivityDetected?.Invoke(this, EventArgs.Empty);
        }
    }
}
