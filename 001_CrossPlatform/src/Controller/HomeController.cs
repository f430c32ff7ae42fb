/*
 * Runs the home screen of an app connected over Bluetooth to an S1000 controller. It listens to
 * the view, the connected device (RSSI, disconnects, events, statuses, call timeouts), the S1000
 * controller singleton and the Brirelia site service, and turns what arrives into view items: node
 * cards, control items, event rows and board descriptions, which it pushes to IHomeView.
 * _viewNodes, keyed by node index, is the shared lookup that status updates, card taps and
 * diagnostics use to resolve nodes. _currentDisplayedDevice, _currentDeviceSlot and _boardParams
 * choose which board the dashboard shows. Connection indicators are cached in fields so they can
 * be reapplied to a restored view and copied into DeviceSessionInfo.IndicatorState. OnViewAttached
 * must run before OnResume, because it sets _homeView and _settings, which OnResume dereferences.
 */
namespace BLEApp.CrossPlatform.Controller
{
    using Database;
    using Helper;
    using Model.Session;
    using Resources;
    using Services;
    using Services.DeviceConfig;
    using LORVEVIK.Embedded.Common.S1000;
    using LORVEVIK.Embedded.Messaging.S1000;
    using LORVEVIK.Embedded.Messaging.S1000.Configuration;
    using LORVEVIK.Embedded.Messaging.S1000.Status;
    using View.Interfaces;
    using View.Interfaces.Controls;
    using View.Interfaces.Settings;
    using View.Models;
    using View.Models.Boards;
    using View.Models.Controls;
    using Mobile.Common.Core;
    using Mobile.Common.Core.EventHandlers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Mobile.Common.Application;
    using Mobile.Common.Application.Interfaces;
    using Mobile.Common.Application.Interfaces.Utils;
    using Mobile.Common.Application.Models;
    using Mobile.Common.Services.Bluetooth;
    using Mobile.Common.Services.Sockets;
    using Mobile.Common.Settings;
    using Model.Device;
    using Model.Rest.Account.Events;
    using Type = LORVEVIK.Embedded.Messaging.S1000.InputType;
    using AppCore = Mobile.Common.Core.AppCore;
    using Controller = Model.Device.S1000Controller;
    using Log = Mobile.Common.Services.Sockets.NetLogger;



    /// <summary>
    /// Screen controller for IHomeView. The disconnect, node-update, node-building, board-reset,
    /// board-list, next-board and sync handlers are virtual, so a derived controller can replace
    /// any of those steps while keeping the shared state fields below.
    /// </summary>
    public class HomeController : ViewController
    {
        /// <summary>
        /// Pairs an output's display name with its OutputStatus. CreateDeviceControlViewItem adds
        /// one entry per distinct name and logical id pair to _outputs, and that list is what
        /// OnMenuPanicAlarmSelected hands to its subscribers.
        /// </summary>
        public class OutputNodeDescr
        {
            public string nodeName;
            public OutputStatus outputStatus;
        }

        /// <summary>
        /// Navigation events: the controller only raises them, after a null check, and leaves the
        /// actual screen change to whoever subscribes.
        /// </summary>
        public event EventHandler OnBrireliaProfileSelected;
        public event EventHandler<IDeviceControlViewItem> OnDeviceControlSelected;
        public event EventHandler OnEditNetworkConfigSelected;
        public event EventHandler OnQRGSelected;
        public event EventHandler OnTestNetworkConfigSelected;
        public event EventHandler OnEditSystemConfigSelected;
        /// <summary>
        /// Carries the NodeIndex of a card whose status has just been recomputed by
        /// UpdateCardStatusByIndex, so a listener can redraw only that card.
        /// </summary>
        public event EventHandler<int> OnViewNodeStatusUpdated;
        public event EventHandler OnAppSettingsSelected;
        public event EventHandler OnFirmwareUpdateSelected;
        /// <summary>
        /// Receives the controller's own _outputs list, not a copy, so later InitDeviceNodes passes
        /// or a login clear are visible through the same reference.
        /// </summary>
        public event EventHandler<List<OutputNodeDescr>> OnMenuPanicAlarmSelected;
        public event EventHandler<uint> OnPuttyLogSelected;
        /// <summary>
        /// Raised at the start of OnSyncDataRequested, before the loading view is shown and the
        /// configuration is fetched.
        /// </summary>
        public event EventHandler OnSyncStarted;
        /// <summary>
        /// Raised once configuration and status have been fetched; UpdateUIOnSyncData is the method
        /// that redraws from the new data, hides the loading view and clears _synchronizing.
        /// </summary>
        public event EventHandler OnSyncDataReadyForUI;

        protected IHomeView _homeView;
        /// <summary>
        /// Set by OnDiagnosticViewRequested and cleared by OnEventsFragmentShown; while true,
        /// incoming device events refresh the per-node event list of each affected card instead of
        /// the global events tab.
        /// </summary>
        private bool DiagnostycsViewVisible { get; set; }
        /// <summary>
        /// Set by OnEventsFragmentShown and cleared by OnDiagnosticViewRequested, so at most one of
        /// the two event views is refreshed on each device event.
        /// </summary>
        private bool EventsTabViewVisible { get; set; }
        /// <summary>
        /// Starts true; the events, controls and settings tabs set it false, and while it is false
        /// board changes and resumes show the main-controller header instead of the selected
        /// extension board.
        /// </summary>
        private bool _dashboardTabViewVisible = true;

        /// <summary>
        /// The per-device handlers below are recreated in OnResume against the currently connected
        /// IBTDevice and unsubscribed in OnStop and OnDeviceDisconnected, so no stale device keeps
        /// calling into this controller.
        /// </summary>
        private CoreEventHandler<int> _rssiHandler;
        private CoreEventHandler<string> _disconnectDeviceHandler;
        private CoreEventHandler<MessageDataEventBase> _deviceEventHandler;
        private CoreEventHandler<MessageDataStatusBase> _deviceStatusHandler;
        private CoreEventHandler _deviceCallTimeout;
        private CoreEventHandler _userActivityHandler;


        /// <summary>
        /// Keyed by DeviceNode.NodeIndex and rebuilt from scratch by each InitDeviceNodes call; it
        /// holds nodes of every device, not just the board being shown.
        /// </summary>
        protected Dictionary<int, IDeviceNodeViewItem> _viewNodes = new Dictionary<int, IDeviceNodeViewItem>();

        protected DeviceDatabaseService _database;

        protected Controller _controller;

        /// <summary>
        /// Reentry guard for OnDeviceNodeUpdated, which awaits a dialog and a Bluetooth call; a
        /// second toggle arriving meanwhile is dropped.
        /// </summary>
        private bool _inUpdateMode;
        /// <summary>
        /// Reentry guard shared by both reboot handlers, so only one reboot confirmation can be in
        /// progress at a time.
        /// </summary>
        private bool _rebootingBank;
        private bool _checkingFirmwareUpdate;
        /// <summary>
        /// True between ShowSyncUI and UpdateUIOnSyncData; during that time new sync requests are
        /// ignored and device call timeouts do not trigger the disconnect path.
        /// </summary>
        private bool _synchronizing;
        private ISettings _settings;

        /// <summary>
        /// Started when the app goes to the background and stopped when it returns; on expiry the
        /// connected device is disconnected.
        /// </summary>
        private ITimer _disconnectInBackgroundTimer;
        private CoreEventHandler<DateTime> _disconnectInBackgroundTimerHandler;

        private DevelopmentSettings _devSettings;

        /// <summary>
        /// -1 while the main controller is shown; otherwise the AssignedSlot of the extension card
        /// chosen in OnNextBoardRequested, used by UpdateExtensionBoardId.
        /// </summary>
        private int _currentDeviceSlot = -1;
        private S1000DeviceType _currentDisplayedDevice = S1000DeviceType.MainController;

        protected BoardParams _boardParams;

        private DeviceNode _diagnosticsNode;
        /// <summary>
        /// Keyed by EventId; an entry means the row was matched to an event reported by the
        /// Brirelia site service, and rebuilt lists use it to set IsSynchronized again.
        /// </summary>
        private Dictionary<long, DeviceNodeEventViewItem> _synchronizedEvents = new Dictionary<long, DeviceNodeEventViewItem>();
        /// <summary>
        /// Starts offline until the site service or the controller's domain status reports
        /// otherwise.
        /// </summary>
        private BrireliaSiteStatusExt _brireliaDeviceStatus = new BrireliaSiteStatusExt(BrireliaSiteStatus.Offline, false);
        /// <summary>
        /// -1 hides the upload progress, 0 to 99 show the device as updating, 100 means finished
        /// and starts the hide timer, and 101 is written by that timer to fall back to the normal
        /// status display.
        /// </summary>
        protected int _brireliaProgress = -1;

        /// <summary>
        /// Last descriptor set handed to the view, kept so OnViewRestored can give a recreated view
        /// the same pin layout.
        /// </summary>
        private Dictionary<int, DeviceNodeDescriptor> _descriptors;
        /// <summary>
        /// Set by InitDeviceNodes to the GPRS card's node; GetDeviceNodeViewItemStatus reads
        /// cellular and Wi-Fi data from it, and disconnect clears it.
        /// </summary>
        private DeviceNode _gprsNode;
        /// <summary>
        /// Starts at the earliest DateTime so the first config-upload event seen by
        /// HandleDeviceConfigUploadingEvents is newer than it.
        /// </summary>
        private KeyValuePair<DateTime, EventData> _lastConfigUploadEvent = new KeyValuePair<DateTime, EventData>(new DateTime(1, 1, 1), null);

        private BrireliaSiteStatus _brireliaStatus;
        protected bool _brireliaProfileUpdateActive;
        private string _deviceSignal = string.Empty;
        private DeviceSignalLevel _signalLevel = DeviceSignalLevel.Weak;
        private EthernetPortState _ethernetStatus = EthernetPortState.Disconnect;
        private WifiSignalLevelState _wifiStatus;
        private CellularNetworkStatus _cellularStatus = new CellularNetworkStatus();

        #region paused, when

        /// <summary>
        /// Starts true, so a profile update that finishes before the first OnActivityResumed is
        /// remembered instead of acted on immediately.
        /// </summary>
        private bool _paused = true;

        /// <summary>
        /// Set when a profile update finishes while paused; OnActivityResumed consumes and clears
        /// it.
        /// </summary>
        private bool _needReSyncAfterResume = false;

        #endregion

        /// <summary>
        /// Output list used by the panic alarm menu; cleared on each successful login and refilled
        /// as control items are built.
        /// </summary>
        private List<OutputNodeDescr> _outputs = new List<OutputNodeDescr>();
        /// <summary>
        /// Extension cards in carousel order: board position p maps to _extensionCards[p - 1], and
        /// position 0 is the main controller.
        /// </summary>
        private List<S1000ExptensionCard> _extensionCards = new List<S1000ExptensionCard>();
        /// <summary>
        /// Board descriptions for the carousel: index 0 is the main board and index i + 1 matches
        /// _extensionCards[i].
        /// </summary>
        private List<BoardParams> _allBoards;


        /// <summary>
        /// Created once progress reaches 100 and discarded when it fires, so the finished state is
        /// shown briefly before the indicator returns to normal.
        /// </summary>
        private ITimer _finishedProgressHidingTimer;
        private CoreEventHandler _finishingProgressTimerHandler;

        /// <summary>
        /// Only resolves the database and controller singletons; view wiring waits for
        /// OnViewAttached.
        /// </summary>
        public HomeController()
        {
            _database = DeviceDatabaseService.Instance;
            _controller = Controller.Instance;
        }

        /// <summary>
        /// Wires the view, the application lifecycle, the Brirelia site service and the controller
        /// singleton to this controller, then pushes initial settings and cached indicator values
        /// to the view.
        /// </summary>
        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);

            // _homeView is assigned before any AddHandler call because every subscription lambda
            // below dereferences it.
            _homeView = view as IHomeView;
            AddHandler(new CoreEventHandler(handler => _homeView.OnDestroyed += handler, this.OnViewDestroyed));
            AddHandler(new CoreEventHandler(handler => _homeView.OnDisconnectRequested += handler, OnDisconnectRequested));
            AddHandler(new CoreEventHandler<DeviceNodeSelection>(handler => _homeView.OnDeviceNodeUpdated += handler,
                                                                 OnDeviceNodeUpdated));
            AddHandler(new CoreEventHandler(handler => _homeView.OnEventsTabDateTimeHeaderClicked += handler,
                                                                 this.OnEventsTabDateTimeHeader));
            AddHandler(new CoreEventHandler(handler => _homeView.OnEventsTabEventsListUpdateRequested += handler,
                                                                 this.OnEventsTabEventsListUpdate));
            AddHandler(new CoreEventHandler<DeviceNode>(handler => _homeView.OnDiagnosticViewRequested += handler,
                                                                 this.OnDiagnosticViewRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.OnDashboardFragmentShown += handler, this.OnDashboardFragmentShown));
            AddHandler(new CoreEventHandler(handler => _homeView.OnEventsFragmentShown += handler, this.OnEventsFragmentShown));
            AddHandler(new CoreEventHandler(handler => _homeView.OnControlsFragmentShown += handler, this.OnControlsFragmentShown));
            AddHandler(new CoreEventHandler(handler => _homeView.OnSettingsFragmentShown += handler, this.OnSettingsFragmentShown));
            AddHandler(new CoreEventHandler<int>(handler => _homeView.OnDeviceControlViewItemClicked += handler, this.OnDeviceControlViewItemClicked));
            AddHandler(new CoreEventHandler(handler => _homeView.OnCloseRequested += handler, OnCloseRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.OnFrequentlyAskedQuestionsRequested += handler, OnFrequentlyAskedQuestionsRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.OnSyncDataRequested += handler, OnSyncDataRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.OnQRGRequested += handler, OnQRGRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.OnConnectToBrireliaRequested += handler, OnConnectToBrireliaRequested));
            AddHandler(new CoreEventHandler<int>(handler => _homeView.OnCardFocusReceived += handler, OnCardFocusReceived));
            AddHandler(new CoreEventHandler(handler => _homeView.OnDevelopmentSettingsUpdated += handler, OnDevelopmentSettingsUpdated));
            AddHandler(new CoreEventHandler(handler => _homeView.OnAppSettingsRequested += handler, OnAppSettingsRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.OnMenuPanicAlarmRequested += handler, OnPanicAlarmRequested));
            AddHandler(new CoreEventHandler<uint>(handler => _homeView.OnPuttyLogsRequested += handler, OnPuttyLogsRequested));
            AddHandler(new CoreEventHandler<int>(handler => _homeView.OnNextBoardRequested += handler, OnNextBoardRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.OnActivityResumed += handler, OnActivityResumed));

