using System;
using System.Linq;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Interfaces.Controls;
using BLEApp.CrossPlatform.View.Models.Controls;
using BLEApp.CrossPlatform.Controller;
using BLEApp.Platform;
using BLEApp.Tests.Common;
using LORVEVIK.Embedded.Messaging.S1000;
using Mobile.Common.Services.Bluetooth;
using Xunit;

namespace BLEApp.Tests.App
{
    // The device jobs, each from a fresh start of the app, against the simulated S1000 controllers
    [Collection(AppCoreCollection.Name)]
    public class DeviceTests
    {
        private readonly PlatformHost _host;

        public DeviceTests(AppCoreFixture fixture)
        {
            _host = fixture.Restart();
        }

        private class PuttyRun : IPuttyLogRunArgs
        {
            public bool Start { get; set; }
            public int DurationMinutes { get; set; }
        }

        private SimulatedS1000Device Controller => _host.BluetoothManager.Controllers[0];

        private void Login()
        {
            _host.Raise(_host.Find<IProfileSelectionView>(), "OnBluetoothProfileButtonClicked");
            Assert.True(_host.WaitUntil(() => _host.Find<IDeviceSelectionView>().Devices.Count == 2));
            _host.Raise(_host.Find<IDeviceSelectionView>(), "OnDeviceConnectRequested", new DeviceConnectionProperties { MacAddress = Controller.Address });
            _host.Raise(_host.Find<IDeviceLoginView>(), "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "1234" });
            Assert.True(_host.WaitUntil(() => DeviceSessionInfo.IsDeviceUserLoggedIn));
        }

        private IDeviceControlView OpenControl(DeviceNodeType type, int logicalId)
        {
            var home = _host.Find<IHomeView>();
            Assert.True(_host.WaitUntil(() => home.DeviceLeftControls != null));
            var control = home.DeviceLeftControls.Concat(home.DeviceRightControls)
                .First(c => c.Value.DeviceNode.Node.NodeType == type && c.Value.DeviceNode.Node.LogicalId == logicalId);
            _host.Raise(home, "OnDeviceControlViewItemClicked", control.Key);
            return _host.Find<IDeviceControlView>();
        }

        [Fact]
        public void DeviceControlSwitchesOutputsInputsAreasAndDoorsOnTheController()
        {
            Login();

            var output = OpenControl(DeviceNodeType.Output, 1);
            _host.Raise(output, "OnOutputControlStateChangeRequested", new OutputControlViewItemParams { Activated = true });
            Assert.True(_host.WaitUntil(() => Controller.OutputStatuses[0].Active));
            _host.Raise(output, "OnBackButtonClicked");

            var input = OpenControl(DeviceNodeType.Input, 2);
            _host.Raise(input, "OnInputControlStateChangeRequested", new InputControlViewItemParams { Isolated = true });
            Assert.True(_host.WaitUntil(() => Controller.InputStatuses[1].IsolatedAlarms != InputAlarmType.None));
            _host.Raise(input, "OnBackButtonClicked");

            var area = OpenControl(DeviceNodeType.Area, 1);
            _host.Raise(area, "OnAreaControlStateChangeRequested", new AreaControlViewItemParams { Armed = true });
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
            Login();
            _host.Raise(_host.Find<IHomeView>(), "OnMenuPanicAlarmRequested");
            var panic = _host.Find<IPanicAlarmView>();
            _host.Raise(panic, "OnPanicOutputSelectionChanged", 3);

            _host.Raise(panic, "OnPanicOnButtonClicked");
            Assert.True(_host.WaitUntil(() => Controller.OutputStatuses[2].Active && panic.PanicIsOn));
            _host.Raise(panic, "OnPanicOffButtonClicked");
            Assert.True(_host.WaitUntil(() => !Controller.OutputStatuses[2].Active && !panic.PanicIsOn));
        }

        [Fact]
        public void PuttyLogStreamsFiltersStopsAndMailsTheControllerLines()
        {
            Login();
            _host.Raise(_host.Find<IHomeView>(), "OnPuttyLogsRequested", 3u);
            var log = _host.Find<IPuttyLogsView>();

            _host.Raise(log, "OnRunPutty", new PuttyRun { Start = true, DurationMinutes = 5 });
            _host.Utils.AdvanceTime(TimeSpan.FromSeconds(1));
            Assert.True(_host.WaitUntil(() => PlatformView.Of(log).CallsOf("AddLogEvent").Count >= 2));

            _host.Raise(log, "OnSearch", "signal-strength");
            var filtered = (System.Collections.Generic.IEnumerable<IPuttyLogViewItem>)PlatformView.Of(log).CallsOf("SetLog").Last().Arguments[0];
            Assert.All(filtered, line => Assert.Contains("signal-strength", line.ToString()));
            Assert.NotEmpty(filtered);

            _host.Raise(log, "OnEmailLog", "installer@example.org");
            var mail = Assert.Single(((PlatformEMailSender)_host.NativeComponents.EMailSender).SentEMails);
            Assert.Equal("installer@example.org", mail.Target);

            _host.Raise(log, "OnRunPutty", new PuttyRun { Start = false, DurationMinutes = 5 });
            Assert.True(_host.WaitUntil(() => !S1000Controller.Instance.IsPuttyLogOn));
        }

        [Fact]
        public async System.Threading.Tasks.Task FirmwareIsSentToTheControllerInChunksUpToCompletion()
        {
            Login();
            var image = new byte[5000];
            new Random(1).NextBytes(image);
            image[0x240] = 0xAA; image[0x241] = 0x55; image[0x242] = 1; image[0x244] = 1; image[0x245] = 2; image[0x246] = 11; image[0x247] = 0;
            var firmware = new FirmwareInfo("fw1.2.11_F4.bin", image);
            var progress = new System.Collections.Generic.List<int>();
            S1000Controller.Instance.OnFirmwareUpdateProgress += (sender, percent) => progress.Add(percent);

            var result = await S1000Controller.Instance.UpdateFirmware(firmware);

            Assert.Equal(FirmwareDownloadError.NoError, result);
            Assert.Equal(11, Controller.InstalledFirmware.Build);
            Assert.Equal(new[] { 0, 20, 40, 61, 81 }, progress);
        }

        [Fact]
        public void SystemConfigSavesSiteNameTimeZoneAndLocationToTheController()
        {
            Login();
            _host.Application.RunOnUIThread(() => ((Settings)_host.Find<IHomeView>().Settings).RaiseOnEditSystemConfigurationRequested());
            _host.WaitForUIThread();
            var system = _host.Find<ISystemConfigView>();
            system.SystemConfiguration.SiteName = "Main site";
            _host.Application.RunOnUIThread(() => ((SystemConfiguration)system.SystemConfiguration).RaiseOnSaveSiteNameRequested());
            Assert.True(_host.WaitUntil(() => Controller.Controller.Name == "Main site"));

            _host.Raise(system, "OnEditTimeZoneRequested");
            _host.Raise(_host.Find<ITimeZoneSelectionView>(), "OnTimeZoneSelected", new TimeZoneItem("Helsinki", 120));
            Assert.True(_host.WaitUntil(() => Controller.Controller.UtcOffset == 120));

            _host.Raise(_host.Find<ISystemConfigView>(), "OnSetGPSLocationRequested");
            _host.Raise(_host.Find<IGPSLocationView>(), "OnGPSLocationSelected", new GPSLocation(60.17, 24.94));
            Assert.True(_host.WaitUntil(() => Math.Abs(Controller.Controller.Latitude - 60.17f) < 0.001 && Math.Abs(Controller.Controller.Longitude - 24.94f) < 0.001));
        }

        [Fact]
        public void HomeDashboardShowsBoardsAndEventsAndDisconnects()
        {
            Login();
            var home = _host.Find<IHomeView>();
            _host.Raise(home, "OnEventsFragmentShown");
            Assert.True(_host.WaitUntil(() => home.DeviceNodeEvents != null && home.DeviceNodeEvents.Count > 0));
            Assert.True(_host.WaitUntil(() => home.DeviceNodes != null && home.DeviceNodes.Count > 0));

            _host.Raise(home, "OnDisconnectRequested");
            Assert.True(_host.WaitUntil(() => !DeviceSessionInfo.IsDeviceUserLoggedIn && _host.Find<IProfileSelectionView>() != null));
            Assert.Equal(ConnectionState.Disconnected, Controller.ConnectionState);
        }

        [Fact]
        public void SimulatedSelectionAndLoginControllersDoTheirSimulatedWork()
        {
            var selection = new SimulateDeviceSelectionController();
            var selectionView = (IDeviceSelectionView)PlatformView.Create(typeof(IDeviceSelectionView));
            _host.Application.RunOnUIThread(() => selection.OnViewAttached(selectionView));
            Assert.True(_host.WaitUntil(() => selectionView.Devices != null && selectionView.Devices.Count == 1));

            var login = new SimulateDeviceLoginController(new DeviceConnectionProperties { MacAddress = selectionView.Devices[0].MacAddress, Name = selectionView.Devices[0].Name });
            var loginView = (IDeviceLoginView)PlatformView.Create(typeof(IDeviceLoginView));
            _host.Application.RunOnUIThread(() => login.OnViewAttached(loginView));
            _host.Raise(loginView, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "" });
            Assert.False(DeviceSessionInfo.IsDeviceUserLoggedIn);
            _host.Raise(loginView, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "1234" });
            Assert.True(_host.WaitUntil(() => DeviceSessionInfo.IsDeviceUserLoggedIn));
        }

