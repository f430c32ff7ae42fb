/*
 * Singleton that refreshes configuration through a data provider: at once on Start, on demand
 * through RefreshConfig, and every five minutes when AutoUpdateConfig is set. The constructor
 * builds the timer and its elapsed handler and selects the local provider. It also copies the
 * environment type from the user settings, so the provider resolves the current environment from
 * that type.
 */
using System;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Environment.Data;
using Mobile.Common.Services.Sockets;

namespace Mobile.Common.Services.Environment
{
    public class EnvironmentService : IService
    {
        private static readonly EnvironmentService instance = new EnvironmentService();

        private ITimer _updateTimer;
        /// <summary>
        /// Built with a lambda that attaches to the timer's OnTimerElapsed event, and with
        /// OnUpdateConfig as the callback.
        /// </summary>
        private CoreEventHandler _updateHandler;

        private IEnvironmentDataProvider _provider;

        private bool IsStarted { get; set; }

        public static EnvironmentService Instance => instance;

        public bool AutoUpdateConfig { get; set; }
        
        private readonly int _updatePeriodMinutes = 5;

        private EnvironmentService()
        {
            _updateTimer = AppCore.Instance.Application.Utils.CreateTimer(TimeSpan.FromMinutes(_updatePeriodMinutes).TotalMilliseconds);
            _updateHandler = new CoreEventHandler<DateTime>(handler => _updateTimer.OnTimerElapsed += handler, OnUpdateConfig);
            
            _provider = new LocalEnvironmentDataProvider();
            Model.Config.Environment.EnvironmentConfig.Instance.Environments.Current.Type = Settings.MobileSettings.Instance.Environment;
        }

        public void Start()
        {
            if (!IsStarted)
            {
                OnUpdateConfig(DateTime.Now);

                // AutoUpdateConfig must be set before Start, because setting it later does not
                // start the timer.
                if (AutoUpdateConfig && !_updateTimer.Enabled)
                {
                    _updateTimer.Start();
                }

                IsStarted = true;

                NetLogger.LogMessage($"{DateTime.Now} EnvironmentService: started");
            }
        }

        public void Stop()
        {
            if (IsStarted)
            {
                if (AutoUpdateConfig && _updateTimer.Enabled)
                {
                    _updateTimer.Stop();
                }

                IsStarted = false;

                NetLogger.LogMessage($"{DateTime.Now} EnvironmentService: stopped");
            }
        }

        /// <summary>
        /// Ignored until Start has run.
        /// </summary>
        public void RefreshConfig()
        {
            if (IsStarted)
            {
                OnUpdateConfig(DateTime.Now);

                NetLogger.LogMessage($"{DateTime.Now} EnvironmentService: refresh requested");
            }
        }

        public void Resume()
        {
        }
        
        private void OnUpdateConfig(DateTime e)
        {
            NetLogger.LogMessage($"{DateTime.Now} EnvironmentService: {_updatePeriodMinutes} mins for configuration to be updated");
            
            // The timer's elapsed time is not used; every trigger simply asks the provider to
            // update.
            _provider.UpdateConfiguration();
        }
    }
}
