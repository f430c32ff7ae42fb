/*
 * Keeps a stack of screen controllers in step with the scene's stack of views, so each push or pop
 * of a controller goes with the matching view and the right OnPause, OnResume and OnStop calls. A
 * single instance subscribes to app foreground and background events and to device session state
 * updates. A session change either collapses the stack to its bottom entry or resets it to profile
 * selection, and changes that arrive in the background wait until the app returns. LaunchApp is
 * meant to run before StartApp: it shows the splash, which StartApp then replaces with the home
 * screen. Each Push method wires its controller's events to further pushes, and CloseCurrentView
 * only closes the top controller when that controller raised the close.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Common.Core;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Core.Interfaces;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Model;
using Mobile.Common.Application.Interfaces;
using BLEApp.CrossPlatform.Controller;
using BLEApp.CrossPlatform.Controller.Floating;
using BLEApp.CrossPlatform.Controller.Auth;
using BLEApp.CrossPlatform.Controller.Firmware;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Interfaces.Firmware;
using BLEApp.CrossPlatform.View.Interfaces.Controls;

namespace BLEApp.CrossPlatform
{
    public class ControllerMediator : IControllerMediator
    {
        /// <summary>
        /// Created eagerly, so its constructor, and with it every event subscription, runs once for
        /// the life of the process.
        /// </summary>
        private static readonly ControllerMediator instance = new ControllerMediator();

        /// <summary>
        /// The top of the stack is the controller whose view is showing, and the order matches the
        /// order views were pushed onto the scene. The bottom entry is the splash or home
        /// controller, which PopAllControllers never removes.
        /// </summary>
        private readonly Stack<ViewController> _controllers = new Stack<ViewController>();
        /// <summary>
        /// Floating controllers are kept apart from the view stack; only lookup and removal of them
        /// are shown here.
        /// </summary>
        private readonly IList<BaseFloatingController> _floatingControllers = new List<BaseFloatingController>();

        /// <summary>
        /// Starts as logged out, so the first home push also opens profile selection on top of it.
        /// </summary>
        private DeviceSessionState _deviceSessionState = new DeviceSessionState { IsDeviceLoggedIn = false };

        private readonly AuthController _authController;

        /// <summary>
        /// Rebuilt on every StartApp call after the previous one is unsubscribed, so a second
        /// StartApp does not attach OnViewRestored twice.
        /// </summary>
        private CoreEventHandler<IView> _viewRestoredHandler;

        /// <summary>
        /// While true, session updates only set _controllersNeedUpdate instead of changing the
        /// stack.
        /// </summary>
        private bool _appInBackgroud = false;
        /// <summary>
        /// Set when a session update arrives in the background, and cleared by the next foreground
        /// event, which then runs one update.
        /// </summary>
        private bool _controllersNeedUpdate = false;

        /// <summary>
        /// Shared across home controller instances: set when sync starts and cleared when its data
        /// is ready. A home screen built in between is told to show the sync UI.
        /// </summary>
        private bool _controllerSyncInProgress = false;

        /// <summary>
        /// Private, so Instance is the only way to reach the mediator. The auth controller's
        /// unauthorized event resumes every controller on the stack.
        /// </summary>
        private ControllerMediator()
        {
            AppCore.Instance.OnAppEnteredForeground += OnAppEnteredForeground;
            AppCore.Instance.OnAppEnteredBackground += OnAppEnteredBackground;
            ModelNotifier<DeviceSessionState>.OnUpdated += DeviceSessionStateUpdated;

            _authController = new AuthController();
            _authController.OnUnauthorized += (sender, e) => ResumeAll();
        }

        public async Task LaunchApp()
        {
            // Discards any controllers left from before without calling OnStop on them or popping
            // their views from the scene.
            _controllers.Clear();

            await PushSplashView();
        }

        public async Task StartApp()
        {
            // Unsubscribe before replacing, otherwise each restart would add one more restore
            // handler.
            _viewRestoredHandler?.Unsubscribe();
            _viewRestoredHandler = new CoreEventHandler<IView>(
                (handler) => AppCore.Instance.Scene.OnViewRestored += handler,
                OnViewRestored);

            // Computed before anything is popped. It is true only when controllers remain and none
            // is the splash, which means an old stack survived. For example, [Home, Settings]
            // gives true and [Splash] gives false.
            var restoringExisting = _controllers.Count > 0 && !IsControllerInitialized(typeof(SplashController));
            if (_controllers.Count > 0)
            {
                // This is if the OS released the app while in the background - so we restore its previous state.
                // At launch home replaces the splash.
                await PopAllControllers();
                // After PopAllControllers exactly one controller is left. Passing that controller
                // as the sender satisfies CloseCurrentView's top-of-stack check, so the stack ends
                // empty and PushHomeView can create a fresh home.
                await CloseCurrentView(_controllers.Peek(), false);
            }

            await PushHomeView();

            if (restoringExisting)
            {
                // Replays the stored session state through the same path as a live update, so the
                // rebuilt stack matches the login state the old one had.
                DeviceSessionStateUpdated(this, _deviceSessionState);
            }
        }

        private void ResumeAll()
        {
            // ToArray takes a snapshot in pop order, top first, so OnResume handlers that change
            // the stack do not disturb the loop.
            foreach (var contr in _controllers.ToArray())
                contr.OnResume();
        }

        private async Task PushSplashView()
        {
            // Exact-type guard: while a splash controller is anywhere on the stack, a second call
            // does nothing.
            if (IsControllerInitialized(typeof(SplashController)))
                return;

            var controller = new SplashController();
            // The controller is pushed before the view is awaited, so a repeated request during
            // the await already finds it and returns. The same order is used in every Push method
            // below.
            PushController(controller);

            // The flag passed here is the value later given to Scene.Pop as isModal when this kind
            // of view closes.
            var view = await AppCore.Instance.Scene.PushAsync<ISplashView>(false);
            controller.OnViewAttached(view);
        }

        private async Task PushHomeView()
        {
            if (IsControllerInitialized(typeof(HomeController)))
                return;

            var controller = new HomeController();
            PushController(controller);

            var view = await AppCore.Instance.Scene.PushAsync<IHomeView>(false);
            controller.OnViewAttached(view);

            // Profile selection is stacked over home before the handlers below are attached, and
            // it is only pushed while no device is logged in.
            if (!_deviceSessionState.IsDeviceLoggedIn)
                await PushProfileSelectionView();

            controller.OnDeviceControlSelected += async (sender, control) =>
            {
                await PushDeviceControlView(control);
            };

            controller.OnEditNetworkConfigSelected += async (sender, e) =>
            {
                await PushNetworkConfigView();
            };

            controller.OnQRGSelected += async (sender, e) =>
            {
                await PushQRGView();
            };

            controller.OnTestNetworkConfigSelected += async (sender, e) =>
            {
                await PushTestNetworkConfigView();
            };

            controller.OnEditSystemConfigSelected += async (sender, e) =>
            {
                await PushSystemConfigView();
            };

            // Node status is forwarded only when the device control screen is on top. If any other
            // screen is showing, the index is dropped.
            controller.OnViewNodeStatusUpdated += (sender, index) =>
            {
                var sen = _controllers.Peek();
                if (sen is DeviceControlController)
                    ((DeviceControlController)sen).UpdateControl (index);
            };

            controller.OnAppSettingsSelected += async (sender, e) =>
            {
                await PushAppSettingsView();
            };

            // Passes false for anonymous use, unlike the profile selection route, which passes
            // true.
            controller.OnBrireliaProfileSelected += async (ssender, e) =>
            {
                await PushBrireliaLoginView(false);
            };

            controller.OnFirmwareUpdateSelected += async (sender, e) =>
            {
                await PushFirmwareUpdateView();
            };

            controller.OnMenuPanicAlarmSelected += async (senderView, outputsList) =>
            {
                await PushPanicAlarmView(outputsList);
            };

            controller.OnPuttyLogSelected += async (senderView, flags) =>
            {
                await PushPuttyLogsView(flags);
            };

            controller.OnSyncStarted += HomeController_OnSyncStarted;
            controller.OnSyncDataReadyForUI += HomeController_OnSyncDataReadyForUI;

            // If sync started on an earlier home instance and has not reported ready, the new home
            // shows the sync UI as well.
            if (_controllerSyncInProgress)
                controller.ShowSyncUI();
        }

        private void HomeController_OnSyncStarted(object sender, EventArgs e)
        {
            _controllerSyncInProgress = true;
        }

        private void HomeController_OnSyncDataReadyForUI(object sender, EventArgs e)
        {
            // Looks for a home controller anywhere on the stack, not the sender. If none is found,
            // nothing is updated, but the flag is still cleared.
            var homeController = (GetControllerByType(typeof(HomeController)) as HomeController);
            homeController?.UpdateUIOnSyncData();

            _controllerSyncInProgress = false;
        }

        /// <summary>
        /// Pops from the top until only the bottom controller remains. For [Home, Profile,
        /// DeviceSelection, DeviceLogin] it runs three times and leaves Home. The remaining
        /// controller is not resumed here; callers do that.
        /// </summary>
        private async Task PopAllControllers()
        {
            NetLogger.LogMessage($"ControllerMediator::PopAllControllers() -> controllers count: {_controllers.Count} ENTER");

            while (_controllers.Count > 1)
            {
                var controller = _controllers.Peek();
                // ClosingView is set first so that a close request from this controller during the
                // awaited pop returns early in CloseCurrentView.
                controller.ClosingView = true;
                controller.OnPause();

                await AppCore.Instance.Scene.Pop(false);
                controller.OnStop();

                // Removed from the stack only after OnStop, so lookups during the scene pop still
                // see it.
                _controllers.Pop();
            }

            NetLogger.LogMessage($"ControllerMediator::PopAllControllers() -> controllers count: {_controllers.Count} EXIT");
        }

        /// <summary>
        /// Reached from home when no device is logged in and from ResetControllers after a logout.
        /// </summary>
        private async Task PushProfileSelectionView()
        {
            if (IsControllerInitialized(typeof(ProfileSelectionController)))
                return;

            var profileController = new ProfileSelectionController();
            PushController(profileController);

            var view = await AppCore.Instance.Scene.PushAsync<IProfileSelectionView>(false);
            profileController.OnViewAttached(view);

            // Entering through this screen marks the login as anonymous usage.
            profileController.OnBrireliaProfileSelected += async (sender, e) =>
            {
                await PushBrireliaLoginView(true);
            };

            profileController.OnBluetoothProfileSelected += async (sender, e) =>
            {
                await PushDeviceSelectionView();
            };

            // Closes with the non-modal flag, matching the push above.
            profileController.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender);
            };
        }

        /// <summary>
        /// Opened from the Bluetooth choice on profile selection.
        /// </summary>
        private async Task PushDeviceSelectionView()
        {
            if (IsControllerInitialized(typeof(DeviceSelectionController)))
                return;

            var deviceController = new DeviceSelectionController();
            PushController(deviceController);

            var view = await AppCore.Instance.Scene.PushAsync<IDeviceSelectionView>(false);
            deviceController.OnViewAttached(view);

            deviceController.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender);
            };

            // The selected device's connection properties go unchanged to the login screen's
            // constructor.
            deviceController.OnDeviceSelected += async (sender, properties) =>
            {
                await PushDeviceLoginView(properties);
            };
        }

        /// <summary>
        /// anonymousEnter is true when reached from profile selection and false from the home menu,
        /// and it is set before the controller is pushed.
        /// </summary>
        private async Task PushBrireliaLoginView(bool anonymousEnter)
        {
            if (IsControllerInitialized(typeof(BrireliaLoginController)))
                return;

            var loginController = new BrireliaLoginController();
            loginController.AnonymousUsage = anonymousEnter;

            PushController(loginController);

            var view = await AppCore.Instance.Scene.PushAsync<IBrireliaLoginView>(true);
            loginController.OnViewAttached(view);

            loginController.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// Only one device login screen can be open. A second device chosen while it is open is
        /// ignored, because its type is already on the stack.
        /// </summary>
        private async Task PushDeviceLoginView(DeviceConnectionProperties properties)
        {
            if (IsControllerInitialized(typeof(DeviceLoginController)))
                return;

            var loginController = new DeviceLoginController(properties);
            PushController(loginController);

            var view = await AppCore.Instance.Scene.PushAsync<IDeviceLoginView>(true);
            loginController.OnViewAttached(view);

            loginController.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// The chosen control item from home is handed to the controller, and UpdateControl later
        /// reaches this controller only while it is on top.
        /// </summary>
        private async Task PushDeviceControlView(IDeviceControlViewItem control)
        {
            if (IsControllerInitialized(typeof(DeviceControlController)))
                return;

            var controlController = new DeviceControlController(control);
            PushController(controlController);

            var view = await AppCore.Instance.Scene.PushAsync<IDeviceControlView>(true);
            controlController.OnViewAttached(view);

            controlController.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// Follows the same pattern as the other modal screens: guard on type, push the controller,
        /// log, await the view, attach it, then wire the close.
        /// </summary>
        private async Task PushNetworkConfigView()
        {
            if (IsControllerInitialized(typeof(NetworkConfigController)))
                return;

            var controller = new NetworkConfigController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<INetworkConfigView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        private async Task PushQRGView()
        {
            if (IsControllerInitialized(typeof(QRGController)))
                return;

            var controller = new QRGController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IQRGView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        private async Task PushTestNetworkConfigView()
        {
            if (IsControllerInitialized(typeof(NetworkTestController)))
                return;

            var controller = new NetworkTestController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<INetworkTestView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// Besides closing, this screen can stack time zone selection or GPS location on top of
        /// itself.
        /// </summary>
        private async Task PushSystemConfigView()
        {
            if (IsControllerInitialized(typeof(SystemConfigController)))
                return;

            var controller = new SystemConfigController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<ISystemConfigView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };

            controller.OnEditTimeZoneSelected += async (sender, timeZone) =>
            {
                await PushTimeZoneSelectionView(timeZone);
            };

            controller.OnSetGPSLocationSelected += async (sender, e) =>
            {
                await PushGPSLocationView();
            };
        }

        /// <summary>
        /// The time zone item supplied by system configuration is passed into the selection
        /// controller.
        /// </summary>
        private async Task PushTimeZoneSelectionView(TimeZoneItem timeZone)
        {
            if (IsControllerInitialized(typeof(TimeZoneSelectionController)))
                return;

            var controller = new TimeZoneSelectionController(timeZone);
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<ITimeZoneSelectionView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        private async Task PushGPSLocationView()
        {
            if (IsControllerInitialized(typeof(GPSLocationController)))
                return;

            var controller = new GPSLocationController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IGPSLocationView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        private async Task PushAppSettingsView()
        {
            if (IsControllerInitialized(typeof(AppSettingsController)))
                return;

            var controller = new AppSettingsController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IAppSettingsView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// Both release notes events open the same screen type, so while one notes screen is open,
        /// a request for the other is ignored.
        /// </summary>
        private async Task PushFirmwareUpdateView()
        {
            if (IsControllerInitialized(typeof(FirmwareUpdateController)))
                return;

            var controller = new FirmwareUpdateController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IFirmwareUpdateView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };

            controller.OnManualFirmwareUpdateSelected += async (sender, e) =>
            {
                await PushManualFirmwareUpdateView();
            };

            controller.OnCurrentReleaseNotesSelected += async (sender, text) =>
            {
                await PushFirmwareReleaseNotesView(text);
            };

            controller.OnUpdateToReleaseNotesSelected += async (sender, text) =>
            {
                await PushFirmwareReleaseNotesView(text);
            };
        }

        /// <summary>
        /// The manual update screen can open release notes as well, so notes may sit over either
        /// firmware screen, but never twice.
        /// </summary>
        private async Task PushManualFirmwareUpdateView()
        {
            if (IsControllerInitialized(typeof(ManualFirmwareUpdateController)))
                return;

            var controller = new ManualFirmwareUpdateController();
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IManualFirmwareUpdateView>(true);
            controller.OnViewAttached(view);

            controller.OnManualFWUpdateReleaseNotesSelected += async (sender, text) =>
            {
                await PushFirmwareReleaseNotesView(text);
            };

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// The text is passed as-is to the controller.
        /// </summary>
        private async Task PushFirmwareReleaseNotesView(string text)
        {
            if (IsControllerInitialized(typeof(FirmwareReleaseNotesController)))
                return;

            var controller = new FirmwareReleaseNotesController(text);
            PushController(controller);

            NetLogger.LogMessage("ControllerMediator::PushView -> Pushed controller " + controller.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IFirmwareReleaseNotesView>(true);
            controller.OnViewAttached(view);

            controller.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// Exact-type guard, so a second panic alarm request while one is open is dropped before
        /// any conversion.
        /// </summary>
        private async Task PushPanicAlarmView(List<HomeController.OutputNodeDescr> list)
        {
            if (IsControllerInitialized(typeof(PanicAlarmController)))
                return;

            List<TempOutputViewItem> outputs = new List<TempOutputViewItem>();
            // Copies each node's logical id, name and active state into a view item. An empty list
            // gives an empty screen.
            foreach (var output in list)
            {
                outputs.Add (new TempOutputViewItem() {
                    ID = output.outputStatus.LogicalId,
                    Name = output.nodeName,
                    Active = output.outputStatus.Active });
            }

            var panicController = new PanicAlarmController(outputs);
            PushController(panicController);

            NetLogger.LogMessage("ControllerMediator::PushPanicAlarmView -> Pushed controller " + panicController.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IPanicAlarmView>(true);
            panicController.OnViewAttached(view);

            panicController.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// The flags value from home is passed through unchanged.
        /// </summary>
        private async Task PushPuttyLogsView(uint flags)
        {
            if (IsControllerInitialized(typeof(PuttyLogsViewController)))
                return;

            var logsController = new PuttyLogsViewController(flags);
            PushController(logsController);

            NetLogger.LogMessage("ControllerMediator::PushPuttyLogsView -> Pushed controller " + logsController.ToString());

            var view = await AppCore.Instance.Scene.PushAsync<IPuttyLogsView>(true);
            logsController.OnViewAttached(view);

            logsController.OnCloseButtonClicked += async (sender, e) =>
            {
                await CloseCurrentView(sender, true);
            };
        }

        /// <summary>
        /// Called from close events with the raising controller as sender. It pops only the top
        /// controller and then resumes the one under it.
        /// </summary>
        private async Task CloseCurrentView(object sender, bool isModal = false)
        {
            // With an empty stack there is nothing to close.
            if (_controllers.Count == 0)
            {
                return;
            }

            var controller = _controllers.Peek();
            NetLogger.LogMessage($"ControllerMediator::CloseCurrentView -> Request to close controller {controller.ToString()} {sender.ToString()} -> ENTER");

            // Compares references. For example, if profile selection raises close while device
            // selection is above it, the request is logged and ignored.
            if (controller != sender)
            {
                NetLogger.LogMessage($"ControllerMediator::CloseCurrentView -> Closing controller is not allowed {controller.ToString()} {sender.ToString()}");
                return;
            }

            // Stops a second close of the same controller, such as a repeated tap or one already
            // under way in PopAllControllers.
            if (controller.ClosingView)
            {
                return;
            }

            controller.ClosingView = true;
            controller.OnPause();

            // The scene pop is started without awaiting it, so OnStop and the stack removal below
            // run straight after it begins.
            AppCore.Instance.Scene.Pop(isModal);
            NetLogger.LogMessage($"ControllerMediator::CloseCurrentView -> Popped controller {controller.ToString()}");

            controller.OnStop();

            _controllers.Pop();

            // The newly exposed controller is resumed, which mirrors the OnPause it got from
            // PushController.
            controller = _controllers.Count > 0 ? _controllers.Peek() : null;
            if (controller != null)
                controller.OnResume();

            NetLogger.LogMessage($"ControllerMediator::CloseCurrentView -> Request to close controller {controller?.ToString()} {sender.ToString()} -> EXIT");
        }

        /// <summary>
        /// Hides the floating view on the scene and removes its controller from the list.
        /// </summary>
        private void CloseFloatingView(object sender)
        {
            var controller = sender as BaseFloatingController;
            AppCore.Instance.Scene.HideFloatingView(controller.FloatingView);
            _floatingControllers.Remove(controller);
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of the requested type does not count.
        /// Every Push method relies on this for its single-instance rule.
        /// </summary>
        private bool IsControllerInitialized(Type type)
        {
            var isInitialized = false;

            foreach (var controller in _controllers)
            {
                if (controller.GetType().Equals(type))
                {
                    isInitialized = true;
                    break;
                }
            }

            return isInitialized;
        }

        /// <summary>
        /// The stack enumerates from the top, so this returns the topmost controller of exactly
        /// this type, or null if there is none.
        /// </summary>
        private ViewController GetControllerByType(Type type)
        {
            ViewController controller = null;
            foreach (var cntrl in _controllers)
            {
                if (cntrl.GetType().Equals(type))
                {
                    controller = cntrl;
                    break;
                }
            }
            return controller;
        }

        /// <summary>
        /// Unlike the exact-type lookups above, "is T" also matches subclasses. The first match in
        /// list order wins, and null is returned when nothing matches.
        /// </summary>
        private T GetOpenedFloatingController<T>() where T : BaseFloatingController
        {
            foreach (var controller in _floatingControllers)
            {
                if (controller is T)
                    return controller as T;
            }

            return null;
        }

        private void OnViewRestored(IView view)
        {
            // Every controller gets the restored view, top first, over a snapshot of the stack.
            foreach (var controller in _controllers.ToArray())
            {
                controller.OnViewRestored(view);
            }
        }

        /// <summary>
        /// Leaves the bottom controller with profile selection above it. The push is skipped only
        /// if that bottom controller is itself profile selection.
        /// </summary>
        private async Task ResetControllers()
        {
            await PopAllControllers();
            await PushProfileSelectionView();
        }

        /// <summary>
        /// Async void because it is an event handler; StartApp also calls it directly. The state is
        /// stored first, so a deferred update later uses the latest value.
        /// </summary>
        private async void DeviceSessionStateUpdated(object sender, DeviceSessionState state)
        {
            _deviceSessionState = state;
            await UpdateControllersState();
        }

        /// <summary>
        /// Logged in collapses the stack to its bottom entry; logged out collapses it and reopens
        /// profile selection.
        /// </summary>
        private async Task UpdateControllersState()
        {
            if (_appInBackgroud)
            {
                // Only the flag is set, and the stored state is applied when the foreground event
                // arrives.
                _controllersNeedUpdate = true;
            }
            else
            {
                if (_deviceSessionState.IsDeviceLoggedIn)
                {
                    await PopAllControllers();
                }
                else
                {
                    await ResetControllers();
                }

                // Popping does not resume anything, so whichever controller ends on top is resumed
                // here.
                var controller = _controllers.Peek();
                if (controller != null)
                    controller.OnResume();
            }
        }

        /// <summary>
        /// Async void event handler. The background flag is cleared before the update so that
        /// UpdateControllersState does not defer again.
        /// </summary>
        private async void OnAppEnteredForeground(object sender, EventArgs args)
        {
            _appInBackgroud = false;

            // Any number of updates received in the background lead to one update here. For
            // example, three logins and logouts while hidden give a single pass with the last
            // stored state.
            if (_controllersNeedUpdate)
            {
                _controllersNeedUpdate = false;
                await UpdateControllersState();
            }
        }

        private void OnAppEnteredBackground(object sender, EventArgs args)
        {
            _appInBackgroud = true;
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ControllerMediator Instance => instance;

        /// <summary>
        /// Pauses the controller being covered before pushing the new one. Attaching the new view
        /// and wiring its events are left to the caller.
        /// </summary>
        private void PushController(ViewController newController)
        {
            if (_controllers.Count > 0)
                _controllers.Peek()?.OnPause();

            _controllers.Push(newController);
        }
    }
}
