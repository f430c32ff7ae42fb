/*
 * Checks that MobileSettings reads its values from the settings file on every access and that the
 * device-login reset clears only what it should. MobileSettings.Instance is a shared singleton, so
 * the file on disk is the state under test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mobile.Common.Model;
using Mobile.Common.Model.Settings;
using Mobile.Common.Settings;
using Xunit;

namespace BLEApp.Tests.Common
{
    [Collection(AppCoreCollection.Name)]
    public class MobileSettingsTests
    {
        private const string MacAddress = "AA:BB:CC:DD:EE:FF";

        private readonly AppCoreFixture _fixture;

        public MobileSettingsTests(AppCoreFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ValuesAreReadBackFromTheSettingsFile()
        {
            var settings = MobileSettings.Instance;
            settings.DeviceMacAddress = MacAddress;
            settings.InactivityDisconnectTimeout = 42;
            settings.PinLock = SettingState.On;
            settings.BrireliaPassword = "secret";
            settings.Devices = new Dictionary<string, DeviceInfo> { [MacAddress] = new DeviceInfo { Name = "Hall" } };

            string file = Path.Combine(_fixture.RootFolder, "settings.json");
            string saved = File.ReadAllText(file);
            // The password must not appear in clear text in the file.
            Assert.DoesNotContain("secret", saved);
            File.Delete(file);

            // With the file deleted, reads fall back to their defaults: an empty string for the
            // MAC address and null for Devices.
            Assert.Equal(string.Empty, settings.DeviceMacAddress);
            Assert.Null(settings.Devices);

            File.WriteAllText(file, saved);

            // Writing the saved text back restores every value, including the encrypted password.
            Assert.Equal(MacAddress, settings.DeviceMacAddress);
            Assert.Equal(42, settings.InactivityDisconnectTimeout);
            Assert.Equal(SettingState.On, settings.PinLock);
            Assert.Equal("secret", settings.BrireliaPassword);
            Assert.Equal("Hall", settings.Devices[MacAddress].Name);
        }

        [Fact]
        public void AutoLoginNeedsAKeptDeviceLoginThatResetForgets()
        {
            var settings = MobileSettings.Instance;
            settings.DeviceMacAddress = MacAddress;
            settings.DeviceUserId = "7";
            settings.DevicePassword = "1234";
            // A recent activity time, together with the MAC address, user id and password, enables
            // auto-login.
            settings.DeviceLastActivityDateTime = DateTime.Now.ToString();
            Assert.True(settings.IsDeviceAutoLoginEnabled);

            // Without the flag, the reset clears the password and activity time but keeps the user
            // id and MAC address.
            settings.ResetDeviceLoginSettings();

            Assert.False(settings.IsDeviceAutoLoginEnabled);
            Assert.Equal(string.Empty, settings.DevicePassword);
            Assert.Equal(string.Empty, settings.DeviceLastActivityDateTime);
            Assert.Equal("7", settings.DeviceUserId);
            Assert.Equal(MacAddress, settings.DeviceMacAddress);

            settings.DevicePassword = "1234";
            // With clearUserID the user id is cleared as well.
            settings.ResetDeviceLoginSettings(clearUserID: true);

            Assert.Equal(string.Empty, settings.DeviceUserId);
            Assert.False(settings.IsDeviceAutoLoginEnabled);
        }
    }
}
