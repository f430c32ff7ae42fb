/*
 * Runs the app's cloud login, site progress polling and firmware update flows end to end. Each
 * test starts from the host that the shared collection fixture returns from Restart. The
 * constructor also starts a CloudServer on a free loopback port and creates a "server" folder
 * under the host root, where FirmwareFile and ReleaseNotes write the files the server returns.
 * Tests seed the server with users, sites, events and firmware before logging in. They then drive
 * views by raising view events and poll with WaitUntil, because the app does this work
 * asynchronously. Dispose shuts the server down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.Services;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Interfaces.Firmware;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.Platform;
using BLEApp.Tests.Common;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Settings;
using Xunit;

namespace BLEApp.Tests.App
{
    // The cloud jobs, each from a fresh start of the app, against the Brirelia cloud / firmware server stand-in
    [Collection(AppCoreCollection.Name)]
    public class CloudTests : IDisposable
    {
        /// <summary>
        /// Events added under this id carry a percentage text, and the home view is expected to
        /// show that number as the site's progress.
        /// </summary>
        private const string ConfigUploadEventId = "3c52223d-27e1-4ac0-82e3-2020a017e71c";

        private readonly PlatformHost _host;
        private readonly CloudServer _server;
        private readonly string _files;

        public CloudTests(AppCoreFixture fixture)
        {
            // Each test takes the host returned by Restart, so it begins from a fresh app start
            // rather than the state left by an earlier test in the collection.
            _host = fixture.Restart();
            // Binding to port 0 lets the operating system pick a free port. The listener is
            // stopped right after reading the port so that CloudServer can bind it.
            var portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
            portFinder.Stop();
            _server = new CloudServer(port);
            // Served files are kept in their own folder under the host root, apart from the
            // "firmware" folder where the app stores its downloads.
            _files = Path.Combine(_host.RootFolder, "server");
            Directory.CreateDirectory(_files);
        }

        public void Dispose()
        {
            // The host belongs to the fixture and is left to it; only the server is owned by this
            // class.
            _server.Dispose();
        }

        /// <summary>
        /// Tests use the first simulated controller of the Bluetooth manager.
        /// </summary>
        private SimulatedS1000Device Controller => _host.BluetoothManager.Controllers[0];

        // A firmware file with the S1000 header of the processor (1 = F4 at 0x240, 2 = H7 at 0x298) and version
        private string FirmwareFile(string name, byte hardware, byte major, byte minor, byte build)
        {
            // Every byte except the header bytes below stays zero. For example, hardware 1 with
            // version 1.3.2 sets offsets 0x240..0x246 to AA 55 01 00 01 03 02.
            var image = new byte[3000];
            // Any hardware value other than 1 gets the 0x298 offset.
            int header = hardware == 1 ? 0x240 : 0x298;
            image[header] = 0xAA; image[header + 1] = 0x55; image[header + 2] = hardware;
            image[header + 4] = major; image[header + 5] = minor; image[header + 6] = build;
            string path = Path.Combine(_files, name);
            File.WriteAllBytes(path, image);
            return path;
        }

        private string ReleaseNotes(string name, string text)
        {
            string path = Path.Combine(_files, name);
            File.WriteAllText(path, text);
            return path;
        }

        private IFirmwareUpdateView OpenFirmwareUpdate()
        {
            // The firmware URL is pointed at the local server before the view opens. The request
            // is raised on the UI thread, and the wait lets it finish so that Find can return the
            // opened view.
            MobileSettings.Instance.FirmwareUrl = _server.Url;
            _host.Application.RunOnUIThread(() => ((Settings)_host.Find<IHomeView>().Settings).RaiseOnCheckFirmwareUpdateRequested());
            _host.WaitForUIThread();
            return _host.Find<IFirmwareUpdateView>();
        }

        [Fact]
        public void BrireliaLoginOpensTheUrlFromProfileSelectionAndConnectsTheSiteFromHome()
        {
            // An anonymous login from profile selection only hands the URL to the system, which
            // records it in OpenedLinks, instead of signing in.
            _host.Raise(_host.Find<IProfileSelectionView>(), "OnBrireliaProfileButtonClicked");
            var anonymous = _host.Find<IBrireliaLoginView>();
            Assert.True(anonymous.AnonymousUsage);
            anonymous.Url = _server.Url;
            _host.Raise(anonymous, "OnLoginRequested");
            Assert.Equal(_server.Url, ((PlatformSystem)_host.Application.System).OpenedLinks.Last());
            _host.Raise(anonymous, "OnBackButtonClicked");

            // The site is linked to the controller's serial number, and its event is dated one
            // minute back with the text "45%".
            _server.AddUser("installer", "secret");
            _server.AddSite(Controller.SubscriptionInfo.SerialNumber, "site-1");
            _server.AddEvent("site-1", ConfigUploadEventId, DateTime.UtcNow.AddMinutes(-1), "45%");
            _host.Login();
            var home = _host.Find<IHomeView>();
            _host.Raise(home, "OnConnectToBrireliaRequested");
            var login = _host.Find<IBrireliaLoginView>();
            Assert.False(login.AnonymousUsage);
            login.Url = _server.Url;
            login.UserName = "installer";
            login.UserPassword = "wrong";
            // Counting the dialogs first means only dialogs shown after this point are checked, so
            // an older logged-out dialog cannot satisfy the wait.
            int dialogs = _host.Dialog.Shown.Count;
            _host.Raise(login, "OnLoginRequested");
            Assert.True(_host.WaitUntil(() => _host.Dialog.Shown.Skip(dialogs).Any(d => d.Message == "YouHaveBeenLoggedOut")));

            login.UserPassword = "secret";
            _host.Raise(login, "OnLoginRequested");
            // The wait also requires home to be on top again, which means the login view closed
            // after the successful login.
            Assert.True(_host.WaitUntil(() => home.BrireliaProgress == 45 && _host.Top == home));
            Assert.Equal(BrireliaSiteStatus.Updating, home.BrireliaDeviceStatus.Status);

            // A newer event reports 80%. Advancing the simulated clock by 5 seconds lets the app
            // poll again, and the last assert checks the exact query the poll sends.
            _server.AddEvent("site-1", ConfigUploadEventId, DateTime.UtcNow, "80%");
            _host.Utils.AdvanceTime(TimeSpan.FromSeconds(5));
            Assert.True(_host.WaitUntil(() => home.BrireliaProgress == 80));
            Assert.Contains("GET /api/sites/site-1/events?count=500", _server.Requests);
        }

        [Fact]
        public void FirmwareUpdateDownloadsTheLatestFirmwareAndInstallsItOnTheController()
        {
            // The server offers two versions, and the test expects 1.3.2, the newer one, to be
            // downloaded and installed.
            _server.AddFirmware("fw-6", "1.3.1", FirmwareFile("fw1.3.1_F4.bin", 1, 1, 3, 1), ReleaseNotes("notes-1.3.1.txt", "Firmware 1.3.1"));
            _server.AddFirmware("fw-7", "1.3.2", FirmwareFile("fw1.3.2_F4.bin", 1, 1, 3, 2), ReleaseNotes("notes-1.3.2.txt", "Firmware 1.3.2"));
            _host.Login();
            var internet = (PlatformInternetChecker)_host.NativeComponents.InetChecker;
            // With internet unreachable, the request is expected to show the permission dialog
            // twice and store no downloads in the settings.
            internet.InternetReachable = false;
            int dialogs = _host.Dialog.Shown.Count;
            var update = OpenFirmwareUpdate();
            _host.Raise(update, "OnDownloadAndInstallRequested");
            Assert.True(_host.WaitUntil(() => _host.Dialog.Shown.Skip(dialogs).Count(d => d.Title == "Dlg_InetPermission") == 2));
            Assert.Null(MobileSettings.Instance.FirmwareUpdates);

            internet.InternetReachable = true;
            _host.Raise(update, "OnDownloadAndInstallRequested");
            // A longer wait limit is given because the whole download-and-install run must end in
            // one UpdateFinished call.
            Assert.True(_host.WaitUntil(() => PlatformView.Of(update).CallsOf("UpdateFinished").Count == 1, 30000));
            Assert.Equal("1.3.2", update.VersionFromWeb);
            Assert.Equal(2, Controller.InstalledFirmware.Build);
            // The downloaded file is kept under the host's "firmware" folder, named with the
            // server entry id appended.
            Assert.True(File.Exists(Path.Combine(_host.RootFolder, "firmware", "fw1.3.2_F4.bin_fw-7")));
            var downloaded = Assert.Single(MobileSettings.Instance.FirmwareUpdates.Values);
            Assert.Equal(("1.3.2", "Firmware 1.3.2"), (downloaded.Version, downloaded.ReleaseNotes));
        }

        [Fact]
        public void ManualFirmwareUpdateListsBuiltInDownloadedAndLocalFilesAndRefusesAnotherCpu()
        {
            string local = FirmwareFile("fw1.4.0_H7.bin", 2, 1, 4, 0);
            // The H7 image is registered in settings as an earlier download with a file URI, and
            // the list reports it as a LocalFile entry.
            MobileSettings.Instance.FirmwareUpdates = new Dictionary<string, Mobile.Common.Model.FirmwareUpdateInfo>
            {
                ["0"] = new Mobile.Common.Model.FirmwareUpdateInfo { Uri = new Uri(local).AbsoluteUri }
            };
            _server.AddFirmware("fw-7", "1.3.2", FirmwareFile("fw1.3.2_F4.bin", 1, 1, 3, 2), ReleaseNotes("notes-1.3.2.txt", "Firmware 1.3.2"));
            _host.Login();
            _host.Raise(OpenFirmwareUpdate(), "OnManualFirmwareUpdateRequested");
            var manual = _host.Find<IManualFirmwareUpdateView>();
            _host.Raise(manual, "OnFirmwareSyncRequested");
            // The list is expected to hold three entries: the built-in resource, the local file
            // and the server download, in that order.
            Assert.True(_host.WaitUntil(() => PlatformView.Of(manual).Get<List<S1000FWUpdateData>>("FirmwareList").Count == 3));
            var list = PlatformView.Of(manual).Get<List<S1000FWUpdateData>>("FirmwareList");
            Assert.Equal(new[] { "firmware_1.2.1.bin", "fw1.4.0_H7.bin", "fw1.3.2_F4.bin" }, list.Select(x => x.BinaryFileName));
            Assert.Equal(new[] { FirmwareUpdateType.Resource, FirmwareUpdateType.LocalFile, FirmwareUpdateType.DownloadedFile }, list.Select(x => x.UpdateType));

            int dialogs = _host.Dialog.Shown.Count;
            // A CPU mismatch dialog is answered with DontAllow, and any other dialog with its
            // positive button.
            _host.Dialog.Answer = d => d.Title == "FirmwareCpuTypeMismatchTitle" ? DialogResult.DontAllow : d.PositiveButton;
            // Index 1 is the H7 image. The controller refuses it as another CPU type, so no
            // firmware gets installed.
            _host.Raise(manual, "OnInstallRequested", 1);
            Assert.True(_host.WaitUntil(() => _host.Dialog.Shown.Skip(dialogs).Any(d => d.Title == "FirmwareCpuTypeMismatchTitle")));
            Assert.Null(Controller.InstalledFirmware);

            // Index 2 is the 1.3.2 download, whose build number 2 then shows as installed.
            _host.Raise(manual, "OnInstallRequested", 2);
            Assert.True(_host.WaitUntil(() => PlatformView.Of(manual).CallsOf("UpdateFinished").Count == 1, 30000));
            Assert.Equal(2, Controller.InstalledFirmware.Build);
        }

        [Fact]
        public void ReleaseNotesShowTheServerAndBuiltInTexts()
        {
            _server.AddFirmware("fw-7", "1.3.2", FirmwareFile("fw1.3.2_F4.bin", 1, 1, 3, 2), ReleaseNotes("notes-1.3.2.txt", "Firmware 1.3.2"));
            _host.Login();
            var update = OpenFirmwareUpdate();
            // The test waits for the version fetched from the server before asking for web release
            // notes.
            Assert.True(_host.WaitUntil(() => update.VersionFromWeb == "1.3.2"));
            _host.Raise(update, "OnWebReleaseNotesRequested");
            Assert.True(_host.WaitUntil(() => _host.Find<IFirmwareReleaseNotesView>()?.Text == "Firmware 1.3.2"));
            _host.Raise(_host.Find<IFirmwareReleaseNotesView>(), "OnBackButtonClicked");

            _host.Raise(update, "OnBuiltInReleaseNotesRequested");
            // Built-in notes come from the app itself and are checked by prefix only.
            Assert.StartsWith("S1000 controller firmware 1.2.11", _host.Find<IFirmwareReleaseNotesView>().Text);
        }
    }
}
