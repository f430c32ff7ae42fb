/*
 * Exercises the network settings and network test screens against the first simulated controller.
 * OpenNetworkConfig selects each settings tab in turn and waits until S1000Controller.Instance
 * holds that tab's configuration, then returns the view's combined configurations. Save raises one
 * model's save event on the UI thread and waits for a new dialog whose message is the expected
 * localized key. The settings test edits each part, saves it, and checks the simulator, then
 * reconnects and reads everything back. The network test is run to completion, then restarted and
 * cancelled at once, and then run again.
 */
using System.Linq;
using BLEApp.CrossPlatform.Controller;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.Platform;
using BLEApp.Tests.Common;
using LORVEVIK.Embedded.Messaging.S1000;
using Mobile.Common.Application.Models;
using Mobile.Common.Services.Bluetooth;
using Xunit;

namespace BLEApp.Tests.App
{
    // The network jobs, each from a fresh start of the app, against the simulated S1000 controller
    [Collection(AppCoreCollection.Name)]
    public class NetworkTests
    {
        private readonly PlatformHost _host;

        public NetworkTests(AppCoreFixture fixture)
        {
            // A new instance per test, so each test starts from a restarted host.
            _host = fixture.Restart();
        }

        /// <summary>
        /// Read on each access; the tests check the saved values against this simulator.
        /// </summary>
        private SimulatedS1000Device Controller => _host.BluetoothManager.Controllers[0];

        // Opens the network settings and shows each tab, as the user does; returns what the screen shows once every tab is loaded
        private INetworkConfigurations OpenNetworkConfig()
        {
            // The raise method sits on the concrete Settings model, so it is cast and run on the
            // UI thread as a user action.
            _host.Application.RunOnUIThread(() => ((Settings)_host.Find<IHomeView>().Settings).RaiseOnEditNetworkConfigurationRequested());
            _host.WaitForUIThread();
            var view = _host.Find<INetworkConfigView>();
            var app = S1000Controller.Instance;
            // Each tab is paired with the condition that shows its data has reached the app;
            // Ethernet needs both ports.
            var loaded = new System.Collections.Generic.Dictionary<SettingsTab, System.Func<bool>>
            {
                { SettingsTab.Ethernet, () => app.EthernetPortConfiguration != null && app.EthernetPort2Configuration != null },
                { SettingsTab.Cellular, () => app.GprsPortConfiguration != null },
                { SettingsTab.Wifi, () => app.WiFiPortConfiguration != null },
                { SettingsTab.Brirelia, () => app.GetArcConfiguration(3) != null }
            };
            foreach (var tab in loaded)
            {
                _host.Raise(view, "OnSettingsTabSelected", tab.Key);
                // The stored condition is passed to WaitUntil as it is, so the loop does not move
                // on until that tab has loaded.
                Assert.True(_host.WaitUntil(tab.Value));
            }
            // back on the first tab, the screen shows all that was fetched
            _host.Raise(view, "OnSettingsTabSelected", SettingsTab.Ethernet);
            // The reference is kept and polled, so the check below waits until this object holds
            // the fetched Ethernet address and the primary Brirelia hostname.
            var shown = view.NetworkConfigurations;
            Assert.True(_host.WaitUntil(() => shown.EthernetConfiguration.ControllerIPAddress == app.EthernetPortConfiguration.IPAddress.ToString() &&
                shown.BrireliaConfiguration.PrimaryPath.Hostname == app.GetArcPrimaryConfiguration().Address));
            return shown;
        }

        // The user saves one part; true once the app tells the expected outcome
        private bool Save(System.Action raise, LocalizedStringKey outcome)
        {
            // Dialogs already shown are counted so that an older dialog with the same message
            // cannot satisfy the wait.
            var shown = _host.Dialog.Shown.Count;
            _host.Application.RunOnUIThread(raise);
            // The dialog message is compared with the key's name, so the outcome is identified by
            // key rather than by translated text.
            return _host.WaitUntil(() => _host.Dialog.Shown.Skip(shown).Any(d => d.Message == outcome.ToString()));
        }