        [Fact]
        public void DeviceScanFindsControllersAndLoginFetchesConfigurationStatusAndEvents()
        {
            _host.Raise(_host.Find<IProfileSelectionView>(), "OnBluetoothProfileButtonClicked");
            var selection = _host.Find<IDeviceSelectionView>();
            Assert.True(_host.WaitUntil(() => selection.Devices.Count == 2));

            _host.Raise(selection, "OnDeviceConnectRequested", new DeviceConnectionProperties { MacAddress = "00:1E:C0:4A:10:01", Name = "S1000 Office" });
            var login = _host.Find<IDeviceLoginView>();
            _host.Raise(login, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "9999" });
            Assert.True(_host.WaitUntil(() => _host.Dialog.Shown.Any(d => d.Message.Contains("LAB_FAILED_TO_LOG_TO_DEVICE") || d.Message.Contains("S1000 Office"))));
            Assert.False(DeviceSessionInfo.IsDeviceUserLoggedIn);
            _host.Raise(login, "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "1234" });

            Assert.True(_host.WaitUntil(() => DeviceSessionInfo.IsDeviceUserLoggedIn));
            Assert.Equal("S1000 Office", DeviceSessionInfo.DeviceName);
            Assert.Equal(3, S1000Controller.Instance.GetNodesForDevice(S1000DeviceType.All).Nodes.Count(n => n.NodeType == DeviceNodeType.Output));
        }
    }
}