            // Interval is in milliseconds: a timeout of 5 minutes gives 5 * 60 * 1000 = 300000.
            _disconnectInBackgroundTimer = AppCore.Utils.CreateTimer(MobileSettings.Instance.InactivityDisconnectTimeout * 60 * 1000);
            _disconnectInBackgroundTimerHandler = new CoreEventHandler<DateTime>(
                handler => _disconnectInBackgroundTimer.OnTimerElapsed += handler, OnDisconnectInBackgpundTimerElapsedAsync);

            // The main controller's pin layout is the starting descriptor set;
            // UpdateDeviceNodeDescriptors swaps it when another board is shown.
            SetDeviceNodeDescriptors(ResourceReader.Instance.DevicePinNodes);

            _userActivityHandler = new CoreEventHandler(
                handler => Application.OnUserActivityAppeared += handler,
                this.OnApplicationUserActivity);

            // Only a logged-in device session is affected: its login settings are reset and the
            // device disconnected; otherwise inactivity does nothing here.
            AppCore.Instance.OnUserInactivityDetected += async (sender, e) =>
                {
                    if (DeviceSessionInfo.IsDeviceUserLoggedIn)
                    {
                        MobileSettings.Instance.ResetDeviceLoginSettings();
                        await DisconnectDevice();
                    }
                };

            AppCore.Instance.OnAppEnteredForeground += (sender, e) =>
                {
                    Log.LogMessage("HomeController::OnAppEnteredForeground() -> Stop disconnection timer");
                    _disconnectInBackgroundTimer.Stop();
                };

            AppCore.Instance.OnAppEnteredBackground += (sender, e) =>
                {
                    Log.LogMessage(string.Format("HomeController::OnAppEnteredBackground() -> Start disconnection timer: {0} minutes", MobileSettings.Instance.InactivityDisconnectTimeout));
                    // The interval is read again on every background entry so a timeout changed in
                    // settings takes effect the next time the app leaves the foreground.
                    _disconnectInBackgroundTimer.Interval = MobileSettings.Instance.InactivityDisconnectTimeout * 60 * 1000;
                    _disconnectInBackgroundTimer.Start();
                };


            // _settings is created here, and OnResume writes into it without a null check, so this
            // method has to run first.
            _settings = new BLEApp.CrossPlatform.View.Models.Settings { InactivityDisconnectTimeout = MobileSettings.Instance.InactivityDisconnectTimeout };
            _homeView.Settings = _settings;
            _devSettings = new DevelopmentSettings();
            _homeView.DevelopmentSettings = _devSettings;
            // These subscriptions target the Settings object just assigned to the view, so they
            // must follow that assignment.
            AddHandler(new CoreEventHandler(handler => _homeView.Settings.OnRebootBank1Requested += handler,
                                                                 OnRebootBank1Requested));
            AddHandler(new CoreEventHandler(handler => _homeView.Settings.OnRebootBank2Requested += handler,
                                                                 OnRebootBank2Requested));
            AddHandler(new CoreEventHandler(handler => _homeView.Settings.OnCheckFirmwareUpdateRequested += handler,
                                                                 OnCheckFirmwareUpdateRequested));
            AddHandler(new CoreEventHandler(handler => _homeView.Settings.OnEditNetworkConfigurationRequested += handler,
                                                                 OnEditNetworkConfigurationRequested));

            AddHandler(new CoreEventHandler(handler => _homeView.Settings.OnTestNetworkConfigurationRequested += handler,
                                                                 OnTestNetworkConfigurationRequested));

            AddHandler(new CoreEventHandler(handler => _homeView.Settings.OnEditSystemConfigurationRequested += handler,
                                                                 OnEditSystemConfigurationRequested));
            BrireliaSiteService.Instance.OnStatusUpdated += OnBrireliaStatusUpdated;
            BrireliaSiteService.Instance.OnDeviceStatusUpdated += OnBrireliaDeviceStatusUpdated;
            BrireliaSiteService.Instance.OnEventsSynchronizeRequested += OnEventsSynchronizeRequested;
            // Start is also called on every OnResume, and OnStop stops the service again.
            BrireliaSiteService.Instance.Start();

            // Pushes the cached indicator values, all still at their defaults here, so the header
            // shows a defined state before any status arrives.
            _homeView.WifiStatus = _wifiStatus;
            _homeView.BrireliaStatus = _brireliaStatus;
            _homeView.BrireliaDeviceStatus = _brireliaDeviceStatus;
            _homeView.EthernetStatus = _ethernetStatus;
            _homeView.CellularStatus = new CellularNetworkStatus();

            _controller.OnBLEFirmwareVersionUpdated += (object sender, string version) =>
            {
                Log.LogMessage("Updating BLE firmware version " + version);
                // Settings are reassigned to the view after each change so the view picks up the
                // new BLE module version.
                if (_settings != null)
                {
                    _settings.BLEModuleVersion = version;
                    if (_homeView != null)
                        _homeView.Settings = _settings;
                }
            };

            _controller.OnControllerFirmwareStatusUpdated += (object sender, EventArgs e) =>
            {
                Log.LogMessage("Updating controller firmware status...");
                if (_settings != null)
                {
                    // Copies both bank versions and the active bank from the controller, then
                    // reassigns the settings so the view redraws them.
                    _settings.FirmwareBank1Version = _controller.Bank1Version;
                    _settings.FirmwareBank2Version = _controller.Bank2Version;
                    _settings.CurrentBankNumber = _controller.CurrentBankNumber;
                    if (_homeView != null)
                        _homeView.Settings = _settings;
                }
            };

            _controller.OnEventsUpdated += async (object sender, EventArgs e) =>
            {
                Log.LogMessage("S1000::OnEventsUpdated -> Updating controller events...");

                // Only the events tab is refreshed from this event; the diagnostics list is
                // updated by OnDeviceEventReceived instead.
                if (EventsTabViewVisible)
                    await UpdateCurrentDeviceNodeEvents();

            };
            _controller.OnControllerDomainStatusUpdated += (object sender, LORVEVIK.Embedded.Messaging.S1000.Status.ControllerDomainStatus domainStatus) =>
                {
                    // Online maps to Connected and anything else to Offline, and the primary-path
                    // flag comes from ConnectedOnPrimary; the indicator snapshot is refreshed even
                    // when no view is attached.
                    if (_homeView != null)
                        _homeView.BrireliaDeviceStatus = new BrireliaSiteStatusExt(domainStatus.Online ? BrireliaSiteStatus.Connected : BrireliaSiteStatus.Offline, onPrimaryPath: domainStatus.ConnectedOnPrimary());
                    
                    UpdateDeviceIndicatorState();
                };

            _controller.OnLoginSuccess += (object sender, EventArgs e) =>
                {
                    // Emptying the list lets the next InitDeviceNodes fill it with the outputs of
                    // the session that just logged in.
                    if (_outputs != null)
                        _outputs.Clear();
                };

            _controller.OnPuttyLogTurned += (object sender, bool on) =>
                { if (_homeView != null) _homeView.PuttyLogOn = on; };

            _controller.OnGPRSNotifySIMCardInserted += (object sender, bool SIMInserted) =>
            {
                // Only SIM removal is handled: the view's current cellular status is copied, its
                // ActiveSim set to Unknown and written back; an insertion changes nothing here.
                if (_cellularStatus != null && SIMInserted == false)
                {
                    if (_homeView != null)
                    {
                        _cellularStatus = _homeView.CellularStatus;
                        _cellularStatus.ActiveSim = GprsActiveSimType.Unknown;
                        _homeView.CellularStatus = _cellularStatus;
                    }
                }
            };

            _controller.OnProfileUpdateFinished += async (object sender, EventArgs e) =>
            {
                // While paused, the request is deferred through _needReSyncAfterResume and
                // replayed by OnActivityResumed.
                if (_paused)
                {
                    NetLogger.LogMessage("AFS: remember to ask when resumed");
                    _needReSyncAfterResume = true;
                    return;
                }

                NetLogger.LogMessage("AFS: asking for sync right now");
                await AskForSync();
            };