        [Fact]
        public void NetworkConfigSavesEthernetCellularWiFiAndBrireliaPathsToTheControllerAndReadsThemBack()
        {
            _host.Login();
            var config = OpenNetworkConfig();
            // These are the values the simulator starts with.
            Assert.Equal("192.168.1.50", config.EthernetConfiguration.ControllerIPAddress);
            Assert.Equal("internet", config.CellularConfiguration.AccessPointName);
            Assert.Equal("Site", config.WiFiConfiguration.SSID);
            Assert.Equal("arc.example.org", config.BrireliaConfiguration.PrimaryPath.Hostname);

            var ethernet = config.EthernetConfiguration;
            ethernet.DHCP = false;
            ethernet.ControllerIPAddress = "10.0.0.20";
            ethernet.ControllerSubnetMask = "255.255.0.0";
            ethernet.ControllerGatewayIPAddress = "10.0.0.1";
            ethernet.DNSServerIPAddress = "10.0.0.2";
            // The second port is changed on the same model; the single Ethernet save below must
            // carry it as well, as the Ethernet2 check later shows.
            var ethernet2 = config.DualEthernetConfiguration;
            ethernet2.DHCP = true;
            ethernet2.ControllerGatewayIPAddress = "10.1.0.1";
            ethernet2.DNSServerIPAddress = "10.1.0.2";
            Assert.True(Save(((EthernetConfiguration)ethernet).RaiseOnSaveNetworkConfiguratonRequested, LocalizedStringKey.SAVE_OK));

            var cellular = config.CellularConfiguration;
            cellular.AccessPointName = "m2m.telenor";
            cellular.Username = "site";
            cellular.AuthType = GprsPdpAuthenticationType.CHAP;
            // Cellular and Wi-Fi report success with their own keys, not SAVE_OK.
            Assert.True(Save(((CellularConfiguration)cellular).RaiseOnSaveNetworkConfiguratonRequested, LocalizedStringKey.CELLULAR_6));

            var wifi = config.WiFiConfiguration;
            wifi.FunctionType = WiFiFunctionType.Client;
            wifi.SSID = "Office";
            wifi.Password = "secret12";
            wifi.Security = WiFiSecurityType.WPAAndWPA2;
            Assert.True(Save(((WiFiConfiguration)wifi).RaiseOnSaveNetworkConfiguratonRequested, LocalizedStringKey.WIFI_6));

            var brirelia = (BrireliaConfiguration)config.BrireliaConfiguration;
            brirelia.PrimaryPath.Hostname = "primary.brirelia.example.org";
            // A port of -1 must be refused with the invalid-port message before 443 is saved.
            brirelia.PrimaryPath.PortNumber = -1;
            Assert.True(Save(() => brirelia.RaiseOnSavePrimaryNetworkConfiguratonRequested(1), LocalizedStringKey.ERROR_INVALID_PORT_NUMBER));
            brirelia.PrimaryPath.PortNumber = 443;
            // The primary save takes an argument (1 here) while the secondary save takes none.
            Assert.True(Save(() => brirelia.RaiseOnSavePrimaryNetworkConfiguratonRequested(1), LocalizedStringKey.SAVE_OK));
            brirelia.SecondaryPath.Hostname = "backup.brirelia.example.org";
            brirelia.SecondaryPath.PortNumber = 8443;
            Assert.True(Save(brirelia.RaiseOnSaveSecondaryNetworkConfiguratonRequested, LocalizedStringKey.SAVE_OK));

            Assert.Equal("10.0.0.2", Controller.Ethernet.DnsServerIPAddress.ToString());
            Assert.Equal("10.1.0.1", Controller.Ethernet2.GatewayIPAddress.ToString());
            Assert.Equal(GprsPdpAuthenticationType.CHAP, Controller.Gprs.PdpAuthentication);
            Assert.True(Controller.Controller.EnableWiFi);
            // Only paths in the first table are checked. Ordering by !IsPrimary puts the primary
            // first, because false sorts before true.
            Assert.Equal(new[] { "primary.brirelia.example.org", "backup.brirelia.example.org" },
                Controller.ArcPaths.Where(a => a.Table == ArcTable.First).OrderBy(a => !a.IsPrimary).Select(a => a.Address));

            // a new session reads the configuration back from the controller
            _host.Raise(_host.Find<INetworkConfigView>(), "OnBackButtonClicked");
            _host.Raise(_host.Find<IHomeView>(), "OnDisconnectRequested");
            Assert.True(_host.WaitUntil(() => !DeviceSessionInfo.IsDeviceUserLoggedIn && _host.Find<IProfileSelectionView>() != null));
            _host.Login();
            var readBack = OpenNetworkConfig();
            Assert.Equal(new[] { "10.0.0.20", "255.255.0.0", "10.0.0.1", "10.0.0.2" }, new[] { readBack.EthernetConfiguration.ControllerIPAddress,
                readBack.EthernetConfiguration.ControllerSubnetMask, readBack.EthernetConfiguration.ControllerGatewayIPAddress, readBack.EthernetConfiguration.DNSServerIPAddress });
            Assert.Equal("m2m.telenor", readBack.CellularConfiguration.AccessPointName);
            Assert.Equal("site", readBack.CellularConfiguration.Username);
            // Saving a client SSID must also leave Wi-Fi enabled.
            Assert.Equal(new object[] { "Office", WiFiSecurityType.WPAAndWPA2, true }, new object[] { readBack.WiFiConfiguration.SSID, readBack.WiFiConfiguration.Security, readBack.WiFiConfiguration.WiFiEnabled });
            Assert.Equal(new object[] { "primary.brirelia.example.org", 443, "backup.brirelia.example.org", 8443 }, new object[] { readBack.BrireliaConfiguration.PrimaryPath.Hostname,
                readBack.BrireliaConfiguration.PrimaryPath.PortNumber, readBack.BrireliaConfiguration.SecondaryPath.Hostname, readBack.BrireliaConfiguration.SecondaryPath.PortNumber });
        }

