/*
 * Runs end-to-end scenarios against a restarted app host whose Bluetooth manager exposes simulated
 * controllers. Each test drives screens by raising their view events through the host and then
 * polls with WaitUntil until the simulated controller, the session or the view reflects the
 * change. Time-dependent behaviour, such as background timeouts, log streaming and inactivity, is
 * driven by advancing the host's clock instead of waiting. Several tests also read static
 * singletons, such as S1000Controller.Instance, MobileSettings.Instance and DeviceSessionInfo,
 * which the restarted host shares between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Interfaces.Controls;
using BLEApp.CrossPlatform.View.Models.Controls;
using BLEApp.CrossPlatform.Controller;
using BLEApp.CrossPlatform.Controller.Simulation;
using BLEApp.CrossPlatform.View.Interfaces.Firmware;
using BLEApp.Platform;
using BLEApp.Tests.Common;
using LORVEVIK.Embedded.Messaging.S1000;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Helpers;
using Mobile.Common.Model;
using Mobile.Common.Model.Settings;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Environment.Data;
using Mobile.Common.Settings;
using Xunit;

namespace BLEApp.Tests.App
{
    // The device jobs, each from a fresh start of the app, against the simulated S1000 controllers
    [Collection(AppCoreCollection.Name)]
    public class DeviceTests
    {
        private readonly AppCoreFixture _fixture;
        /// <summary>
        /// Not readonly because the last test restarts the fixture mid-test and continues on the
        /// new host.
        /// </summary>
        private PlatformHost _host;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test begins on a freshly restarted
        /// host.
        /// </summary>
        public DeviceTests(AppCoreFixture fixture)
        {
            _fixture = fixture;
            _host = fixture.Restart();
        }

        private class PuttyRun : IPuttyLogRunArgs
        {
            public bool Start { get; set; }
            public int DurationMinutes { get; set; }
        }

        /// <summary>
        /// Always the first simulated controller. Its status arrays are indexed from zero, so a
        /// node with logical id 1 is at index 0.
        /// </summary>
        private SimulatedS1000Device Controller => _host.BluetoothManager.Controllers[0];

        /// <summary>
        /// Waits until home has filled its control lists, then searches the left and right columns
        /// together for the node type and logical id. Clicking that entry's key opens the control
        /// screen, which is returned. First throws if no node matches.
        /// </summary>
        private IDeviceControlView OpenControl(DeviceNodeType type, int logicalId)
        {
            var home = _host.Find<IHomeView>();
            Assert.True(_host.WaitUntil(() => home.DeviceLeftControls != null));
            var control = home.DeviceLeftControls.Concat(home.DeviceRightControls)
                .First(c => c.Value.DeviceNode.Node.NodeType == type && c.Value.DeviceNode.Node.LogicalId == logicalId);
            _host.Raise(home, "OnDeviceControlViewItemClicked", control.Key);
            return _host.Find<IDeviceControlView>();
        }

        /// <summary>
        /// Unlike OpenControl it does not wait, so the home lists must already be filled when it is
        /// called.
        /// </summary>
        private IDeviceControlViewItem HomeControl(DeviceNodeType type, int logicalId)
        {
            var home = _host.Find<IHomeView>();
            return home.DeviceLeftControls.Concat(home.DeviceRightControls)
                .First(c => c.Value.DeviceNode.Node.NodeType == type && c.Value.DeviceNode.Node.LogicalId == logicalId).Value;
        }

        /// <summary>
        /// The host waits for the UI thread after every step, so the background handler runs before
        /// the clock jumps and the foreground handler sees the advanced time.
        /// </summary>
        private void ToBackgroundAndBack(TimeSpan timeInBackground)
        {
            _host.Application.RunOnUIThread(_host.Application.RaiseOnEnteredBackground);
            _host.WaitForUIThread();
            _host.Utils.AdvanceTime(timeInBackground);
            _host.WaitForUIThread();
            _host.Application.RunOnUIThread(_host.Application.RaiseOnEnteredForeground);
            _host.WaitForUIThread();
        }

        [Fact]
        public void DeviceControlSwitchesOutputsInputsAreasAndDoorsOnTheController()
        {
            _host.Login();

            var output = OpenControl(DeviceNodeType.Output, 1);
            _host.Raise(output, "OnOutputControlStateChangeRequested", new OutputControlViewItemParams { Activated = true });
            // Output logical id 1 is OutputStatuses[0]; the input below with id 2 is
            // InputStatuses[1].
            Assert.True(_host.WaitUntil(() => Controller.OutputStatuses[0].Active));
            _host.Raise(output, "OnBackButtonClicked");

            var input = OpenControl(DeviceNodeType.Input, 2);
            _host.Raise(input, "OnInputControlStateChangeRequested", new InputControlViewItemParams { Isolated = true });
            Assert.True(_host.WaitUntil(() => Controller.InputStatuses[1].IsolatedAlarms != InputAlarmType.None));
            _host.Raise(input, "OnBackButtonClicked");

            var area = OpenControl(DeviceNodeType.Area, 1);
            _host.Raise(area, "OnAreaControlStateChangeRequested", new AreaControlViewItemParams { Armed = true });
            // Arming first leaves a pending arm; cancelling clears it and the area must end up
            // disarmed.
            Assert.True(_host.WaitUntil(() => Controller.IsArmPending));
            _host.Raise(area, "OnCancelControlStateChangeRequested");
            Assert.True(_host.WaitUntil(() => !Controller.IsArmPending && Controller.AreaStatuses[0].State == AreaState.Disarmed));
            _host.Raise(area, "OnBackButtonClicked");

            var door = OpenControl(DeviceNodeType.Door, 1);
            _host.Raise(door, "OnDoorControlStateChangeRequested", new DoorControlViewItemParams { Unlocked = true });
            Assert.True(_host.WaitUntil(() => Controller.DoorStatuses[0].DoorUnlocked));
        }

        [Fact]
        public void PanicAlarmActivatesAndDeactivatesTheChosenOutput()
        {
            _host.Login();
            _host.Raise(_host.Find<IHomeView>(), "OnMenuPanicAlarmRequested");
            var panic = _host.Find<IPanicAlarmView>();
            _host.Raise(panic, "OnPanicOutputSelectionChanged", 3);

            _host.Raise(panic, "OnPanicOnButtonClicked");
            // Selecting output 3 is checked at OutputStatuses[2], and the view's PanicIsOn flag
            // must follow the controller.
            Assert.True(_host.WaitUntil(() => Controller.OutputStatuses[2].Active && panic.PanicIsOn));
            _host.Raise(panic, "OnPanicOffButtonClicked");
            Assert.True(_host.WaitUntil(() => !Controller.OutputStatuses[2].Active && !panic.PanicIsOn));
        }

        [Fact]
        public void PuttyLogStreamsFiltersStopsAndMailsTheControllerLines()
        {
            _host.Login();
            _host.Raise(_host.Find<IHomeView>(), "OnPuttyLogsRequested", 3u);
            var log = _host.Find<IPuttyLogsView>();

            _host.Raise(log, "OnRunPutty", new PuttyRun { Start = true, DurationMinutes = 5 });
            // Advancing the clock by one second lets the simulated controller emit the lines that
            // the view must receive.
            _host.Utils.AdvanceTime(TimeSpan.FromSeconds(1));
            Assert.True(_host.WaitUntil(() => PlatformView.Of(log).CallsOf("AddLogEvent").Count >= 2));

            _host.Raise(log, "OnSearch", "signal-strength");
            // The last SetLog call carries the filtered list; every line in it must contain the
            // search text, and it must not be empty.
            var filtered = (System.Collections.Generic.IEnumerable<IPuttyLogViewItem>)PlatformView.Of(log).CallsOf("SetLog").Last().Arguments[0];
            Assert.All(filtered, line => Assert.Contains("signal-strength", line.ToString()));
            Assert.NotEmpty(filtered);

            _host.Raise(log, "OnEmailLog", "installer@example.org");
            // Assert.Single fails if the log was mailed more than once.
            var mail = Assert.Single(((PlatformEMailSender)_host.NativeComponents.EMailSender).SentEMails);
            Assert.Equal("installer@example.org", mail.Target);

            _host.Raise(log, "OnRunPutty", new PuttyRun { Start = false, DurationMinutes = 5 });
            Assert.True(_host.WaitUntil(() => !S1000Controller.Instance.IsPuttyLogOn));

            // A closed log screen gets no more lines once the screen is opened again
            _host.Raise(log, "OnLogsViewBack");
            // Counted before reopening so that the final assert can show the closed screen got no
            // further AddLogEvent calls.
            var linesShown = PlatformView.Of(log).CallsOf("AddLogEvent").Count;
            _host.Raise(_host.Find<IHomeView>(), "OnPuttyLogsRequested", 3u);
            var reopened = _host.Find<IPuttyLogsView>();
            Assert.NotSame(log, reopened);
            _host.Utils.AdvanceTime(TimeSpan.FromSeconds(1));
            Assert.True(_host.WaitUntil(() => PlatformView.Of(reopened).CallsOf("AddLogEvent").Count >= 2));
            Assert.Equal(linesShown, PlatformView.Of(log).CallsOf("AddLogEvent").Count);
        }

        [Fact]
        public async System.Threading.Tasks.Task FirmwareIsSentToTheControllerInChunksUpToCompletion()
        {
            _host.Login();
            var cpuType = S1000Controller.Instance.GetDeviceInfoCPUType();
            var firmware = new FirmwareInfo(FirmwareResourceDataProvider.GetCurrentBinaryName(cpuType), FirmwareResourceDataProvider.GetCurrentBinary(cpuType));
            var progress = new System.Collections.Generic.List<int>();
            // Collects every progress value the controller raises, so the assert below also checks
            // their order and count.
            S1000Controller.Instance.OnFirmwareUpdateProgress += (sender, percent) => progress.Add(percent);

            var result = await S1000Controller.Instance.UpdateFirmware(firmware);

            Assert.Equal(FirmwareDownloadError.NoError, result);
            Assert.Equal(1, Controller.InstalledFirmware.Build);
            // The expected progress reports are exactly these three values, in this order.
            Assert.Equal(new[] { 0, 42, 84 }, progress);
        }

        [Fact]
        public void SystemConfigSavesSiteNameTimeZoneAndLocationToTheController()
        {
            _host.Login();
            // The home view's Settings is cast to the concrete type so that its event can be
            // raised directly on the UI thread.
            _host.Application.RunOnUIThread(() => ((Settings)_host.Find<IHomeView>().Settings).RaiseOnEditSystemConfigurationRequested());
            _host.WaitForUIThread();
            var system = _host.Find<ISystemConfigView>();
            system.SystemConfiguration.SiteName = "Main site";
            _host.Application.RunOnUIThread(() => ((SystemConfiguration)system.SystemConfiguration).RaiseOnSaveSiteNameRequested());
            Assert.True(_host.WaitUntil(() => Controller.Controller.Name == "Main site"));

            _host.Raise(system, "OnEditTimeZoneRequested");
            // The offset chosen in the selection screen must reach the controller unchanged.
            _host.Raise(_host.Find<ITimeZoneSelectionView>(), "OnTimeZoneSelected", new TimeZoneItem("Helsinki", 120));
            Assert.True(_host.WaitUntil(() => Controller.Controller.UtcOffset == 120));

            _host.Raise(_host.Find<ISystemConfigView>(), "OnSetGPSLocationRequested");
            _host.Raise(_host.Find<IGPSLocationView>(), "OnGPSLocationSelected", new GPSLocation(60.17, 24.94));
            // A tolerance is used because the controller holds the coordinates as floats, which
            // cannot equal the double inputs exactly.
            Assert.True(_host.WaitUntil(() => Math.Abs(Controller.Controller.Latitude - 60.17f) < 0.001 && Math.Abs(Controller.Controller.Longitude - 24.94f) < 0.001));
        }

        [Fact]
        public void HomeDashboardShowsBoardsAndEventsSyncsTogglesOutputsAndDisconnects()
        {
            _host.Login();
            var home = _host.Find<IHomeView>();
            _host.Raise(home, "OnEventsFragmentShown");
            // Showing the events tab must load events, and home must also have its nodes before
            // the sync step.
            Assert.True(_host.WaitUntil(() => home.DeviceNodeEvents != null && home.DeviceNodeEvents.Count > 0));
            Assert.True(_host.WaitUntil(() => home.DeviceNodes != null && home.DeviceNodes.Count > 0));

            // Sync fetches what changed on the controller meanwhile
            Controller.Outputs[0].Name = "Bell";
            _host.Raise(home, "OnSyncDataRequested");
            Assert.True(_host.WaitUntil(() => HomeControl(DeviceNodeType.Output, 1).DeviceNode.Node.Name == "Bell"));

            // The output switched on from the dashboard; its event shows live in the events tab
            var shown = _host.Dialog.Shown.Count;
            _host.Raise(home, "OnDeviceNodeUpdated", new DeviceNodeSelection { NodeIndex = HomeControl(DeviceNodeType.Output, 1).DeviceNode.Node.NodeIndex, OutputStatus = OutputNodeStatus.On });
            Assert.True(_host.WaitUntil(() => Controller.OutputStatuses[0].Active));
            // Exactly one new dialog is shown for the switch, and its positive button is Yes.
            Assert.Equal(DialogResult.Yes, _host.Dialog.Shown.Skip(shown).Single().PositiveButton);
            Assert.True(_host.WaitUntil(() => home.DeviceNodeEvents.Any(e => e.NodeType == DeviceNodeType.Output && e.LogicalId == 1)));

            _host.Raise(home, "OnDisconnectRequested");
            // Disconnecting must end the session and return to profile selection, and the
            // controller must report itself disconnected.
            Assert.True(_host.WaitUntil(() => !DeviceSessionInfo.IsDeviceUserLoggedIn && _host.Find<IProfileSelectionView>() != null));
            Assert.Equal(ConnectionState.Disconnected, Controller.ConnectionState);
        }

        [Fact]
        public void HomeRebootsABankAndDisconnectsAfterTheInactivityTimeoutInTheBackground()
        {
            _host.Login();
            var shown = _host.Dialog.Shown.Count;
            _host.Application.RunOnUIThread(() => ((Settings)_host.Find<IHomeView>().Settings).RaiseOnRebootBank2Requested());
            // Rebooting into bank 2 also ends the session, so the test logs in again before the
            // background step.
            Assert.True(_host.WaitUntil(() => Controller.SubscriptionInfo.CurrentBank == 2 && !DeviceSessionInfo.IsDeviceUserLoggedIn));
            Assert.Equal(DialogResult.Reboot, _host.Dialog.Shown[shown].PositiveButton);

            _host.Login();
            // Stays in the background for exactly the configured timeout, which must already be
            // enough to disconnect.
            ToBackgroundAndBack(TimeSpan.FromMinutes(MobileSettings.Instance.InactivityDisconnectTimeout));
            Assert.True(_host.WaitUntil(() => !DeviceSessionInfo.IsDeviceUserLoggedIn && _host.Find<IProfileSelectionView>() != null));
            Assert.Equal(ConnectionState.Disconnected, Controller.ConnectionState);
        }

        [Fact]
        public void ForegroundOrInactivityAsksForThePinAndARefusalResumesTheScreens()
        {
            _host.Login();
            var touchAuth = (PlatformTouchAuthHelper)_host.NativeComponents.TouchAuth;
            var home = _host.Find<IHomeView>();
            var nodes = home.DeviceNodes;
            // Set after login, so the login itself is not asked for the PIN.
            MobileSettings.Instance.PinLock = SettingState.On;

            ToBackgroundAndBack(TimeSpan.FromMinutes(1));
            // With the default auth result the PIN is asked once and home keeps the same node
            // collection.
            Assert.Single(touchAuth.RequestedTitles);
            Assert.Same(nodes, home.DeviceNodes);

            // Refused: ControllerMediator resumes every controller, and home builds its nodes again
            touchAuth.Result = AuthorizedStatus.AuthenticationFailed;
            ToBackgroundAndBack(TimeSpan.FromMinutes(1));
            Assert.Equal(2, touchAuth.RequestedTitles.Count);
            Assert.NotSame(nodes, home.DeviceNodes);

            // An hour without user activity: asked again, and home disconnects the controller
            _host.Application.RunOnUIThread(_host.Application.RaiseOnUserActivityAppeared);
            _host.WaitForUIThread();
            _host.Utils.AdvanceTime(TimeSpan.FromMinutes(60));
            // One hour is advanced after the activity event; both the third PIN request and the
            // logout must follow.
            Assert.True(_host.WaitUntil(() => touchAuth.RequestedTitles.Count >= 3 && !DeviceSessionInfo.IsDeviceUserLoggedIn));
            Assert.Equal(ConnectionState.Disconnected, Controller.ConnectionState);
        }

        [Fact]
        public void SimulatedControllersDoTheirSimulatedWork()
        {
            // Device control: after its pending delay the node switches, the controller's output does not
            _host.Login();
            var siren = HomeControl(DeviceNodeType.Output, 1);
            var control = new SimulateDeviceControlController(siren);
            var controlView = (IDeviceControlView)PlatformView.Create(typeof(IDeviceControlView));
            _host.Application.RunOnUIThread(() => control.OnViewAttached(controlView));
            _host.Raise(controlView, "OnOutputControlStateChangeRequested", new OutputControlViewItemParams { Activated = true });
            Assert.True(_host.WaitUntil(() => siren.DeviceNode.Node.OutputStatus == OutputNodeStatus.On));
            // The simulated controller changes only the node in the app; the real simulated
            // controller's output stays off.
            Assert.False(Controller.OutputStatuses[0].Active);
            _host.Raise(_host.Find<IHomeView>(), "OnDisconnectRequested");
            Assert.True(_host.WaitUntil(() => !DeviceSessionInfo.IsDeviceUserLoggedIn));

            var selection = new SimulateDeviceSelectionController();
            var selectionView = (IDeviceSelectionView)PlatformView.Create(typeof(IDeviceSelectionView));
            _host.Application.RunOnUIThread(() => selection.OnViewAttached(selectionView));
            // The simulated selection screen lists exactly one device.
            Assert.True(_host.WaitUntil(() => selectionView.Devices != null && selectionView.Devices.Count == 1));

            // The simulated login opens a session; with no controller connected home ends it again
            var sessions = new List<string>();
            // Records the device name for each logged-in notification. The handler is removed
            // again below because the event is static and would otherwise outlive this test.
            EventHandler<DeviceSessionState> onSession = (sender, state) => { if (state.IsDeviceLoggedIn) sessions.Add(DeviceSessionInfo.DeviceName); };
            ModelNotifier<DeviceSessionState>.OnUpdated += onSession;
            var login = new SimulateDeviceLoginController(new DeviceConnectionProperties { MacAddress = selectionView.Devices[0].MacAddress, Name = selectionView.Devices[0].Name });
            var loginView = (IDeviceLoginView)PlatformView.Create(typeof(IDeviceLoginView));
            _host.Application.RunOnUIThread(() => login.OnViewAttached(loginView));
            _host.Raise(loginView, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "" });
            // An empty password opens no session.
            Assert.Empty(sessions);
            _host.Raise(loginView, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "1234" });
            Assert.True(_host.WaitUntil(() => sessions.Contains("SIMULATED DEVICE")));
            ModelNotifier<DeviceSessionState>.OnUpdated -= onSession;
            Assert.True(_host.WaitUntil(() => !DeviceSessionInfo.IsDeviceUserLoggedIn && _host.Find<IProfileSelectionView>() != null));

            // Manual firmware update of a file on the phone: progress without sending anything, until cancelled
            var file = Path.Combine(_host.RootFolder, "fw1.2.1_F4.bin");
            File.WriteAllBytes(file, FirmwareResourceDataProvider.GetCurrentBinary(S1000CPUTypeIdentifier.CPU_TYPE_F4));
            // The firmware entry points at the file written just above.
            MobileSettings.Instance.FirmwareUpdates = new Dictionary<string, FirmwareUpdateInfo> { ["0"] = new FirmwareUpdateInfo { Uri = file } };
            var manual = new SimulateManualFirmwareUpdateController();
            var manualView = (IManualFirmwareUpdateView)PlatformView.Create(typeof(IManualFirmwareUpdateView));
            _host.Application.RunOnUIThread(() => manual.OnViewAttached(manualView));
            _host.Raise(manualView, "OnInstallRequested", 1);
            Assert.True(_host.WaitUntil(() => manualView.ProgressVisible && manualView.ProgressPercent >= 1));
            _host.Raise(manualView, "OnInstallCancelRequested", 1);
            Assert.True(_host.WaitUntil(() => !manualView.ProgressVisible && manualView.ProgressPercent == 0));
            // Cancelling must leave nothing installed on the controller.
            Assert.Null(Controller.InstalledFirmware);
        }

        [Fact]
        public void DeviceScanFindsControllersAndLoginFetchesConfigurationStatusAndEvents()
        {
            // The warehouse controller comes in range for the rescan
            var warehouse = _host.BluetoothManager.Controllers[1];
            // Taken out so that the first scan finds one controller, then added back for the
            // refresh to find two.
            _host.BluetoothManager.Controllers.Remove(warehouse);
            _host.Raise(_host.Find<IProfileSelectionView>(), "OnBluetoothProfileButtonClicked");
            var selection = _host.Find<IDeviceSelectionView>();
            Assert.True(_host.WaitUntil(() => selection.Devices.Count == 1));
            _host.BluetoothManager.Controllers.Add(warehouse);
            _host.Raise(selection, "OnDeviceListRefreshRequested");
            Assert.True(_host.WaitUntil(() => selection.Devices.Count == 2));

            // The barcode on the controller gives its MAC address
            _host.Raise(selection, "OnScanBarCodeRequested");
            _host.Raise(selection, "OnJalvemexBarCodeRecognized", "001EC04A1001");
            var login = _host.Find<IDeviceLoginView>();
            _host.Raise(login, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "9999" });
            // A wrong password must show a failure dialog, matched either by its text key or by
            // the controller name, and must leave no session.
            Assert.True(_host.WaitUntil(() => _host.Dialog.Shown.Any(d => d.Message.Contains("LAB_FAILED_TO_LOG_TO_DEVICE") || d.Message.Contains("S1000 Office"))));
            Assert.False(DeviceSessionInfo.IsDeviceUserLoggedIn);
            _host.Raise(login, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "1234" });

            Assert.True(_host.WaitUntil(() => DeviceSessionInfo.IsDeviceUserLoggedIn));
            Assert.Equal("S1000 Office", DeviceSessionInfo.DeviceName);
            // After login the configuration fetched for the office controller holds three outputs.
            Assert.Equal(3, S1000Controller.Instance.GetNodesForDevice(S1000DeviceType.All).Nodes.Count(n => n.NodeType == DeviceNodeType.Output));

            // The app ends after user activity and starts again with its settings within 30 minutes: the controller is
            // selected as soon as it is found and the kept login is filled in
            _host.Application.RunOnUIThread(_host.Application.RaiseOnUserActivityAppeared);
            _host.WaitForUIThread();
            // The settings file is read before Restart and written back afterwards, so the new
            // start sees the old start's settings.
            var settings = File.ReadAllText(Path.Combine(_host.RootFolder, "settings.json"));
            _host = _fixture.Restart();
            File.WriteAllText(Path.Combine(_host.RootFolder, "settings.json"), settings);
            _host.Raise(_host.Find<IProfileSelectionView>(), "OnBluetoothProfileButtonClicked");
            // The masked password in the login screen shows that the kept login was filled in.
            Assert.True(_host.WaitUntil(() => _host.Find<IDeviceLoginView>()?.UserPassword == "********"));
            login = _host.Find<IDeviceLoginView>();
            // Logs in with exactly the values the screen filled in.
            _host.Raise(login, "OnLoginRequested", new DeviceConnectionProperties { UserId = login.UserId, UserPassword = login.UserPassword });
            Assert.True(_host.WaitUntil(() => DeviceSessionInfo.IsDeviceUserLoggedIn));
        }
    }
}
