/*
 * Holds the single application core that wires platform lifecycle events to shared services and
 * re-raises them as its own events. Create must run once before anything else. It stores the
 * application, scene, dialog and native components, builds the service provider, and wraps each
 * source event in a CoreEventHandler. Each wrapper subscribes at once and calls back on the UI
 * thread. On launch it awaits the mediator's StartApp and only then starts the environment and
 * inactivity services. Foreground, background and inactivity changes are passed on to the public
 * events, while user activity is reported to the inactivity service.
 */
using System;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Core.Interfaces;
using Mobile.Common.Framework.Interfaces;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Services.Environment;
using IServiceProvider = Mobile.Common.Services.IServiceProvider;
using Mobile.Common.Services;

namespace Mobile.Common.Core
{
    public class AppCore : IAppCore
    {
        /// <summary>
        /// Built eagerly when the type is first used; the private constructor keeps this the only
        /// instance, so every field below belongs to it and stays unset until Create runs.
        /// </summary>
        private static readonly IAppCore _instance = new AppCore();

        private IControllerMediator Mediator;
        private CoreEventHandler _launchedHandler;
        private CoreEventHandler _enterForegroundHandler;
        private CoreEventHandler _enterBackgroundHandler;
        private CoreEventHandler _userActivityAppearedHandler;
        private CoreEventHandler _userInactivityDetectedHandler;
        private IBTManager _bluetoothManager;
        private INetLogger _netLogger;
        private CoreEventHandler _onPinActivityResult;
        /// <summary>
        /// Reads the environment service's own singleton on each access instead of keeping a
        /// reference to it.
        /// </summary>
        protected EnvironmentService EnvironmentService { get { return Mobile.Common.Services.Environment.EnvironmentService.Instance; } }

        public static IAppCore Instance => _instance;
        public IApplication Application { get; private set; }
        public IScene Scene { get; private set; }
        public IDialog Dialog { get; private set; }
        public IServiceProvider Services { get; private set; }
        public INativeComponentProvider NativeComponents { get; private set; }

        public event EventHandler OnAppEnteredForeground;
        public event EventHandler OnAppEnteredBackground;
        public event EventHandler OnUserInactivityDetected;

        private AppCore()
        {

        }

        /// <summary>
        /// Must be called before any wrapped event fires or Utils is read, because CoreEventHandler
        /// callbacks and Utils both go through Instance.Application.
        /// </summary>
        public void Create(IApplication application, INativeComponentProvider nativeComponentProvider, IControllerMediator mediator)
        {
            Application = application;
            Scene = application.Scene;
            Dialog = application.Dialog;
            NativeComponents = nativeComponentProvider;
            // Services is assigned before the handlers below because their subscribe lambdas run
            // inside the CoreEventHandler constructor and read Services.InactivityService and
            // Services.TouchAuth right away.
            Services = Mobile.Common.Services.ServiceProvider.Create(nativeComponentProvider);
            Mediator = mediator;
            _netLogger = NativeComponents.NetLogger;

            _launchedHandler          = new CoreEventHandler(handler => { Application.OnLaunched += handler; }, AppLaunchedAsync);
            _enterForegroundHandler   = new CoreEventHandler(handler => { Application.OnEnteredForeground += handler; }, AppEnteredForeground);
            _enterBackgroundHandler   = new CoreEventHandler(handler => { Application.OnEnteredBackground += handler; }, AppEnteredBackground);
            _userActivityAppearedHandler = new CoreEventHandler(handler => { Application.OnUserActivityAppeared += handler; }, OnApplicationUserActivityAppeared);
            _userInactivityDetectedHandler = new CoreEventHandler(handler => { Services.InactivityService.OnInactivityDetected += handler; }, UserInactivityDetected);
            // A PIN result from the touch authentication service marks the application as in the
            // foreground through SetAppIsInForegraund.
            _onPinActivityResult      = new CoreEventHandler(handler => { Services.TouchAuth.OnPinResult += handler; }, SetAppIsInForegraund);
            _bluetoothManager         = NativeComponents.BluetoothManager;

            _bluetoothManager.EnableDebugTrace(false);
        }
        /// <summary>
        /// Throws NullReferenceException if read before Create has set Application.
        /// </summary>
        public static IUtils Utils
        {
            get { return Instance.Application.Utils; }
        }

        private async void AppLaunchedAsync()
        {
            NetLogger.LogMessage("AppCore::AppLaunchedAsync() ->");

            // The services start only after StartApp completes; because the method is async void,
            // the event that triggers it cannot await it.
            await Mediator.StartApp();
            StartServices();
        }

        private void StartServices()
        {
            StartEnvironmentService();
            StartInactivityService();
        }
        private void ResumeServices()
        {

        }
        private void PauseServices()
        {

        }

        private void StartInactivityService()
        {
            // The null-conditional calls make this do nothing if Services or its inactivity
            // service is absent.
            Services?.InactivityService?.Start();
        }
        private void StartEnvironmentService()
        {
            EnvironmentService.Start();
        }

        private void SetAppIsInForegraund()
        {
            Application.SetAppState(true);
        }

        /// <summary>
        /// Reached through CoreEventHandler, so it runs on the UI thread, and so do the subscribers
        /// of OnAppEnteredForeground.
        /// </summary>
        protected void AppEnteredForeground()
        {
            ResumeServices();
            OnAppEnteredForeground?.Invoke(this, EventArgs.Empty);
        }

        protected void AppEnteredBackground()
        {
            PauseServices();
            OnAppEnteredBackground?.Invoke(this, EventArgs.Empty);
        }

        protected void UserInactivityDetected()
        {
            OnUserInactivityDetected?.Invoke(this, EventArgs.Empty);
        }

        protected void OnApplicationUserActivityAppeared()
        {
            Services?.InactivityService?.RegisterUserActivity();
        }
    }
}
