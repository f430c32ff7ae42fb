using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.Platform;
using Xunit;

namespace BLEApp.Tests.App
{
    // Steps a user takes that several jobs begin with
    public static class Steps
    {
        // From profile selection: Bluetooth, the first simulated controller, user 1 with PIN 1234
        public static void Login(this PlatformHost host)
        {
            host.Raise(host.Find<IProfileSelectionView>(), "OnBluetoothProfileButtonClicked");
            // The simulated manager offers two devices, and scanning runs off the UI thread, so
            // the test waits until both are listed.
            Assert.True(host.WaitUntil(() => host.Find<IDeviceSelectionView>().Devices.Count == 2));
            // The device is chosen by the MAC address of the first simulated controller.
            host.Raise(host.Find<IDeviceSelectionView>(), "OnDeviceConnectRequested", new DeviceConnectionProperties { MacAddress = host.BluetoothManager.Controllers[0].Address });
            host.Raise(host.Find<IDeviceLoginView>(), "OnLoginRequested", new DeviceConnectionProperties { UserId = "1", UserPassword = "1234" });
            // Login finishes off the UI thread, so the session flag is polled.
            Assert.True(host.WaitUntil(() => DeviceSessionInfo.IsDeviceUserLoggedIn));
        }
    }
}