        // Opens the network test screen, which starts the test; returns the screen once the test has completed
        private INetworkTestView RunNetworkTest()
        {
            // Opening the screen starts the test; no separate start event is raised.
            _host.Application.RunOnUIThread(() => ((Settings)_host.Find<IHomeView>().Settings).RaiseOnTestNetworkConfigurationRequested());
            _host.WaitForUIThread();
            var view = _host.Find<INetworkTestView>();
            // Done only when the status is Completed and the controller's log stream has been
            // turned off again.
            Assert.True(_host.WaitUntil(() => view.Status == NetworkTestController.NetworkTestStatus.Completed && !S1000Controller.Instance.IsPuttyLogOn));
            return view;
        }

        [Fact]
        public void NetworkTestBuildsItsResultsFromTheControllerAnswersAndIsCancelled()
        {
            // the controller's modem has registered on the network with a good signal, but has no data connection yet
            Controller.GprsStatus.NetworkRegistration = GprsNetworkRegistration.Registered;
            Controller.GprsStatus.SignalStrength = GprsNetworkSignalStrength.Good;
            _host.Login();

            var view = RunNetworkTest();
            Assert.All(view.EthernetTests, test => Assert.Equal(TestStatus.Passed, test.Status));
            // Only these two GPRS tests may fail, in this order; every other GPRS test must pass.
            Assert.Equal(new[] { (int)NetworkTestController.TestId.GPRS_S1000IP, (int)NetworkTestController.TestId.GPRS_DataNetworkAvailable },
                view.GprsTests.Where(test => test.Status != TestStatus.Passed).Select(test => test.ID));
            // Passed and failed percentages must add up to the completed 100.
            Assert.Equal(new[] { 92, 8, 100 }, new[] { view.TestPassedPercents, view.TestFailedPercents, view.CompletedPercents });

            // the user runs the test again and cancels it at once: the screen closes and the controller's log is turned off
            _host.Application.RunOnUIThread(() =>
            {
                // Both events are raised in one UI-thread callback, so the cancel arrives before
                // the retest can progress.
                PlatformView.Of(view).Raise("OnRetestRequested");
                PlatformView.Of(view).Raise("OnTestDoneOrCancelled");
            });
            Assert.True(_host.WaitUntil(() => _host.Find<INetworkTestView>() == null && !S1000Controller.Instance.IsPuttyLogOn));
            // The closed view keeps the InProgress status from the retest, which shows the cancel
            // stopped it before completion.
            Assert.Equal(NetworkTestController.NetworkTestStatus.InProgress, view.Status);

            // a test started afterwards runs to its end
            Assert.Equal(92, RunNetworkTest().TestPassedPercents);
        }
    }
}
