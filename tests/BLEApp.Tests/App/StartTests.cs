/*
 * Each test restarts the app through the shared fixture, which gives a new root folder with no
 * settings, then raises view events as a user's presses would. It checks which view ends on top,
 * which dialogs were shown and that the application recorded no errors. Restart returns a new
 * host, so each test must use the host it gets back and not an earlier one.
 */
using System.IO;
using System.Linq;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.Platform;
using BLEApp.Tests.Common;
using Mobile.Common.Application.Models;
using Mobile.Common.Settings;
using Xunit;

namespace BLEApp.Tests.App
{
    // The app started as Program starts it (PlatformHost), driven through its views as a user would
    [Collection(AppCoreCollection.Name)]
    public class StartTests
    {
        private readonly AppCoreFixture _fixture;

        public StartTests(AppCoreFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void LaunchShowsTheSplashThenHomeWithProfileSelectionOnTop()
        {
            var log = new StringWriter();
            // The writer passed to Restart gets one line per view pushed or popped, so this
            // launch's log holds only the start-up sequence.
            var host = _fixture.Restart(log);

            // Lines are split on '\n' and stripped of a trailing '\r', so the comparison holds for
            // either line ending. The two spaces in "pop  " must match the log exactly.
            Assert.Equal(new[] { "push ISplashView", "pop  ISplashView", "push IHomeView", "push IProfileSelectionView" },
                         log.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(line => line.TrimEnd('\r')));
            // The splash was popped, so only the two views pushed after it remain, in the order
            // they were pushed.
            Assert.Equal(new[] { typeof(IHomeView), typeof(IProfileSelectionView) }, host.Scene.Views.Select(view => PlatformView.Of(view).Interface));
            Assert.Empty(host.Scene.ShownViews);
            Assert.Empty(host.Application.Errors);
        }

        [Fact]
        public void ChoosingBluetoothOpensDeviceSelectionUnlessBluetoothIsOff()
        {
            var host = _fixture.Restart();
            // With Bluetooth off, the first press must leave profile selection on top and show one
            // dialog whose message is the key's name. Single fails on zero dialogs and on more
            // than one.
            host.BluetoothManager.BluetoothEnabled = false;

            host.Raise(host.Top, nameof(IProfileSelectionView.OnBluetoothProfileButtonClicked));

            Assert.IsAssignableFrom<IProfileSelectionView>(host.Top);
            Assert.Equal(nameof(LocalizedStringKey.BluetoothIsNotEnabled), host.Dialog.Shown.Single().Message);

            host.BluetoothManager.BluetoothEnabled = true;
            host.Raise(host.Top, nameof(IProfileSelectionView.OnBluetoothProfileButtonClicked));

            Assert.IsAssignableFrom<IDeviceSelectionView>(host.Top);
            // Still one dialog: pressing again with Bluetooth on opens device selection and shows
            // no second dialog.
            Assert.Single(host.Dialog.Shown);
        }

        [Fact]
        public void ChoosingBrireliaOpensTheAnonymousBrireliaLogin()
        {
            var host = _fixture.Restart();

            host.Raise(host.Top, nameof(IProfileSelectionView.OnBrireliaProfileButtonClicked));

            var login = Assert.IsAssignableFrom<IBrireliaLoginView>(host.Top);
            Assert.True(login.AnonymousUsage);
            Assert.Empty(host.Application.Errors);
        }

        [Fact]
        public void AppSettingsAreSavedToMobileSettings()
        {
            var host = _fixture.Restart();

            host.Raise(host.Find<IHomeView>(), nameof(IHomeView.OnAppSettingsRequested));
            var settings = Assert.IsAssignableFrom<IAppSettingsView>(host.Top);
            // A fresh root folder has no settings file, so the view starts from the defaults: a
            // timeout of 5 and no language.
            Assert.Equal(5, settings.InactivityDisconnectTimeout);
            Assert.Equal(Language.None, settings.CurrentLanguage);

            settings.InactivityDisconnectTimeout = 30;
            settings.CurrentLanguage = Language.French;
            // The values set on the view are checked in MobileSettings only after this event is
            // raised. CurrentLanguage is stored as an int, hence the cast below.
            host.Raise(settings, nameof(IAppSettingsView.OnAppSettingsUpdated));

            Assert.Equal(30, MobileSettings.Instance.InactivityDisconnectTimeout);
            Assert.Equal((int)Language.French, MobileSettings.Instance.CurrentLanguage);
        }

        [Fact]
        public void QRGOpensFromHomeAndClosesOnBack()
        {
            var host = _fixture.Restart();

            host.Raise(host.Find<IHomeView>(), nameof(IHomeView.OnQRGRequested));
            Assert.IsAssignableFrom<IQRGView>(host.Top);

            // Back closes the QRG view, so profile selection comes back on top and Find returns
            // null for the closed view.
            host.Raise(host.Top, nameof(IQRGView.OnBackButtonClicked));

            Assert.IsAssignableFrom<IProfileSelectionView>(host.Top);
            Assert.Null(host.Find<IQRGView>());
            Assert.Empty(host.Application.Errors);
        }
    }
}