            DeviceConfigService.Instance.OnConfigUpdated += async (object sender, DeviceConfig config) =>
                {
                    // Event rows take their names from device configuration via
                    // ActualizeDeviceNodeName, so the events tab is rebuilt whenever configuration
                    // changes.
                    await UpdateCurrentDeviceNodeEvents();
                };
        }



        /// <summary>
        /// With a connected device, rebuilds the node cards, rebinds the device handlers to that
        /// device, refreshes header and settings, and seeds the signal indicator; without one it
        /// only restores name and id from the session. Both paths then make sure a board exists,
        /// refresh the board list and restart the site service.
        /// </summary>
        public override void OnResume()
        {
            IBTDevice device = AppCore.Instance.NativeComponents.BluetoothManager.ConnectedDevice;
            Log.LogMessage("Connected device " + AppCore.Instance.NativeComponents.BluetoothManager + " " + device);
            if (device != null)
            {
                InitDeviceNodes();
                Log.LogMessage("Init device nodes complete");

                // Each handler is unsubscribed before being recreated, so repeated resumes leave
                // exactly one subscription per device event.
                _rssiHandler?.Unsubscribe();
                _rssiHandler = new CoreEventHandler<int>(handler => device.OnRssiUpdate += handler, this.OnRssiUpdate);

                _disconnectDeviceHandler?.Unsubscribe();
                _disconnectDeviceHandler = new CoreEventHandler<string>(handler => device.OnDeviceDisconnected += handler, this.OnDeviceDisconnected);

                _deviceEventHandler?.Unsubscribe();
                _deviceEventHandler = new CoreEventHandler<MessageDataEventBase>(handler => device.OnDeviceEventReceived += handler, this.OnDeviceEventReceived);

                _deviceStatusHandler?.Unsubscribe();
                _deviceStatusHandler = new CoreEventHandler<MessageDataStatusBase>(handler => device.OnDeviceStatusReceived += handler, this.OnDeviceStatusReceived);

                _deviceCallTimeout?.Unsubscribe();
                _deviceCallTimeout = new CoreEventHandler(handler => device.OnDeviceCallTimeout += handler, this.OnDeviceCallTimeout);

                Log.LogMessage("Resubscribed events");

                UpdateHeaderDeviceName();
                // Resuming while another tab is visible keeps the main-controller header that
                // those tabs expect.
                if (!_dashboardTabViewVisible)
                    ShowMainControllerHeader();

                Log.LogMessage(string.Format("Updating settings {0} {1}", _settings, _controller));
                // The site name follows the device currently on screen, which may be an extension
                // card.
                _settings.SiteName = _controller.GetNameForDevice(_currentDisplayedDevice);
                _settings.SerialNumber = _controller.SerialNumber;
                _settings.FirmwareBank1Version = _controller.Bank1Version;
                _settings.FirmwareBank2Version = _controller.Bank2Version;
                _settings.CurrentBankNumber = _controller.CurrentBankNumber;
                _settings.BLEModuleVersion = _controller.BLEModuleVersion;
                Log.LogMessage("Updated settings");

                if (_homeView != null)
                    _homeView.Settings = _settings;

                Log.LogMessage("Set home view settings");

                // -71 is not above -70 but is above -95, so the indicator starts in the Medium
                // band until the device reports a real value.
                OnRssiUpdate(-71);
                Log.LogMessage("Updated rssi");
            }
            else
            {
                Log.LogMessage("Updating device name");

                if (_homeView != null)
                {
                    _homeView.DeviceName = DeviceSessionInfo.DeviceName;
                    _homeView.DeviceId = DeviceSessionInfo.DeviceId;
                }

                Log.LogMessage("Updated device name");
            }

            Log.LogMessage("Resetting board");
            // Only creates the main board when none exists, so a resume keeps whichever board the
            // user was viewing.
            if (_boardParams == null)
                ResetBoard();

            Log.LogMessage("Updating all boards");
            UpdateAllBoards();

            Log.LogMessage("Starting Brirelia site service");
            BrireliaSiteService.Instance.Start();

            Log.LogMessage("Started Brirelia site service");
        }

        public override void OnPause()
        {
            NetLogger.LogMessage("AFS: HomeController.OnPause()");
            _paused = true;
        }

        /// <summary>
        /// Clears the paused flag and replays a profile-update sync request that arrived while
        /// paused.
        /// </summary>
        protected async void OnActivityResumed()
        {
            _paused = false;

            if (_needReSyncAfterResume)
            {
                NetLogger.LogMessage("AFS: Asking for sync - delayed");
                // Cleared before awaiting so a second resume during AskForSync does not replay the
                // request again.
                _needReSyncAfterResume = false;
                await AskForSync();
            }
        }

        /// <summary>
        /// Stops the timer first so it cannot fire again while the disconnect is awaited.
        /// </summary>
        private async void OnDisconnectInBackgpundTimerElapsedAsync(DateTime time)
        {
            Log.LogMessage("HomeController::OnDisconnectInBackgpundTimerElapsedAsync() -> time to disconnect...");
            _disconnectInBackgroundTimer.Stop();
            await DisconnectDevice();
        }

        /// <summary>
        /// Undoes the device, user-activity and background-timer subscriptions and stops the site
        /// service.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            _deviceCallTimeout?.Unsubscribe();

            _rssiHandler?.Unsubscribe();
            _disconnectDeviceHandler?.Unsubscribe();
            _deviceEventHandler?.Unsubscribe();
            _deviceStatusHandler?.Unsubscribe();
            _userActivityHandler?.Unsubscribe();
            _disconnectInBackgroundTimerHandler?.Unsubscribe();
            BrireliaSiteService.Instance.Stop();
        }

        /// <summary>
        /// Shows a connection-lost error naming the displayed device, then disconnects, resets the
        /// controller and reinitialises the Bluetooth manager, in that order.
        /// </summary>
        private async void OnDeviceCallTimeout()
        {
            Log.LogMessage("HomeController::OnDeviceCallTimeout() -> ENTER");

            // Sync runs long device calls, so timeouts during a sync are logged and otherwise
            // ignored.
            if (_synchronizing)
            {
                Log.LogMessage("HomeController::OnDeviceCallTimeout() -> EXIT: Ignore timeout due to synchronization process.");
                return;
            }

            string deviceName = _controller.GetNameForDevice(_currentDisplayedDevice);
            // An extension card or controller without a configured name falls back to the
            // localized main-controller label.
            if (string.IsNullOrEmpty(deviceName))
                deviceName = _utils.GetLocalizedString(LocalizedStringKey.LblMainController);

            await ShowError(string.Format(_utils.GetLocalizedString(LocalizedStringKey.MsgErrorCommConnectionLostWith), deviceName));
            await DisconnectDevice();

            _controller.Reset();

            AppCore.Instance.NativeComponents.BluetoothManager.ReInitialize();

            Log.LogMessage("HomeController::OnDeviceCallTimeout() -> EXIT");
        }

        /// <summary>
        /// Maps RSSI to three bands: above -70 is Strong (e.g. -60), above -95 is Medium (e.g.
        /// -80), anything else is Weak (e.g. -100). The formatted label embeds the raw value, and
        /// nothing happens unless a device user is logged in.
        /// </summary>
        private void OnRssiUpdate(int rssi)
        {
            if (DeviceSessionInfo.IsDeviceUserLoggedIn)
            {
                if (rssi > -70)
                {
                    _deviceSignal = string.Format(_utils.GetLocalizedString(LocalizedStringKey.LblSignalStrengthStrong), rssi);
                    _signalLevel = DeviceSignalLevel.Strong;
                }
                else if (rssi > -95)
                {
                    _deviceSignal = string.Format(_utils.GetLocalizedString(LocalizedStringKey.LblSignalStrengthMedium), rssi);
                    _signalLevel = DeviceSignalLevel.Medium;
                }
                else
                {
                    _deviceSignal = string.Format(_utils.GetLocalizedString(LocalizedStringKey.LblSignalStrengthWeak), rssi);
                    _signalLevel = DeviceSignalLevel.Weak;
                }

                if (_homeView != null)
                {
                    _homeView.DeviceSignal = _deviceSignal;
                    _homeView.SignalLevel = _signalLevel;
                }

                UpdateDeviceIndicatorState();
            }
        }
        

        /// <summary>
        /// Builds a node from an incoming event, fills a missing input state, stores it, refreshes
        /// whichever event view is visible, reacts to configuration-change events, and finally
        /// recomputes the statuses of the cards the controller reports as affected.
        /// </summary>
        private async void OnDeviceEventReceived(MessageDataEventBase msg)
        {
            var node = new DeviceNodeImpl();
            // Messages that cannot be turned into a node are dropped before anything is stored or
            // shown.
            if (!node.InitiWithEvent(msg))
                return;            

            // An input event with Unknown state gets its current state fetched from the device so
            // the stored row carries a real value.
            if (node.NodeType == DeviceNodeType.Input && node.inputState == InputState.Unknown)
            {
                var status = await _controller.FetchStatusAsync(node.NodeType, (ushort)node.LogicalId);
                if (status != null)
                    node.inputState = status.inputState;
            }

            // The node is stored before any list is refreshed, because the refresh reads rows back
            // from the database.
            await DumpNodeEvent(msg.Timestamp, node);
            // Returns the NodeIndex values of the cards whose cached state this event changed.
            var cards = _controller.UpdateFromEvent(msg);
            if (DiagnostycsViewVisible)
            {
                foreach (var idx in cards)
                {
                    // The same node object is reused with each affected card index, so every
                    // card's diagnostic list is reloaded in turn.
                    node.NodeIndex = idx;
                    await UpdateCurrentDeviceNodeEvents(node);    
                }
                
            }
            else if (EventsTabViewVisible)
            {
                await UpdateCurrentDeviceNodeEvents();
            }

            // update from the device's database if necessary
            if (msg.DataType == SerializedDataType.ConfigurationChangeEvent)
            {
                // Event ids up to the last saved one count as historical; saving the id after a
                // fetch keeps replays of the same event from refetching.
                if (_controller.CfgUpdateEventIdIsHistorical(msg.EventId) == false)
                {
                    Log.LogMessage(string.Format("HomeController::OnDeviceEventReceived(ConfigurationChangeEvent) EventId={0}, {1}, Updating cfg and status...", msg.EventId, msg.Audit.ToString()));
                    // FetchChangedConfigAndStatus is async void, so this call returns at its first
                    // await and the card update below runs with whatever is cached at that moment.
                    this.FetchChangedConfigAndStatus(msg.Audit);

                    // remember that we have already updated
                    _controller.SaveLastCfgUpdateEventId(msg.EventId);
                }
                else
                {
                    Log.LogMessage(string.Format("HomeController::OnDeviceEventReceived(ConfigurationChangeEvent) EventId={0}, - is historical, Skipping update request.", msg.EventId));
                }
            }

            this.UpdateStatus(cards);
            _homeView?.UpdateCards();
        }

        /// <summary>
        /// Maps the audited node type to a node type and a configuration request. Inputs, outputs,
        /// areas, GPRS port and doors fetch the single configuration and then the status for the
        /// audited NodeId; the Wi-Fi port and controller configurations are refetched whole with 5
        /// and 2 retries; other types are only logged.
        /// </summary>
        private async void FetchChangedConfigAndStatus(MessageDataBase.MessageAudit auditInfo)
        {
            Log.LogMessage(string.Format("HomeController::FetchChangedConfigAndStatus() -> ENTER ({0})", auditInfo.NodeIdType));

            DeviceNodeType nodeToUpdate = DeviceNodeType.Undefined;
            RequestConfigurationNodeType cfgToUpdate = default(RequestConfigurationNodeType);

            if (auditInfo.NodeIdType == SerializedDataType.InputConfiguration)
            {
                nodeToUpdate = DeviceNodeType.Input;
                cfgToUpdate = RequestConfigurationNodeType.InputConfiguration;
            }
            else if (auditInfo.NodeIdType == SerializedDataType.OutputConfiguration)
            {
                nodeToUpdate = DeviceNodeType.Output;
                cfgToUpdate = RequestConfigurationNodeType.OutputConfiguration;
            }
            else if (auditInfo.NodeIdType == SerializedDataType.AreaConfiguration)
            {
                nodeToUpdate = DeviceNodeType.Area;
                cfgToUpdate = RequestConfigurationNodeType.AreaConfiguration;
            }
            else if (auditInfo.NodeIdType == SerializedDataType.ControllerGprsPortConfiguration)
            {
                nodeToUpdate = DeviceNodeType.GPRSCard;
                cfgToUpdate = RequestConfigurationNodeType.ControllerGprsPortConfiguration;
            }
            else if (auditInfo.NodeIdType == SerializedDataType.DoorConfiguration)
            {
                nodeToUpdate = DeviceNodeType.Door;
                cfgToUpdate = RequestConfigurationNodeType.DoorConfiguration;

            }
            else if (auditInfo.NodeIdType == SerializedDataType.ControllerWiFiPortConfiguration)
            {
                Log.LogMessage(string.Format("HomeController::FetchChangedConfigAndStatus(# {0} (ControllerWiFiPortConfiguration)) auditInfo = {1}",  (int)auditInfo.NodeIdType, auditInfo.ToString()));
                await _controller.GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerWiFiPortConfiguration, 5);
             }
            else if (auditInfo.NodeIdType == SerializedDataType.ControllerConfiguration)
            {
                Log.LogMessage("HomeController::FetchChangedConfigAndStatus(ControllerConfiguration) auditInfo = " + auditInfo.ToString());
                await _controller.GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerConfiguration, 2);
            }
            else
            {
                Log.LogMessage(string.Format("HomeController::FetchChangedConfigAndStatus(# {0}) auditInfo = {1}",  (int)auditInfo.NodeIdType, auditInfo.ToString()));
            }

            // Undefined here means one of the whole-configuration branches or the logging-only
            // branch ran, so no single fetch is needed.
            if (nodeToUpdate != DeviceNodeType.Undefined)
            {
                try
                {
                    Log.LogMessage(string.Format("HomeController::FetchChangedConfigAndStatus() -> requesting single cfg with id:{0}", auditInfo.NodeId) );
                    await _controller.FetchSingleConfiguration(cfgToUpdate, auditInfo.NodeId);
                    await _controller.FetchStatusAsync(nodeToUpdate, auditInfo.NodeId);
                }
                catch (Exception ex)
                {
                    // A failing fetch is logged and swallowed, so one bad configuration change
                    // does not stop later events from being processed.
                    Log.LogMessage("HomeController::FetchChangedConfigAndStatus() -> Internal exception: " + ex.Message);
                }
            }
            Log.LogMessage("HomeController::FetchChangedConfigAndStatus() -> EXIT");            
        }

        private void OnDeviceStatusReceived(MessageDataStatusBase status)
        {

            // Same card refresh as for events, but without storing anything in the event database.
            var cards = _controller.UpdateFromStatus(status);
            UpdateStatus(cards);
            _homeView?.UpdateCards();
        }

        /// <summary>
        /// Clears dashboard, device and Brirelia login settings and the cached GPRS node; shared by
        /// the requested and the unexpected disconnect paths.
        /// </summary>
        private void CallMeWhenDeviceHasDisconnected()
        {
            _homeView?.ResetDashboard();

            MobileSettings.Instance.ResetDeviceLoginSettings();

            MobileSettings.Instance.ResetBrireliaLoginSettings();
            _gprsNode = null;
        }

        /// <summary>
        /// Drops the device subscriptions, informs the user unless the disconnect was internal,
        /// then returns the screen to the main board and clears session state.
        /// </summary>
        protected async void OnDeviceDisconnected(string reason)
        {
            Log.LogMessage($"HomeController::OnDeviceDisconnected() -> reason: {reason} ENTER");

            _rssiHandler?.Unsubscribe();
            _disconnectDeviceHandler?.Unsubscribe();
            _deviceEventHandler?.Unsubscribe();
            _deviceStatusHandler?.Unsubscribe();

            // Reduces to reason not equal to "---internal-disconnect": null or empty reasons show
            // the message, and only that exact marker suppresses it.
            if (string.IsNullOrEmpty(reason) || (!string.IsNullOrEmpty(reason) && !reason.Equals("---internal-disconnect")))
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.MsgDeviceDisconnected));
            }

            // The board is reset before session data is cleared, so the view shows the main board
            // when the dashboard is emptied.
            ResetBoard();
            CallMeWhenDeviceHasDisconnected();
            DeviceSessionInfo.Reset();
            
            Log.LogMessage("HomeController::OnDeviceDisconnected() -> EXIT");
        }

        protected virtual async void OnDisconnectRequested()
        {
            Log.LogMessage("HomeController::OnDisconnectRequested() -> ENTER");

            await DisconnectDevice();

            Log.LogMessage("HomeController::OnDisconnectRequested() -> EXIT");
        }

        /// <summary>
        /// Handles an output toggle from a card: after confirmation it asks the device to switch
        /// the output and stores the new status only if the device accepts. Non-output nodes are
        /// looked up but nothing is sent for them.
        /// </summary>
        protected virtual async void OnDeviceNodeUpdated(DeviceNodeSelection selection)
        {
            DeviceNode node = GetNode(selection.NodeIndex);

            // An unknown index or a toggle already in progress ends the call before the guard flag
            // is set.
            if (node == null || _inUpdateMode)
                return;

            if (node.NodeType == DeviceNodeType.Output)
            {
                // A selection matching the current status is not a change, so no dialog is shown.
                if (node.OutputStatus == selection.OutputStatus)
                    return;
            }

            _inUpdateMode = true;
            Log.LogMessage(string.Format("OnDeviceNodeUpdated() -> Type: {0}, ID: {1}, Status: {2}", node.NodeType, node.LogicalId, node.OutputStatus));
            IBTDevice device = AppCore.Instance.NativeComponents.BluetoothManager.ConnectedDevice;

            if (device != null && device.ConnectionState == ConnectionState.Connected)
            {
                if (node.NodeType == DeviceNodeType.Output)
                {
                    // On means pressed and anything else means released; the choice selects both
                    // the dialog texts and the activation value sent.
                    bool buttonPressed = selection.OutputStatus == OutputNodeStatus.On ? true : false;

                    DialogResult dialogResult = await AppCore.Instance.Dialog.Show(new DialogParams
                        {
                            Title = buttonPressed ? _utils.GetLocalizedString(LocalizedStringKey.MsgOutputButtonPressedUpper) 
                                : _utils.GetLocalizedString(LocalizedStringKey.MsgOutputButtonReleasedUpper),

                            Message = buttonPressed ? String.Format(_utils.GetLocalizedString(LocalizedStringKey.QuestifPressed), node.LogicalId) 
                                : String.Format(_utils.GetLocalizedString(LocalizedStringKey.QuestifReleased), node.LogicalId),

                            PositiveButton = DialogResult.Yes,
                            NegativeButton = DialogResult.No
                        });

                    if (dialogResult == DialogResult.Yes)
                    {
                        bool res = await device.ActivateOutput(node.LogicalId, buttonPressed, 0);
                        if (res)
                        {
                            // The node keeps its old status if the user declines or the device
                            // rejects the command.
                            node.OutputStatus = selection.OutputStatus;
                            Log.LogMessage(String.Format("HomeController::OnDeviceNodeUpdated() -> operation result: {0}", res));
                        }
                    }


                }
            }
            // Cleared on every path that reaches the guard, including declined dialogs and a
            // missing or disconnected device.
            _inUpdateMode = false;
        }

        /// <summary>
        /// Rebuilds _viewNodes for every node of every device, but only nodes of the displayed
        /// device with a pin id become left-column cards; control items for controllable nodes go
        /// to the left or right column, and all three dictionaries are handed to the view before
        /// statuses are refreshed.
        /// </summary>
        protected virtual void InitDeviceNodes()
        {
            _viewNodes = new Dictionary<int, IDeviceNodeViewItem>();

            Dictionary<int, IDeviceNodeViewItem> leftColumnNodes = new Dictionary<int, IDeviceNodeViewItem>();
            Dictionary<int, IDeviceControlViewItem> rightColumnControls = new Dictionary<int, IDeviceControlViewItem>();
            Dictionary<int, IDeviceControlViewItem> leftColumnControls = new Dictionary<int, IDeviceControlViewItem>();

            DeviceNodes nodes = _controller.GetNodesForDevice(S1000DeviceType.All);
            Log.LogMessage(string.Format("Updating cards {0}", nodes));
            foreach (DeviceNodeImpl node in nodes.Nodes)
            {
                DeviceNodeViewItem devcieNodeViewItem = new DeviceNodeViewItem(node);
                DeviceNodeViewItemStatus status = GetDeviceNodeViewItemStatus(node);
                if (status != null)
                    devcieNodeViewItem.Status = status;

                IDeviceNodeViewItem deviceNodeViewItem = null;
                // PinId -1 marks nodes without a place on the board drawing; they still get
                // control items and a _viewNodes entry.
                if (_currentDisplayedDevice == node.Owner && node.PinId != -1)
                {
                    leftColumnNodes[node.PinId] = devcieNodeViewItem;

                    // A GPRS card fills four consecutive pins, one per settings type in array
                    // order: PinId 20 gives keys 20 to 23, and the item written at key 20 just
                    // before the loop is replaced by the loop's first item.
                    if (devcieNodeViewItem.Node.NodeType == DeviceNodeType.GPRSCard)
                    {
                        devcieNodeViewItem.GPRSSettingsType = GPRSSettignsType.NetworkSettings;

                        GPRSSettignsType[] types = {
                                               GPRSSettignsType.ModemGeneralSettings, GPRSSettignsType.NetworkSettings, GPRSSettignsType.ModemNetworkSettings, GPRSSettignsType.WiFiSettings
                                           };

                        for (int i = 0; i < types.Length; i++)
                        {
                            devcieNodeViewItem = new DeviceNodeViewItem(node);
                            devcieNodeViewItem.GPRSSettingsType = types[i];
                            deviceNodeViewItem = devcieNodeViewItem;
                            leftColumnNodes[node.PinId + i] = deviceNodeViewItem;
                        }
                    }

                    // A DualCard fills three pins from PinId with DualSettignsType values 0, 1 and
                    // 2 in turn, replacing the item written at PinId just before the loop.
                    if (devcieNodeViewItem.Node.NodeType == DeviceNodeType.DualCard)
                    {
                        devcieNodeViewItem.DualSettingsType = DualSettignsType.IPSettings;

                        for (int i = 0; i < 3; i++)
                        {
                            devcieNodeViewItem = new DeviceNodeViewItem(node);
                            devcieNodeViewItem.DualSettingsType = (DualSettignsType)i;
                            deviceNodeViewItem = devcieNodeViewItem;
                            leftColumnNodes[node.PinId + i] = deviceNodeViewItem;
                        }
                    }
                }

                // For GPRS and dual cards the control item and _viewNodes receive the last item
                // created in the loop, not the first.
                DeviceControlViewItem deviceControlViewItem = CreateDeviceControlViewItem(node);
                if (deviceControlViewItem != null)
                {
                   
                    deviceControlViewItem.DeviceNode = devcieNodeViewItem;

                    // Dynamic user inputs still get a view node but no control item in either
                    // column.
                    if (ItemIsControllable(node))
                    {
                        if (deviceControlViewItem.Position == ControlPosition.RightColumn)
                        {
                            rightColumnControls[node.NodeIndex] = deviceControlViewItem;
                        }
                        else
                        {
                            leftColumnControls[node.NodeIndex] = deviceControlViewItem;
                        }
                    }
                }

                // Later nodes with the same NodeIndex overwrite earlier ones.
                _viewNodes[node.NodeIndex] = devcieNodeViewItem;

                if (devcieNodeViewItem.Node.NodeType == DeviceNodeType.GPRSCard)
                {
                    _gprsNode = devcieNodeViewItem.Node;
                }
            }

            Log.LogMessage("Updated cards");
            
            // Sorted by pin key so the view lays cards out in pin order: keys 5, 2, 9 become 2, 5,
            // 9.
            var orderedLeftColumnNodes = leftColumnNodes.OrderBy(key => key.Key);
            if (_homeView != null)
            {
                _homeView.DeviceNodes = orderedLeftColumnNodes.ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
                _homeView.DeviceRightControls = rightColumnControls;
                _homeView.DeviceLeftControls = leftColumnControls;
            }


            Log.LogMessage("Updating statuses");
            // Runs after the view has its dictionaries so each OnViewNodeStatusUpdated refers to a
            // card the view already holds.
            UpdateStatuses();
            Log.LogMessage("Updated statuses");
        }

        /// <summary>
        /// Every node is controllable except an input whose type is DynamicUserInput.
        /// </summary>
        private bool ItemIsControllable(DeviceNode node)
        {
            if (node.NodeType == DeviceNodeType.Input)
            {
                if (node.inputType == Type.DynamicUserInput)
                {
                    return false; //Dynamic user inputs are not controllable - just a state
                }
            }
            return true; 
        }

        /// <summary>
        /// Appends the node as a row to the database's event table; the date argument is not read.
        /// </summary>
        private async Task DumpNodeEvent(DateTime date, DeviceNode node)
        {
            await _database.AddTableItem(node);
        }

        /// <summary>
        /// Reloads the global events list: turning SelectEnabled off drops the per-node filter, the
        /// view list is replaced with an empty one, then the current database page is appended.
        /// </summary>
        protected async Task UpdateCurrentDeviceNodeEvents()
        {
            _database.SelectEnabled = false;
            var items = await _database.CurrentTableItems<DeviceNodeImpl>();
            if (_homeView != null)
                _homeView.DeviceNodeEvents = new List<DeviceNodeEventViewItem>();
            UpdateNodeItems(items);
            _homeView?.UpdateDeviceNodeEvents(_database.OrderAscending);
        }

        /// <summary>
        /// Reloads one card's diagnostic list: SelectEnabled with Node set limits the query to that
        /// node, and the list is rebuilt only when the card is in _viewNodes.
        /// </summary>
        protected async Task UpdateCurrentDeviceNodeEvents(DeviceNode node)
        {
            _database.SelectEnabled = true;
            _database.Node = node;
            var items = await _database.CurrentTableItems<DeviceNodeImpl>();
            IDeviceNodeViewItem item = null;
            _viewNodes.TryGetValue(node.NodeIndex, out item);
            if (item != null)
            {
                item.Events = new List<DeviceNodeEventViewItem>();
                UpdateNodeEvents(item.Events, items);
                _homeView?.UpdateDeviceNodeEvents(node, _database.OrderAscending);
            }
        }

        /// <summary>
        /// Loads the next database page into the events tab. If the database has nothing more while
        /// the view already shows rows, it asks the device for a range of BufferSize ids next to
        /// the last non-empty event and reloads the list before appending the page.
        /// </summary>
        private async Task LoadNextDeviceNodeEvents()
        {
            Log.LogMessage("HomeController::LoadNextDeviceNodeEvents() : ENTER");

            // Returns when no view is attached or a load is already running; IsLoadingEvents
            // serialises scroll-triggered loads.
            if ((false == (_homeView != null)) || (true == _homeView.IsLoadingEvents))
            {
                Log.LogMessage(String.Format("HomeController::LoadNextDeviceNodeEvents() : EXIT due to _homeView.IsLoadingEvents {0}", _homeView != null));
                return;
            }

            _homeView.IsLoadingEvents = true;
            _database.SelectEnabled = false;
            var items = await _database.NextTableItems<DeviceNodeImpl>();

            if (items != null && items.Count == 0 && _homeView.DeviceNodeEvents.Count > 0)
            {
                Log.LogMessage(String.Format("HomeController::LoadNextDeviceNodeEvents() : [{0}] items in database currently", items.Count));
                var nextId = (ulong)_database.BufferSize;
                var lastId = (ulong)this.GetLastNonEmptyViewEvent().EventId;

                ulong startId, endId;

                // Ascending with last id 500 and buffer 50 requests 500 to 550; descending
                // requests 450 to 500.
                if (_database.OrderAscending == true)
                {
                    startId = lastId;
                    endId = lastId + nextId;
                }
                else
                {
                    // The comparison keeps the ulong subtraction from wrapping: last id 30 with
                    // buffer 50 requests 0 to 30.
                    startId = (lastId > nextId) ? lastId - nextId : 0;
                    endId = lastId;
                }

                Log.LogMessage(String.Format("HomeController::LoadNextDeviceNodeEvents() : requesting Events: start Id=[{0}], finish id=[{1}]  ({2})", startId, endId, (_database.OrderAscending == true) ? "Ascending" : "Descending" ));
                await _controller.FetchEventsRangeAsync(startId, endId);

                Log.LogMessage("HomeController::LoadNextDeviceNodeEvents()-> Updating controller events...");
                await UpdateCurrentDeviceNodeEvents();

            }
            else
            {
                Log.LogMessage(String.Format("HomeController::LoadNextDeviceNodeEvents() : No new events requested"));
            }


            UpdateNodeItems(items);
            _homeView?.UpdateDeviceNodeEvents(_database.OrderAscending);

            if (_homeView != null)
            {
                // Reset at the end so the view can request the next page again.
                _homeView.IsLoadingEvents = false;
            }
            Log.LogMessage("HomeController::LoadNextDeviceNodeEvents() : EXIT");
        }

        /// <summary>
        /// Pages one node's diagnostic list and appends to its existing Events instead of replacing
        /// it.
        /// </summary>
        private async Task LoadNextDeviceNodeEvents(DeviceNode node)
        {
            _database.SelectEnabled = true;
            _database.Node = node;
            var items = await _database.NextTableItems<DeviceNodeImpl>();
            IDeviceNodeViewItem item = null;
            _viewNodes.TryGetValue(node.NodeIndex, out item);
            if (item != null)
            {
                UpdateNodeEvents(item.Events, items);
                _homeView?.UpdateDeviceNodeEvents(node, _database.OrderAscending);
            }
        }

        /// <summary>
        /// Appends database rows to the global events list, showing only rows with a status and a
        /// non-zero EventId; rows already matched to Brirelia events are flagged as synchronized.
        /// </summary>
        private void UpdateNodeItems(List<DeviceNodeImpl> items)
        {
            // View is currently not initialized
            if (_homeView == null)
                return;

            // No items currently in database 
            if (items == null)
                return;

            // List of all items
            if (_homeView.DeviceNodeEvents == null)
            {
                _homeView.DeviceNodeEvents = new List<DeviceNodeEventViewItem>();
            }


            foreach (DeviceNode node in items)
            {

                DeviceNodeEventViewItem item = CreateEventViewItem(node);
                if (item.Status != null && item.EventId != 0)
                {
                    _homeView.DeviceNodeEvents.Add(item);
                }
                // The flag is set after the add, which still affects the list entry because the
                // item is the same object.
                if (_synchronizedEvents.ContainsKey(item.EventId))
                    item.IsSynchronized = true;

            }

        }

        /// <summary>
        /// Like UpdateNodeItems but without the EventId filter, so empty events do appear in a
        /// card's diagnostic list.
        /// </summary>
        private void UpdateNodeEvents(IList<DeviceNodeEventViewItem> events, List<DeviceNodeImpl> itemsToAdd)
        {
            if (events == null)
                events = new List<DeviceNodeEventViewItem>();
            foreach (DeviceNodeImpl node in itemsToAdd)
            {

                DeviceNodeEventViewItem item = CreateEventViewItem(node);
                if (item.Status != null)
                    events.Add(item);
                if (_synchronizedEvents.ContainsKey(item.EventId))
                    item.IsSynchronized = true;
            }
        }

        /// <summary>
        /// Flips the sort order, restarts paging and reloads the events tab from its first page.
        /// </summary>
        private async void OnEventsTabDateTimeHeader()
        {
            _database.OrderAscending = !_database.OrderAscending;
            _database.Reset();
            await UpdateCurrentDeviceNodeEvents();
        }

        private async void OnEventsTabEventsListUpdate()
        {
            await LoadNextDeviceNodeEvents();
        }

        /// <summary>
        /// Switches to one node's diagnostics: remembers the node for later Brirelia syncs, marks
        /// that view visible, forces newest-first and reloads from the first page.
        /// </summary>
        private async void OnDiagnosticViewRequested(DeviceNode node)
        {
            _diagnosticsNode = node;
            DiagnostycsViewVisible = true;
            EventsTabViewVisible = false;
            _database.OrderAscending = false;
            _database.Reset();
            await UpdateCurrentDeviceNodeEvents(node);
        }

        /// <summary>
        /// Copies event fields from the node, then computes the status, which also sets node.Name
        /// for doors, inputs and outputs, before the configured-name override and the EventId are
        /// applied.
        /// </summary>
        protected DeviceNodeEventViewItem CreateEventViewItem(DeviceNode node)
        {
            DeviceNodeEventViewItem viewItem = new DeviceNodeEventViewItem
                {
                    Date = node.Date,
                    NodeType = node.NodeType,
                    LogicalId = node.LogicalId,
                    ReaderId = node.ReaderLogicalId,
                    KeypadId = node.KeypadLogicalId, 
                    DoorId = node.DoorLogicalId,
                    AreaId = node.AreaLogicalId,
                    CardNumber = node.CardNumber,
                    AreaDuressRestore = node.AreaDuressRestore,
                    ConfigurationId = node.ConfigurationId,
                    ConfigurationChangeNodeType = node.ConfigurationType,
                    ConfigurationChangeNodeId = node.ConfigurationNodeId,
                    EventSubtype = node.EventSubtype,
                    ServiceID = node.ServiceID,
                    PathID = node.PathID,
                    Online = node.Online,
                    OnPrimary = node.OnPrimary,
                    Node = node
                };
            viewItem.Status = GetDeviceNodeViewItemStatus(node);

            ActualizeDeviceNodeName(viewItem);

            viewItem.EventId = node.EventId;

            return viewItem;
        }

        /// <summary>
        /// If the DeviceNode has got a name in the downloaded config - override the configured name
        /// for the DeviceNodeViewItemStatus.
        /// This is necessary because we want to show the name that the user has configured
        /// even though node is not transmitting the name.
        /// </summary>
        /// <param name="item"></param>
        protected void ActualizeDeviceNodeName(DeviceNodeEventViewItem item)
        {
            if (item.Status != null)
            {
                ushort logicalId = (ushort)item.LogicalId;

                // Operator-access rows from a keypad carry logical id 0, so the keypad's logical
                // id is used to look up the configured name.
                if (logicalId == 0 && item.Node.OperatorAccessSource == OperatorAccessEventSource.AccessKeypad)
                {
                    logicalId = item.Node.KeypadLogicalId;
                }
                DeviceConfig cfg = DeviceConfigService.Instance.GetConfig(item.NodeType, logicalId);
                if (cfg != null && !string.IsNullOrEmpty(cfg.Name))
                {
                    item.Name = cfg.Name;
                }
            }
        }

        /// <summary>
        /// Builds a status object by node type and never returns null. Door, input and output nodes
        /// get their Name set from configuration or a localized fallback; Ethernet and GPRS nodes
        /// also update the cached indicators, the view header and DeviceSessionInfo. Unsupported
        /// types are logged and return an empty status.
        /// </summary>
        protected DeviceNodeViewItemStatus GetDeviceNodeViewItemStatus(DeviceNode node)
        {

            DeviceNodeViewItemStatus viewItem = new DeviceNodeViewItemStatus();

            DeviceNodeType nodeType = node.NodeType;
            if (nodeType == DeviceNodeType.Door)
            {
                DoorConfiguration doorConfig = _controller.GetDoorConfiguration(node.LogicalId);
                if (doorConfig != null)
                {
                    node.Name = doorConfig.Name;
                }
                else
                {

                    // Fallback name is the localized door label, a dash and the logical id, e.g.
                    // id 3 gives label "-3" appended.
                    node.Name = _utils.GetLocalizedString(LocalizedStringKey.LblDoor) + "-" + node.LogicalId.ToString();
                }

                viewItem.DoorStatus = new Door
                {
                    Status = node.DoorState,
                    Subtype = node.EventSubtype,
                    Name = node.Name,
                    Locked = node.DoorLocked,
                    Unlocked = node.DoorUnlocked,
                    Open = node.DoorOpen,
                    IsRestored = node.RestoredDoorFlag
                };
            }
            else if (nodeType == DeviceNodeType.Input)
            {
                InputConfiguration inputConfig = _controller.GetInputConfiguration(node.LogicalId);
                if (inputConfig != null)
                {
                    node.Name = inputConfig.Name;
                }
                else
                {

                    node.Name = _utils.GetLocalizedString(LocalizedStringKey.LblInput) + "-" + node.LogicalId.ToString();
                }

                viewItem.InputStatus = new Input
                {
                    Status = node.inputState,
                    Subtype = node.EventSubtype,
                    Name = node.Name,
                    latchingStatus = new Input.LatchingStatus
                    {
                        inputAlarmLatched = node.inputAlarmLatched,
                        inputTamperLatched = node.inputTamperLatched,
                        inputFaultLatched = node.inputFaultLatched
                    }
                };
                // Only analog-change events carry an analog reading, with the sensor type cast
                // from the node's raw value.
                if (node.EventSubtype == DeviceEventSubtype.AnalogInputChanged)
                {
                    viewItem.AnalogInputStatus = new AnalogValue(node.AnalogInputValue, (AnalogValue.SensorType)node.AnalogInputSensorType);
                }

            }
            else if (nodeType == DeviceNodeType.Output)
            {
                OutputConfiguration outputConfig = _controller.GetOutputConfiguration(node.LogicalId);
                if (outputConfig != null)
                {
                    node.Name = outputConfig.Name;
                }
                else
                {

                    node.Name = _utils.GetLocalizedString(LocalizedStringKey.LblOutput) + "-" + node.LogicalId.ToString();
                }

                viewItem.OutputStatus = new Output
                {
                    Status = node.OutputStatus,
                    Name = node.Name
                };
            }
            else if (nodeType == DeviceNodeType.SensorOnBoard ||
                nodeType == DeviceNodeType.SensorOnCPU ||
                nodeType == DeviceNodeType.SensorExternal)
            {
                // The node type picks the temperature location used for bounds, and GetSensorState
                // marks readings outside them as Warning.
                viewItem.SensorStatus = new Sensor
                {
                    SensorStatus = GetSensorState(nodeType == DeviceNodeType.SensorOnCPU ? TemperatureLocationType.Cpu
                    : (nodeType == DeviceNodeType.SensorOnBoard ? TemperatureLocationType.OnBoard : TemperatureLocationType.External),
                    node.Temperature),
                    Temperature = node.Temperature,
                    TemperatureFailed = node.TemperatureFailed
                };
            }
            else if (nodeType == DeviceNodeType.PortSerial1 || nodeType == DeviceNodeType.PortSerial2)
            {
                DeviceConfiguration deviceConfig = _controller.GetDeviceConfiguration(node.LogicalId);
                if (deviceConfig != null)
                {
                    // A serial port counts as connected when its configuration names any interface
                    // other than None; without configuration no port status is set.
                    PortState status = deviceConfig.ConnectedOn.State != CommunicationInterfaceType.None ? PortState.Connected : PortState.Fail;
                    viewItem.PortStatus = status;
                }
            }
            else if (nodeType == DeviceNodeType.Module)
            {
                viewItem.ModuleStatus = node.BleModuleState ? ModuleState.Connected : ModuleState.Disconnected;
            }
            else if (nodeType == DeviceNodeType.Card)
            {
                viewItem.CardStatus = CardState.Empty;
            }
            else if (nodeType == DeviceNodeType.Tamper)
            {
                viewItem.TamperStatus = node.tamperActive ? TamperState.Active : TamperState.Secure;
            }
            else if (nodeType == DeviceNodeType.PowerInputVoltage)
            {
                // Voltage below 8000 is Fail, 8000 to 16000 inclusive is Warning, and anything
                // above 16000 is Ok: 12000 gives Warning, 17000 gives Ok.
                PowerState powerStatus = PowerState.Ok;
                if (node.voltageInput >= 8000 && node.voltageInput <= 16000)
                {
                    powerStatus = PowerState.Warning;
                }
                else if (node.voltageInput < 8000)
                {
                    powerStatus = PowerState.Fail;
                }

                viewItem.PowerStatus = new Power { PowerStatus = powerStatus, Voltage = node.voltageInput };
            }
            else if (nodeType == DeviceNodeType.Expansion1 || nodeType == DeviceNodeType.Expansion2 || nodeType == DeviceNodeType.Expansion3)
            {
                viewItem.ExpansionStatus = new Expansion
                {
                    ExpansionStatus = (node.Online && node.expansionSlot != ExpansionType.Unassigned) ? ExpansionState.Online : ExpansionState.Offline,
                    ConnectedTo = node.expansionSlot
                };
            }
            else if (nodeType == DeviceNodeType.Area)
            {
                string nodeName = "";
                AreaConfiguration areaConfiguration = _controller.GetAreaConfiguration(node.LogicalId);
                if (areaConfiguration != null)
                {
                    nodeName = areaConfiguration.Name;
                }
                viewItem.AreaStatus = new Area
                {
                    Subtype = node.EventSubtype,
                    AreaStatus = node.areaState,
                    AreaArmPendingStatus = new Func<AreaArmPendingState>(() => node.EventSubtype == DeviceEventSubtype.ArmPendingEvent ? (node.armAreaPendingType == ArmAreaPendingType.Start ? AreaArmPendingState.ArmingStarted : AreaArmPendingState.ArmingStoped) : AreaArmPendingState.None)(),
                    AreaName = nodeName
                };
            }
            else if (nodeType == DeviceNodeType.PortEthernet)
            {
                viewItem.EthernetPortStatus = new EthernetPort
                {
                    Status = node.EthernetPortState ? EthernetPortState.Plugged : EthernetPortState.Disconnect,
                    Subtype = DeviceEventSubtype.EthernetPortChanged
                };
                // Only nodes with a NodeIndex other than -1 update the cached Ethernet state and
                // the header indicator.
                if (node.NodeIndex != -1)
                {
                    _ethernetStatus = viewItem.EthernetPortStatus.Status;
                    if (_homeView != null)
                    {
                        _homeView.EthernetStatus = viewItem.EthernetPortStatus.Status;
                    }
                    UpdateDeviceIndicatorState();
                }
            }
            else if (nodeType == DeviceNodeType.PowerBatterySupply)
            {
                PowerState powerStatus = PowerState.Fail;

                // Battery is Ok only with positive current and voltage strictly between 13000 and
                // 14400: 13500 with current 10 is Ok, 14400 is Fail, as is any reading with zero
                // current.
                if (node.voltageBatteryCurrent > 0 && node.voltageBattery > 13000 && node.voltageBattery < 14400)
                {
                    powerStatus = PowerState.Ok;    //always show ok with this voltage and current - even if charging status is off (no charger connected)
                }
                viewItem.PowerStatus = new Power 
                    {
                        PowerStatus = powerStatus,
                        Voltage = node.voltageBattery,
                        Current = node.voltageBatteryCurrent,
                        BatteryType = node.batteryTypes, 
                        BatteryOk = node.batteryOkStatus,
                        batteryLevel = node.batteryLevel,
                        batteryChargerOk = node.batteryChargerOkStatus,
                        batteryChargeFlag = node.batteryChargeFlag
                    };
            }
            else if (nodeType == DeviceNodeType.GPRSCard)
            {
                viewItem.CellularStatus = new CellularNetworkStatus();
                // Cellular data comes from the cached _gprsNode, not from the node passed in; with
                // no cached node a default CellularNetworkStatus is shown.
                if (_gprsNode != null)
                {
                    viewItem.CellularStatus.NetworkState = _gprsNode.CellularPortEnabled ? CellularState.Connected : CellularState.Offline;
                    viewItem.CellularStatus.NetworkSignalStrength = GetNetworkSignalStrength(_gprsNode.CellularSignalQualityMeasure);
                    // Surrounding double quotes are removed from the operator name before display.
                    viewItem.CellularStatus.NetworkOperator = _gprsNode.NetworkOperatorName.TrimStart('"').TrimEnd('"');
                    viewItem.CellularStatus.ActiveSim = _gprsNode.SimType;

                    // An invalid SIM or an unconfigured service hides the reported SIM type by
                    // showing Unknown.
                    if (_gprsNode.ModemFailureCode == GprsPortKnownFailureCode.ModemInvalidSIM || _gprsNode.ModemFailureCode == GprsPortKnownFailureCode.ServiceNotConfigured)
                    {
                        viewItem.CellularStatus.ActiveSim = GprsActiveSimType.Unknown;
                    }

                    // Generation is shown only for an enabled port with a known SIM and a
                    // successful modem status.
                    if (viewItem.CellularStatus.NetworkState == CellularState.Offline
                        || _gprsNode.SimType == GprsActiveSimType.Unknown
                        || _gprsNode.ModemFailureCode != GprsPortKnownFailureCode.Success)
                    {
                        viewItem.CellularStatus.NetworkGeneration = NetworkGeneration.NoGeneration; 
                    }
                    else
                    {
                        viewItem.CellularStatus.NetworkGeneration = GPRSHelper.GetNetworkGeneration(_gprsNode.CellularNetGeneration);
                    }

                    _cellularStatus = viewItem.CellularStatus;
                    Log.LogMessage(string.Format("HomeController::GetDeviceNodeViewItemStatus() -> Wifi signal strength status ('WFS') is set to:{0}", (int)_gprsNode.WifiStatus));
                        

                    // The Wi-Fi strength status maps Good, OK, Poor and NoNetworkAtAll to high,
                    // medium, low and offline.
                    if (_gprsNode.WifiStatus == WifiSignalStrengthStatus.Good)
                    {
                        _wifiStatus = WifiSignalLevelState.SignalHigh;
                    }
                    else if (_gprsNode.WifiStatus == WifiSignalStrengthStatus.OK)
                    {
                        _wifiStatus = WifiSignalLevelState.SignalMedium;
                    }

                    else if (_gprsNode.WifiStatus == WifiSignalStrengthStatus.Poor)
                    {
                          _wifiStatus = WifiSignalLevelState.SignalLow;
                    }
                    else if (_gprsNode.WifiStatus == WifiSignalStrengthStatus.NoNetworkAtAll)
                    {
                        _wifiStatus = WifiSignalLevelState.Offline;
                }
                    else
                    {
                        // Signal strength status is invalid
                        // use connection status as backup
                        if (((_gprsNode.WirelessStatus == WirelessConnectionStatus.WifiClientConnected || _gprsNode.WirelessStatus == WirelessConnectionStatus.OnlineAwaitingIP)))
                        {
                            // With no usable strength status, a connected or awaiting-IP Wi-Fi
                            // client shows low signal and anything else offline.
                            _wifiStatus = WifiSignalLevelState.SignalLow;
                        }
                        else
                        {
                            _wifiStatus = WifiSignalLevelState.Offline;
                        }

                        Log.LogMessage(string.Format("HomeController::GetDeviceNodeViewItemStatus() -> Wifi signal strength status('WFS') is invalid or not initialized. Using connection status: {0}", (int)_gprsNode.WirelessStatus));
                    }





                }
                // Runs whether or not a GPRS node is cached, so the view always receives the
                // cellular status built above.
                if (_homeView != null)
                {
                    _homeView.CellularStatus = viewItem.CellularStatus;
                    _homeView.WifiStatus = _wifiStatus;
                }
                UpdateDeviceIndicatorState();
            }
            else if (nodeType == DeviceNodeType.Controller)
            {
                MainController controller = new MainController();
                controller.Subtype = node.EventSubtype;

                viewItem.Controller = controller;

                // Only restart, operator access, online and power-fail subtypes copy extra data;
                // other controller subtypes keep just the subtype.
                switch (node.EventSubtype)
                {
                    case (DeviceEventSubtype.ControllerRestarted):
                        controller.RestartReason = node.RestartReason;
                        break;

                    case (DeviceEventSubtype.OperatorAccess):
                        controller.OperatorAccessStatus = node.AccessType;
                        controller.Source = node.OperatorAccessSource.ToString();
                        break;

                    case DeviceEventSubtype.ArcConnectionOnline:
                    case DeviceEventSubtype.DeviceOnline:
                        controller.Online = node.Online;
                        break;

                    case DeviceEventSubtype.DevicePowerFailEvent:
                        viewItem.Controller.PowerACState = node.powerSupplyACStatus;
                        break;
                }
            }
            else
            {
                Log.LogMessage("HomeController::GetDeviceNodeViewItemStatus() -> Node type is not supported: " + nodeType.ToString());
            }

            return viewItem;
        }

        /// <summary>
        /// Recomputes every card's status in place without raising OnViewNodeStatusUpdated.
        /// </summary>
        private void UpdateDeviceNodeViewItemStatuses()
        {
            foreach (KeyValuePair<int, IDeviceNodeViewItem> keyItem in _viewNodes)
            {
                keyItem.Value.Status = GetDeviceNodeViewItemStatus(keyItem.Value.Node);
            }
        }

        private void UpdateStatus(List<int> cards)
        {
            foreach (int index in cards)
            {
                UpdateCardStatusByIndex(index);
            }
        }

        /// <summary>
        /// Recomputes one card's status and raises OnViewNodeStatusUpdated with its index; unknown
        /// indexes are ignored.
        /// </summary>
        private void UpdateCardStatusByIndex(int index)
        {
            IDeviceNodeViewItem card = null;
            _viewNodes.TryGetValue(index, out card);
            if (card != null)
            {
                DeviceNodeViewItemStatus status = GetDeviceNodeViewItemStatus(card.Node);
                if (status != null)
                {
                    card.Status = status;

                    if (OnViewNodeStatusUpdated != null)
                    {
                        OnViewNodeStatusUpdated(this, index);
                    }
                }
            }
        }

        private void UpdateStatuses()
        {
            foreach (KeyValuePair<int, IDeviceNodeViewItem> keyItem in _viewNodes)
            {
                var node = keyItem.Value.Node;
                // Uses the node's own NodeIndex, which is also the dictionary key InitDeviceNodes
                // stored it under.
                UpdateCardStatusByIndex(node.NodeIndex);
            }
        }

        /// <summary>
        /// Returns the node for a card index, or null when no card has that index.
        /// </summary>
        private DeviceNode GetNode(int index)
        {
            DeviceNode node = null;

            IDeviceNodeViewItem deviceNodeViewItem = null;
            _viewNodes.TryGetValue(index, out deviceNodeViewItem);
            if (deviceNodeViewItem != null)
            {
                node = deviceNodeViewItem.Node;
            }
            return node;
        }

        private void OnApplicationUserActivity()
        {
            if (DeviceSessionInfo.IsDeviceUserLoggedIn)
            {
                // Records the current local time as text as the last activity of a logged-in
                // device user.
                MobileSettings.Instance.DeviceLastActivityDateTime = DateTime.Now.ToString();
            }
        }

        /// <summary>
        /// Builds a control item for inputs, outputs, areas and doors and returns null for other
        /// types. Inputs go left, the rest right; it also sets the node's Name from configuration
        /// and records outputs in _outputs.
        /// </summary>
        protected DeviceControlViewItem CreateDeviceControlViewItem(DeviceNode node)
        {
            DeviceControlViewItem deviceControlViewItem = null;

            switch (node.NodeType)
            {
                case DeviceNodeType.Input:
                    InputConfiguration config = _controller.GetInputConfiguration(node.LogicalId);
                    if (config != null)
                        node.Name = config.Name;
                    else
                        node.Name = string.Format("Input-{0}", node.LogicalId);

                    if (config != null)
                        node.inputType = config.InputType;

                    deviceControlViewItem = new DeviceControlViewItem
                    {
                        State = node.inputIsolated ? NodeControlViewItemState.Isolated : NodeControlViewItemState.Restored,
                        Position = ControlPosition.LeftColumn
                    };
                    // Inhibition overrides the isolation state: inhibited and isolated gives
                    // InhibitedAndIsolated, inhibited alone gives Inhibited.
                    if (node.inputInhibited && node.inputIsolated)
                        deviceControlViewItem.State = NodeControlViewItemState.InhibitedAndIsolated;
                    else if (node.inputInhibited)
                        deviceControlViewItem.State = NodeControlViewItemState.Inhibited;
                    break;
                case DeviceNodeType.Output:
                    OutputConfiguration outputConfig = _controller.GetOutputConfiguration(node.LogicalId);
                    if (outputConfig != null)
                        node.Name = outputConfig.Name;
                    else
                        node.Name = string.Format("Output-{0}", node.LogicalId);

                    deviceControlViewItem = new DeviceControlViewItem
                    {
                        State = NodeControlViewItemState.None,
                        Position = ControlPosition.RightColumn
                    };

                    if (_outputs != null)
                    {
                        // An output is added only if no entry has both the same name and the same
                        // logical id, so rebuilding nodes does not duplicate entries.
                        if (-1 == _outputs.FindIndex(X => { return (X.nodeName == node.Name) && (X.outputStatus.LogicalId == (ushort)node.LogicalId); }))
                        {
                            OutputNodeDescr descr = new OutputNodeDescr
                                {
                                    nodeName = node.Name,
                                    outputStatus = new OutputStatus
                                    {
                                        Active = (node.OutputStatus == OutputNodeStatus.On),
                                        LogicalId = (ushort)node.LogicalId
                                    }
                                };
                            _outputs.Add(descr);
                        }
                    }
                    break;
                case DeviceNodeType.Area:
                    deviceControlViewItem = new DeviceControlViewItem
                    {
                        State = NodeControlViewItemState.None,
                        Position = ControlPosition.RightColumn
                    };
                    break;
                case DeviceNodeType.Door:
                    deviceControlViewItem = new DeviceControlViewItem
                    {
                        State = NodeControlViewItemState.Restored,
                        Position = ControlPosition.RightColumn
                    };

                    // Locked takes precedence over Unlocked; with neither flag the door stays
                    // Restored.
                    if (node.DoorLocked)
                    {
                        deviceControlViewItem.State = NodeControlViewItemState.Locked;
                    }
                    else if (node.DoorUnlocked)
                    {
                        deviceControlViewItem.State = NodeControlViewItemState.Unlocked;
                    }
                    break;
            }
            return deviceControlViewItem;
        }

        /// <summary>
        /// Looks the index up in the left column first and then the right one; the keys are node
        /// indexes, as stored by InitDeviceNodes.
        /// </summary>
        protected void OnDeviceControlViewItemClicked(int index)
        {
            IDeviceControlViewItem deviceControlViewItem = null;
            _homeView?.DeviceLeftControls?.TryGetValue(index, out deviceControlViewItem);
            if (deviceControlViewItem == null)
            {
                _homeView?.DeviceRightControls.TryGetValue(index, out deviceControlViewItem);
            }

            if (deviceControlViewItem != null)
            {
                if (OnDeviceControlSelected != null)
                {
                    OnDeviceControlSelected(this, deviceControlViewItem);
                }
            }
        }

        protected void OnEditNetworkConfigurationRequested()
        {
            if (OnEditNetworkConfigSelected != null)
            {
                OnEditNetworkConfigSelected(this, new EventArgs());
            }
        }

        protected void OnQRGRequested()
        {
            if (OnQRGSelected != null)
            {
                OnQRGSelected(this, new EventArgs());
            }
        }

        protected void OnTestNetworkConfigurationRequested()
        {
            if (OnTestNetworkConfigSelected != null)
            {
                OnTestNetworkConfigSelected(this, new EventArgs());
            }
        }

        protected void OnEditSystemConfigurationRequested()
        {
            if (OnEditSystemConfigSelected != null)
            {
                OnEditSystemConfigSelected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Asks for a reboot into bank 1 and disconnects only if the device accepted it.
        /// </summary>
        protected async void OnRebootBank1Requested()
        {
            if (_rebootingBank)
                return;

            _rebootingBank = true;
            if (await RebootController(BankNumberType.RestartToBank1))
            {
                Log.LogMessage("HomeController::OnRebootBank1Requested() -> initiate disconnect...");
                await DisconnectDevice();
            }
            _rebootingBank = false;
        }

        protected async void OnRebootBank2Requested()
        {
            if (_rebootingBank)
                return;

            _rebootingBank = true;
            if (await RebootController(BankNumberType.RestartToBank2))
            {
                Log.LogMessage("HomeController::OnRebootBank2Requested() -> initiate disconnect...");
                await DisconnectDevice();
            }
            _rebootingBank = false;
        }

        /// <summary>
        /// Shows a confirmation naming the target bank's firmware version; only the Reboot answer
        /// sends the restart command. A failed command shows an error, and a missing device returns
        /// false without a message.
        /// </summary>
        private async Task<bool> RebootController(BankNumberType bank)
        {
            bool bRes = false;
            Log.LogMessage(string.Format("HomeController::RebootController() -> {0}", bank));
            string version = bank == BankNumberType.RestartToBank1 ? _controller.Bank1Version : _controller.Bank2Version;
            var res = await ShowCancelRebootDialog(_utils.GetLocalizedString(LocalizedStringKey.LblReboot), string.Format(_utils.GetLocalizedString(LocalizedStringKey.MsgRebootConfirmation), version));
            if (res == DialogResult.Reboot)
            {
                var device = _controller.Device;
                if (device != null)
                {
                    bRes = await device.RestartController(bank);
                    if (!bRes)
                    {
                        await ShowError(string.Format(_utils.GetLocalizedString(LocalizedStringKey.MsgRebootError), bank));
                    }
                }
            }
            
            return bRes;
        }

        protected async void OnCloseRequested()
        {
        
        }

        protected void OnFrequentlyAskedQuestionsRequested()
        {
            AppCore.Instance.Application.System.OpenLink("http://www.vendor.example");
        }

        /// <summary>
        /// Does nothing without a connected device; otherwise disconnects and then clears session
        /// state.
        /// </summary>
        private async Task DisconnectDevice()
        {
            var btMgr = AppCore.Instance.NativeComponents.BluetoothManager;
            if (btMgr.ConnectedDevice != null)
            {
                await btMgr.DiconnectConnectedDevice();
                CallMeWhenDeviceHasDisconnected();
            }
        }

        /// <summary>
        /// Runs a full sync: signals the start, shows the loading view (which sets _synchronizing),
        /// clears the controller's cancel state, fetches configuration and then status, and signals
        /// that the data is ready for the UI.
        /// </summary>
        protected virtual async void OnSyncDataRequested()
        {
            if (_synchronizing)
                return;

            OnSyncStarted?.Invoke(this, new EventArgs());

            Log.LogMessage("HomeController::OnSyncDataRequested() -> ENTER");

            // Now get config+status first, before switching to dashboard.
            await this.ShowSyncUI();

            // Allow to get new config
            _controller.ResetCancelOperation();

            try
            {
                await _controller.FetchConfiguration();
                Log.LogMessage("HomeController::OnSyncDataRequested() -> Configuration is fetched");
            }
            catch (Exception exc)
            {
                // A configuration failure is only logged; status is still fetched and the ready
                // event still raised.
                Log.LogMessage("HomeController::OnSyncDataRequested() -> EXCEPTION: " + exc.ToString());               
            }

            Log.LogMessage("HomeController::OnSyncDataRequested() -> Requesting status...");
            await _controller.FetchStatus();
            Log.LogMessage("HomeController::OnSyncDataRequested() -> Status fetched, proceeding to update UI...");

            // Show new config and status
            OnSyncDataReadyForUI?.Invoke(this, new EventArgs());

            Log.LogMessage("HomeController::OnSyncDataRequested() -> EXIT");
        }

        /// <summary>
        /// Sets _synchronizing before the loading view appears, so timeouts during the whole sync
        /// are ignored.
        /// </summary>
        public async Task ShowSyncUI()
        {
            _synchronizing = true;
            await ShowLoadingView(_utils.GetLocalizedString(LocalizedStringKey.LblSyncData));
        }


        /// <summary>
        /// Rebuilds the dashboard from the synced data: main board, empty dashboard, new node
        /// cards, new board list and card redraw, then hides the loading view and ends the sync
        /// state.
        /// </summary>
        public async void UpdateUIOnSyncData()
        {
            // ONLY UPDATE UI FROM THIS FUNCTION!
            ResetBoard(); //resets form MainBoard
            _homeView?.ResetDashboard(); //resets from Dashboard
            this.InitDeviceNodes(); //redraws nodes with new sync
            UpdateAllBoards(); //update all extension boards at once from new sync
            _homeView?.UpdateCards(); //update everything (old events are still shown!)

            await HideLoadingView();
            _synchronizing = false;
        }

        private async void OnConnectToBrireliaRequested()
        {
            // When logged in, the same command offers to disconnect from the receiving center;
            // otherwise it raises the profile-selection event.
            if (BrireliaSiteService.Instance.LoggedIn)
            {
                DialogResult res = await ShowDialog(true, _utils.GetLocalizedString(LocalizedStringKey.QuestionDisconnectFromAlarmReceivingCenter) + "?", string.Empty);
                if (res == DialogResult.Yes)
                {
                    BrireliaSiteService.Instance.Disconnect();
                }
            }
            else
            {
                if (OnBrireliaProfileSelected != null)
                {
                    OnBrireliaProfileSelected(this, new EventArgs());
                }
            }
        }

        private void OnCardFocusReceived(int index)
        {
            var node = GetNode(index);
            if (node != null)
            {
                Log.LogMessage(string.Format("HomeController::OnCardFocusReceived() -> index: {0}, nodeType: {1}, nodeIndex: {2}", index, node.NodeType, node.NodeIndex));
                // Requests fresh status for the focused card without awaiting; the result arrives
                // through the normal status path.
                _controller.FetchStatus(node.NodeType, (ushort)node.LogicalId);
            }
        }

        private void OnDevelopmentSettingsUpdated()
        {
            
        }

        protected void OnAppSettingsRequested()
        {
            if (OnAppSettingsSelected != null)
            {
                OnAppSettingsSelected(this, new EventArgs());
            }

            return;
        }

        protected void OnPanicAlarmRequested()
        {
            if (OnMenuPanicAlarmSelected != null)
            {
                OnMenuPanicAlarmSelected(this, _outputs);
            }
        }

        protected void OnPuttyLogsRequested(uint flags)
        {
            if (OnPuttyLogSelected != null)
            {
                OnPuttyLogSelected.Invoke(this, flags);
            }
        }

        /// <summary>
        /// Called when the application is restored form termination and the view is already created.
        /// Do not renavigate to another view here but instead restore view state, for example.
        /// </summary>
        /// <param name="view">The view this controller is attached to.</param>
        public override void OnViewRestored(IView view)
        {
            base.OnViewRestored(view);
            if (view is IHomeView)
            {
                _homeView = view as IHomeView;

                _homeView.Settings = _settings;

                // Reuses the last descriptor set if one was stored, otherwise falls back to the
                // main controller's pin layout.
                if (_descriptors != null)
                {
                    _homeView.SetDeviceNodeDescriptors(_descriptors);
                }
                else
                {
                    SetDeviceNodeDescriptors(ResourceReader.Instance.DevicePinNodes);
                }

                _homeView.DevelopmentSettings = _devSettings;
                _homeView.DeviceNodeEvents = new List<DeviceNodeEventViewItem>();
                ResetBoard();
                InitDeviceNodes();
                UpdateAllBoards();
                _homeView.UpdateCards();
                UpdateHeaderDeviceName();

                // Guard flags are cleared because any operation they protected ended with the old
                // view.
                _rebootingBank = false;
                _checkingFirmwareUpdate = false;
                _inUpdateMode = false;

                _homeView.DeviceSignal = _deviceSignal;
                _homeView.SignalLevel = _signalLevel;
                _homeView.BrireliaStatus = _brireliaStatus;
                _homeView.BrireliaDeviceStatus = _brireliaDeviceStatus;
                _homeView.EthernetStatus = _ethernetStatus;
                _homeView.WifiStatus = _wifiStatus;
                _homeView.CellularStatus = _cellularStatus;
                _homeView.BrireliaProgress = _brireliaProgress;

                Resubscribe();
                // Without a device, the session info is reset so the restored view does not
                // present a stale login.
                if (_controller.Device == null)
                {
                    DeviceSessionInfo.Reset();
                }

                if (!_dashboardTabViewVisible)
                    ShowMainControllerHeader();
            }
        }

        protected virtual int GetLowerBoundTemperature(TemperatureLocationType type)
        {
            return _controller.GetTemperatureLowerBound(type);
        }

        protected virtual int GetUpperBoundTemperature(TemperatureLocationType type)
        {
            return _controller.GetTemperatureUpperBound(type);
        }

        /// <summary>
        /// Returns Warning when the temperature is outside the location's bounds and Ok otherwise;
        /// bounds are inclusive: with -10 to 70, 70 is Ok and 75 is Warning.
        /// </summary>
        private SensorState GetSensorState(TemperatureLocationType type, int temp)
        {
            SensorState state = SensorState.Ok;

            int lowerBound = GetLowerBoundTemperature(type);
            int upperBound = GetUpperBoundTemperature(type);

            if (temp < lowerBound || temp > upperBound)
            {
                state = SensorState.Warning;
            }
            return state;
        }

        /// <summary>
        /// Returns to the main controller: resets device and slot, creates main-board params and
        /// switches the descriptor set before updating the view.
        /// </summary>
        protected virtual void ResetBoard()
        {
            _currentDisplayedDevice = S1000DeviceType.MainController;
            _currentDeviceSlot = -1;
            _boardParams = new BoardParams
                {
                    Board = BoardType.MainBoard
                };
            UpdateDeviceNodeDescriptors(_boardParams);

            _homeView?.UpdateCurrentBoard(_boardParams);
        }

        /// <summary>
        /// Shows a loading board, then after 2000 ms shows _boardParams on the UI thread, reading
        /// that field when the delay ends rather than when this method was called.
        /// </summary>
        protected void ShowCurrentBoardWithLoading()
        {
            var loadingBoardParams = new BoardParams
                {
                    Board = BoardType.LoadingBoard
                };

            _homeView?.UpdateCurrentBoard(loadingBoardParams);
            Task.Run(async () =>
                {
                    await Task.Delay(2000);
                    AppCore.Instance.Application.RunOnUIThread(() => { _homeView?.UpdateCurrentBoard(_boardParams); });
                });
        }

        /// <summary>
        /// IO and output expansion boards and the cellular board have their own pin layouts; every
        /// other board uses the main controller's.
        /// </summary>
        private void UpdateDeviceNodeDescriptors(BoardParams boardParams)
        {
            switch (boardParams.Board)
            {
                case BoardType.ExpansionSlot:
                    SetDeviceNodeDescriptors(ResourceReader.Instance.ExpansionIO82CardPinNodes);
                    break;
                case BoardType.OutputExpansionSlot:
                    SetDeviceNodeDescriptors(ResourceReader.Instance.Expansion6OutputCardPinNodes);
                    break;
                case BoardType.CellularBoard:
                    SetDeviceNodeDescriptors(ResourceReader.Instance.ExpansionGSMCardPinNodes);
                    break;
                default:
                    SetDeviceNodeDescriptors(ResourceReader.Instance.DevicePinNodes);
                    break;
            }
        }

        /// <summary>
        /// Extension devices get a board type from their card type, with unknown types shown as an
        /// IO expansion slot; all other devices get the main board. Extension slots 1 to 3 are
        /// validated by the controller, while the main board is always Ok.
        /// </summary>
        protected BoardParams GetBoardParams(S1000DeviceType deviceType, ExpansionType expansionType = ExpansionType.Unassigned)
        {
            BoardParams boardParams = new BoardParams();
            boardParams.ExpansionSlot = deviceType;
            switch (deviceType)
            {
                case S1000DeviceType.Extension1:
                case S1000DeviceType.Extension2:
                case S1000DeviceType.Extension3:
                    switch (expansionType)
                    {
                        case ExpansionType.InputOutputCard:
                            boardParams.Board = BoardType.ExpansionSlot;
                            break;
                        case ExpansionType.SixOutputCard:
                            boardParams.Board = BoardType.OutputExpansionSlot;
                            break;
                        case ExpansionType.Cellular4GCard:
                            boardParams.Board = BoardType.CellularBoard;
                            break;
                        case ExpansionType.PstnCard:
                            boardParams.Board = BoardType.PSTNBoard;
                            break;
                        case ExpansionType.DualEthernetCard:
                            boardParams.Board = BoardType.DualEthernetBoard;
                            break;
                        default:
                            boardParams.Board = BoardType.ExpansionSlot;
                            break;
                    }

                    break;
                default:
                    boardParams.Board = BoardType.MainBoard;
                    break;
            }

            int cardIndex;
            switch (deviceType)
            {
                case S1000DeviceType.Extension1:
                    cardIndex = 1;
                    break;
                case S1000DeviceType.Extension2:
                    cardIndex = 2;
                    break;
                case S1000DeviceType.Extension3:
                    cardIndex = 3;
                    break;
                default:
                    cardIndex = 0;
                    break;
            }
            if (0 != cardIndex)
            {
                boardParams.Status = Controller.Instance.ValidateExpansionBoard(cardIndex);
            }
            else
            {
                boardParams.Status = BoardStatus.Ok;
            }

            return boardParams;
        }


        /// <summary>
        /// Maps a carousel position to a device: 0 is the main controller, 1 to Count read
        /// _extensionCards[position - 1], and positions past the list keep the current device. With
        /// two cards, position 2 gives the second card's device.
        /// </summary>
        private S1000DeviceType GetDeviceType(int index)
        {
            if (index > _extensionCards.Count)
            {
                return _currentDisplayedDevice;
            }

            if (index == 0)
            {
                return S1000DeviceType.MainController;
            }

            var card = _extensionCards.ElementAt(index - 1);
            if (card != null)
            {
                return card.s1000DeviceType;
            }
            return _currentDisplayedDevice;
        }

        /// <summary>
        /// Same position mapping as GetDeviceType but returns the card itself, and null for
        /// position 0 or positions past the list.
        /// </summary>
        private S1000ExptensionCard GetExtensionCard(int index)
        {
            if (index > _extensionCards.Count)
            {
                return null;
            }

            if (index == 0)
            {
                return null;
            }

            return _extensionCards.ElementAt(index - 1);
        }

        /// <summary>
        /// Returns the carousel position of the displayed device: 0 for the main controller or when
        /// no card matches (-1 + 1), otherwise list index plus one.
        /// </summary>
        private int GetCurrentExtensionCardIndex()
        {
            int currentCardIndex = -1;

            if (S1000DeviceType.MainController != _currentDisplayedDevice)
            {
                int i = 0;
                foreach (S1000ExptensionCard card in _extensionCards)
                {
                    if (card.s1000DeviceType == _currentDisplayedDevice)
                    {
                        currentCardIndex = i;
                        break;
                    }



                    ++i;
                }
            }
            return currentCardIndex + 1;
        }

        /// <summary>
        /// Rebuilds the board carousel: the main board first, then cards configured on the
        /// controller in its order, then cards the domain status reports in slots without
        /// configuration, inserted in slot order. Nothing changes when the controller has no
        /// extension card list.
        /// </summary>
        protected virtual void UpdateAllBoards()
        {
            if (_controller == null)
            {
                return;
            }
            if (_controller.ExtensionCards == null)
            {
                return;
            }

            _allBoards = new List<BoardParams> 
            { 
                new BoardParams { Board = BoardType.MainBoard } 
            };

            _extensionCards.Clear();
            
            //First - get cards with blocks
            foreach (S1000ExptensionCard card in _controller.ExtensionCards)
            {
                BoardParams boardParam = GetBoardParams(card.s1000DeviceType, card.ExpansionCardType);   
                _extensionCards.Add(card);
                _allBoards.Add(boardParam);
            }

            //Then - get empty cards from domain status - but starting from the correct slot
            if (_controller.DomainStatus != null && _controller.DomainStatus.Expansions != null)
            {
                foreach (StatusPairLists.ExpansionPair node in _controller.DomainStatus.Expansions)
                {
                    // Unassigned slots are skipped, and slots with a configured card are already
                    // in the list from the first loop.
                    if (node.Type != ExpansionType.Unassigned)
                    {
                        var blockConfigured = _controller.getConfiguredCardInExpansionSlot(node.SlotNumber);
                        ExpansionType type = node.Type;

                        if (blockConfigured == ExpansionType.Unassigned)
                        {
                            List<S1000DeviceType> types = new List<S1000DeviceType>();
                            types.Add(S1000DeviceType.Extension1);
                            types.Add(S1000DeviceType.Extension2);
                            types.Add(S1000DeviceType.Extension3);

                            // SlotNumber 1 to 3 selects Extension1 to Extension3.
                            var deviceType = types[node.SlotNumber - 1];

                            S1000ExptensionCard extensionCard = new S1000ExptensionCard
                                {
                                s1000DeviceType = deviceType,
                                    AssignedSlot = node.SlotNumber,
                                    DeviceType = DeviceType.Unknown,
                                    ExpansionCardType = type,
                                    Configuration = null
                                };

                            // With configured cards in slots 1 and 3 and an unconfigured card in
                            // slot 2, the card goes to index 1 and its board to index 2, after the
                            // main board.
                            int cardIndex = FindExtensionCardIndex(_extensionCards, node.SlotNumber);
                            _extensionCards.Insert(cardIndex, extensionCard);

                            BoardParams boardParam = GetBoardParams(deviceType, node.Type);
                            _allBoards.Insert(cardIndex + 1, boardParam);
                        }
                    }
                }
            }


            _homeView?.UpdateAllBoards(_allBoards);            
        }

        /// <summary>
        /// Returns the position before the first card whose slot is at or above the given slot, or
        /// the list length if none is.
        /// </summary>
        private int FindExtensionCardIndex(List<S1000ExptensionCard> extCards, int givenSlotNumber)
        {
            int addIndex = 0;
            foreach (S1000ExptensionCard card in extCards)
            {
                if (card.AssignedSlot >= givenSlotNumber)
                    break;
                addIndex++;
            }
            return addIndex;
        }

        /// <summary>
        /// Sets the header id: empty for the main controller, the name of the physically present
        /// card when the current slot has no configured card, otherwise the displayed device's
        /// name.
        /// </summary>
        private void UpdateExtensionBoardId()
        {
            if (_homeView == null)
            {
                return;
            }

            if (_currentDisplayedDevice == S1000DeviceType.MainController)
            {
                _homeView.DeviceId = string.Empty;
                return;
            }

            if (_currentDeviceSlot != -1 && _controller.getConfiguredCardInExpansionSlot(_currentDeviceSlot) == ExpansionType.Unassigned)
            {
                var actualExtType = _controller.getActualCardInExpansionSlot(_currentDeviceSlot);
                _homeView.DeviceId = _controller.GetNameForDevice(actualExtType);
            }
            else
            {
                _homeView.DeviceId = _controller.GetNameForDevice(_currentDisplayedDevice);
            }
        }

        /// <summary>
        /// Only raises the firmware update event; the flag is set and cleared around that
        /// synchronous call.
        /// </summary>
        protected async void OnCheckFirmwareUpdateRequested()
        {
            if (_checkingFirmwareUpdate)
                return;

            _checkingFirmwareUpdate = true;
            OnFirmwareUpdateSelected?.Invoke(this, new EventArgs());
            _checkingFirmwareUpdate = false;
        }

        /// <summary>
        /// Switches the dashboard to a carousel position from 0 to Count: updates device and slot,
        /// picks the board params, swaps descriptors, rebuilds nodes for the new device and shows
        /// the board. Out-of-range positions and the current position are ignored.
        /// </summary>
        protected virtual void OnNextBoardRequested(int position)
        {
            int curCardIndex = GetCurrentExtensionCardIndex();
            if (position > _extensionCards.Count || position < 0)
            {
                return;
            }

            if (curCardIndex == position)
                return;

            S1000DeviceType nextDevice = GetDeviceType(position);
            if (nextDevice != _currentDisplayedDevice)
            {
                _currentDisplayedDevice = nextDevice;
            }

            // Position 0 clears the slot to -1; other positions take the card's AssignedSlot for
            // UpdateExtensionBoardId.
            _currentDeviceSlot = position == 0 ? -1 : _extensionCards[position - 1].AssignedSlot;
            var card = this.GetExtensionCard(position);
            var cardType = card == null ? ExpansionType.Unassigned : card.ExpansionCardType;

            var boardParams = GetBoardParams(_currentDisplayedDevice, cardType);
            // Descriptors are switched and nodes rebuilt only after _currentDisplayedDevice
            // changed, since InitDeviceNodes filters cards by that device.
            UpdateDeviceNodeDescriptors(boardParams);
            InitDeviceNodes();
            _boardParams = boardParams;
            _homeView?.UpdateCurrentBoard(_boardParams);
            UpdateExtensionBoardId();

            if (!_dashboardTabViewVisible)
                ShowMainControllerHeader();
        }

        private void OnBrireliaStatusUpdated(object sender, BrireliaSiteStatus status)
        {
            _brireliaStatus = status;
            if (_homeView != null)
            {
                _homeView.BrireliaStatus = status;
            }
        }

        /// <summary>
        /// Caches the controller's Brirelia status so it can be restored after a progress display
        /// and reapplied to a restored view.
        /// </summary>
        private void OnBrireliaDeviceStatusUpdated(object sender, BrireliaSiteStatusExt controllerStatus)
        {
            _brireliaDeviceStatus = controllerStatus;
            if (_homeView != null)
            {
                _homeView.BrireliaDeviceStatus = controllerStatus;
            }
            UpdateDeviceIndicatorState();
        }

        /// <summary>
        /// Marks rows that match Brirelia events as synchronized in the visible list, diagnostics
        /// or events tab, redraws only if something new matched, and then processes configuration
        /// upload progress from the same events.
        /// </summary>
        private async void OnEventsSynchronizeRequested(object sender, Dictionary<DateTime, EventData> events)
        {
            if (DiagnostycsViewVisible)
            {
                if (_diagnosticsNode != null)
                {
                    await UpdateCurrentDeviceNodeEvents(_diagnosticsNode);
                    IDeviceNodeViewItem item = null;
                    _viewNodes.TryGetValue(_diagnosticsNode.NodeIndex, out item);
                    if (item != null && SyncronizeEvents(events, item.Events))
                    {
                        _homeView?.UpdateDeviceNodeEvents(_diagnosticsNode, _database.OrderAscending);
                    }
                }
            }
            else if (_homeView != null)
            {
                if (_homeView.DeviceNodeEvents == null)
                {
                    await UpdateCurrentDeviceNodeEvents();
                }

                if (SyncronizeEvents(events, _homeView.DeviceNodeEvents))
                {
                    _homeView.UpdateDeviceNodeEvents(_database.OrderAscending);
                }
            }
            await HandleDeviceConfigUploadingEvents(events);
        }

        /// <summary>
        /// Matches each row to an event by exact timestamp after converting the row date to UTC,
        /// records first matches by EventId, and returns true only when at least one new EventId
        /// was added.
        /// </summary>
        private bool SyncronizeEvents(Dictionary<DateTime, EventData> events, IList<DeviceNodeEventViewItem> nodeEvents)
        {
            int savedEventsCount = _synchronizedEvents.Count;
            foreach (DeviceNodeEventViewItem item in nodeEvents)
            {
                EventData evt = null;
                DateTime itemDateUct = item.Date.ToUniversalTime(); //Brirelia time is UCT time
                events.TryGetValue(itemDateUct, out evt);
                if (evt != null)
                {
                    if (!_synchronizedEvents.ContainsKey(item.EventId))
                    {
                        _synchronizedEvents[item.EventId] = item;
                        item.IsSynchronized = true;
                    }
                }
            }

            return savedEventsCount != _synchronizedEvents.Count;
        }

        /// <summary>
        /// Update the header device name and id
        /// </summary>
        private void UpdateHeaderDeviceName()
        {
            // Skips silently when there is no view or controller; otherwise the session receives
            // the same name and id the header shows.
            if (_homeView == null || _controller == null)
            {
                return;
            }
            _homeView.DeviceName = _controller.GetNameForDevice(S1000DeviceType.MainController);

            UpdateExtensionBoardId();

            DeviceSessionInfo.DeviceName = _homeView.DeviceName;
            DeviceSessionInfo.DeviceId = _homeView.DeviceId;

        }

        /// <summary>
        /// Stores the set as well as passing it on, so a view attached later can still receive it.
        /// </summary>
        private void SetDeviceNodeDescriptors(Dictionary<int, DeviceNodeDescriptor> descriptors)
        {
            _homeView?.SetDeviceNodeDescriptors(descriptors);
            _descriptors = descriptors;
        }

        /// <summary>
        /// Maps a raw signal quality byte to bars: 2 to 9 is one bar, 10 to 14 two, 15 to 19 three,
        /// 20 to 31 four; 0, 1, 99 and any other value show no network, e.g. 12 gives two bars.
        /// </summary>
        private NetworkSignalStrength GetNetworkSignalStrength(byte signalStrength)
        {
            NetworkSignalStrength networkStrength = NetworkSignalStrength.NoNetwork;
            if (signalStrength == 0 || signalStrength == 1 || signalStrength == 99)
            {
                networkStrength = NetworkSignalStrength.NoNetwork;
            }
            else if (signalStrength >= 2 && signalStrength < 10)
            {
                networkStrength = NetworkSignalStrength.Signal1Bar;
            }
            else if (signalStrength >= 10 && signalStrength < 15)
            {
                networkStrength = NetworkSignalStrength.Signal2Bars;
            }
            else if (signalStrength >= 15 && signalStrength < 20)
            {
                networkStrength = NetworkSignalStrength.Signal3Bars;
            }
            else if (signalStrength >= 20 && signalStrength <= 31)
            {
                networkStrength = NetworkSignalStrength.Signal4Bars;
            }
            return networkStrength;
        }

        

        /// <summary>
        /// Linear search of _viewNodes for a node with the given type and logical id; returns null
        /// if none matches.
        /// </summary>
        private DeviceNode GetDeviceNode(DeviceNodeType type, int logicalId)
        {
            DeviceNode node = null;
            foreach (KeyValuePair<int, IDeviceNodeViewItem> keyItem in _viewNodes)
            {
                DeviceNode n = keyItem.Value.Node;
                if (n.NodeType == type && n.LogicalId == logicalId)
                {
                    node = n;
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Copies the cached indicator fields into a new snapshot on DeviceSessionInfo, so other
        /// screens can show the same header state without this controller's view.
        /// </summary>
        protected void UpdateDeviceIndicatorState()
        {
            DeviceSessionInfo.IndicatorState = new DeviceIndicatorState
            {
                DeviceSignal = this._deviceSignal,
                SignalLevel = this._signalLevel,
                BrireliaStatus = this._brireliaStatus,
                BrireliaControllerStatus = this._brireliaDeviceStatus,
                EthernetStatus = this._ethernetStatus,
                WifiStatus = this._wifiStatus,
                CellularStatus = this._cellularStatus,
                BrireliaProgress = this._brireliaProgress
            };

        }




        /// <summary>
        /// Drops the view reference; every later view access in this class is guarded against null
        /// or happens after a new attach.
        /// </summary>
        public override void OnViewDestroyed()
        {
            base.OnViewDestroyed();
            Log.LogMessage("HomeController::OnViewDestroyed() -> view destroyed!");
            _homeView = null;
        }

        /// <summary>
        /// This method handles device configuration update events.
        /// </summary>
        /// <param name="events"></param>
        /// <returns></returns>
        protected async Task HandleDeviceConfigUploadingEvents(Dictionary<DateTime, EventData> events)
        {
            // While not logged in to the site service the progress is forced to -1, hiding the
            // indicator.
            if (BrireliaSiteService.Instance.LoggedIn)
            {
                foreach (KeyValuePair<DateTime, EventData> keyItem in events)
                {
                    EventData evt = keyItem.Value;
                    // Only events with this fixed event id carry configuration upload progress.
                    if (evt.EventId == "3c52223d-27e1-4ac0-82e3-2020a017e71c")
                    {
                        CustomData customData = evt.CustomData;
                        // Only events newer than the last processed one change progress, so older
                        // events in the same batch cannot undo a newer value.
                        if (evt.Time > _lastConfigUploadEvent.Key)
                        {
                            _lastConfigUploadEvent = new KeyValuePair<DateTime, EventData>(evt.Time, evt);
                            if (customData.ConfigUploadingState == null || customData.ConfigUploadingState.Length == 0)
                            {
                                _brireliaProgress = -1;
                            }
                            else
                            {
                                // The trailing percent sign is removed before parsing: "45%"
                                // becomes 45 and also marks the profile update active, since 45
                                // lies between 1 and 99.
                                string value = customData.ConfigUploadingState.TrimEnd('%');
                                try
                                {
                                    _brireliaProgress = Convert.ToInt32(value);
                                    if (!_brireliaProfileUpdateActive && _brireliaProgress > 0 && _brireliaProgress < 100)
                                    {
                                        _brireliaProfileUpdateActive = true;
                                    }
                                }
                                catch (FormatException)
                                {
                                    _brireliaProgress = -1;
                                }
                                // A text that does not parse, such as "abc", and an out-of-range
                                // value, such as "150%", both end as -1.
                                if (_brireliaProgress < 0 || _brireliaProgress > 100)
                                {
                                    _brireliaProgress = -1;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                _brireliaProgress = -1;
            }
            ApplyBrireliaDeviceUpdatingProgress();
            UpdateDeviceIndicatorState();
        }

        /// <summary>
        /// Maps progress onto the device indicator: 0 to 99 show Updating while keeping the
        /// primary-path flag, 100 shows the real status and schedules hiding, and any other value
        /// shows the real status.
        /// </summary>
        protected void ApplyBrireliaDeviceUpdatingProgress()
        {
            if (_homeView != null)
            {
                _homeView.BrireliaProgress = _brireliaProgress;
                if (_brireliaProgress >= 0 &&
                    _brireliaProgress < 100)
                {
                    _homeView.BrireliaDeviceStatus = new BrireliaSiteStatusExt(BrireliaSiteStatus.Updating, _brireliaDeviceStatus.OnPrimaryPath);
                }
                else if (_brireliaProgress == 100)
                {
                    _homeView.BrireliaDeviceStatus = _brireliaDeviceStatus;
                    EnsureBrireliaProgressHidden();
                }
                else
                {
                    _homeView.BrireliaDeviceStatus = _brireliaDeviceStatus;
                }
            }
        }


        /// <summary>
        /// Only writes a log message; the profile-update and resume paths that call it have no
        /// further effect.
        /// </summary>
        private async Task AskForSync()
        {
            NetLogger.LogMessage("AFS: AskForSync() - is temporarily disabled");
        }

        /// <summary>
        /// Creates the 3000 ms hide timer once per finished upload; while a timer exists, further
        /// 100 values do not create another.
        /// </summary>
        private void EnsureBrireliaProgressHidden()
        {
            if (_brireliaProgress == 100)
            {
                if (_finishedProgressHidingTimer != null)
                {
                    return;
                }
                _finishedProgressHidingTimer = AppCore.Utils.CreateTimer(3000);
                _finishingProgressTimerHandler = new CoreEventHandler<DateTime>(
                    handler => _finishedProgressHidingTimer.OnTimerElapsed += handler, this.FinishedProgressHidingTimerElapsed);
            }
        }

        /// <summary>
        /// Sets progress to 101 so ApplyBrireliaDeviceUpdatingProgress falls to its final branch,
        /// then discards timer and handler so a later upload finishing can schedule a new hide.
        /// </summary>
        private void FinishedProgressHidingTimerElapsed(DateTime time)
        {
            _finishedProgressHidingTimer.Stop();
            _brireliaProgress = 101;
            ApplyBrireliaDeviceUpdatingProgress();
            UpdateDeviceIndicatorState();
            _finishedProgressHidingTimer.Stop();
            _finishedProgressHidingTimer = null;
            _finishingProgressTimerHandler.Unsubscribe();
            _finishingProgressTimerHandler = null;
        }

        /// <summary>
        /// Returning to the dashboard shows the selected board and its id again, replacing the
        /// main-controller header the other tabs set.
        /// </summary>
        private async void OnDashboardFragmentShown()
        {
            if (_boardParams != null)
            {
                UpdateExtensionBoardId();
                _homeView?.UpdateCurrentBoard(_boardParams);
            }
            _dashboardTabViewVisible = true;
        }

        /// <summary>
        /// Makes the events tab the refreshed view, forces newest-first, restarts paging and
        /// reloads, then switches the header to the main controller.
        /// </summary>
        private async void OnEventsFragmentShown()
        {
            EventsTabViewVisible = true;
            DiagnostycsViewVisible = false;            
            _database.OrderAscending = false;           //Descending always -  Newest events on top
            _database.Reset();
            await UpdateCurrentDeviceNodeEvents();
            ShowMainControllerHeader();
            _dashboardTabViewVisible = false;
        }

        private async void OnControlsFragmentShown()
        {
            ShowMainControllerHeader();
            _dashboardTabViewVisible = false;
        }

        private async void OnSettingsFragmentShown()
        {
            ShowMainControllerHeader();
            _dashboardTabViewVisible = false;
        }

        /// <summary>
        /// Changes only what the view shows; _boardParams keeps the selected board so
        /// OnDashboardFragmentShown can restore it.
        /// </summary>
        private void ShowMainControllerHeader()
        {
            if (_homeView != null)
            {
                var boardParams = GetBoardParams(S1000DeviceType.MainController);
                _homeView.UpdateCurrentBoard(boardParams);
                _homeView.DeviceId = string.Empty;
            }
        }

        /// <summary>
        /// Many empty events (eventId == 0) can swallow our ideas to update the device list.
        /// Find the last event in device lust that is not empty.
        /// </summary>
        /// <returns>a DeviceNodeEventViewItem that is not empty or the initial value if all events are empty</returns>
        private DeviceNodeEventViewItem GetLastNonEmptyViewEvent()
        {
            // Needs a non-empty list, which LoadNextDeviceNodeEvents checks before calling; the
            // walk stops at index 0 and returns that row even if its EventId is also 0.
            DeviceNodeEventViewItem item = _homeView.DeviceNodeEvents.Last();
            var lastPos = _homeView.DeviceNodeEvents.Count - 1;
            while ((item.EventId == 0) && (lastPos > 0))
            {
                item = _homeView.DeviceNodeEvents.ElementAt(--lastPos);
            }

            return item;
        }

    }
}
