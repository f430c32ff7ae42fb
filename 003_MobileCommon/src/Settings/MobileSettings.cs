using System;
using System.Collections.Generic;
using Mobile.Common.Model;
using Mobile.Common.Model.Config.Environment;
using Mobile.Common.Model.Settings;
using Mobile.Common.Utils;
using Newtonsoft.Json;

namespace Mobile.Common.Settings
{
    /// <summary>
    /// A single instance. Every property read loads the settings file and every write saves it,
    /// since nothing is cached here.
    /// </summary>
    public class MobileSettings : IMobileSettings
    {
        private static readonly IMobileSettings _instance = new MobileSettings();

        // Minutes in background before the device is disconnected (the app settings offer 1..100)
        private const int DefaultInactivityDisconnectTimeout = 5;

        #region Keys

        /// <summary>
        /// These strings are the names in the settings file. Changing one orphans the value already
        /// stored under it.
        /// </summary>
        private const string UserNameKey = "user_name";
        private const string PasswordKey = "password";
        private const string PasscodeKey = "passcode";
        private const string DeviceUserIdKey = "device_user_id";
        private const string DevicePasswordKey = "device_password";
        private const string DeviceMacAddressKey = "device_mac_address";
        private const string AvailableEnvironmentsKey = "available_environments";
        private const string EnvironmentKey = "environment";
        private const string EnvironmentInfoKey = "environment_info";
        private const string PinLockKey = "pin_lock";
        private const string TouchIdKey = "touch_id";
        private const string DeviceLastActivityDateTimeKey = "device_last_activity_date_time";
        private const string InactivityDisconnectTimeoutKey = "inactivity_disconnect_timeout";
        private const string PuttyLogsFlagsKey = "putty_logs_flags";
        private const string DevelopmentSettingsIPAddressKey = "development_settings_ip_address";
        private const string DevelopmentSettingsPortKey = "development_settings_port";
        private const string CurrentLanguageKey = "current_language";
        private const string BrireliaUserNameKey = "brirelia_user_name";
        private const string BrireliaPasswordKey = "brirelia_password";
        private const string BrireliaLoggedInKey = "brirelia_logged_in";
        private const string BrireliaUrlKey = "brirelia_url";
        private const string FirmwareUpdatesKey = "firmware_updates";
        private const string FirmwareUrlKey = "firmware_url";
        private const string DevicesKey = "devices";
        private const string PanicAlarmOutIdKey = "panic_alarm_out_id";
        private const string PuttyLogDurationKey = "putty_log_duration";

        #endregion

        /// <summary>
        /// The one store, so every write from this class shares its lock.
        /// </summary>
        private readonly IApplicationSettings _settings = new ApplicationSettings();

        private MobileSettings()
        {
        }

        public static IMobileSettings Instance => _instance;

        #region Device Access settings

        public string UserName
        {
            get { return _settings.GetValue(UserNameKey, string.Empty); }
            set { _settings.AddValue(UserNameKey, value); }
        }

        public string Password
        {
            get { return _settings.GetSecureValue(PasswordKey, string.Empty); }
            set { _settings.AddSecureValue(PasswordKey, value); }
        }

        public string Passcode
        {
            get { return _settings.GetSecureValue(PasscodeKey, string.Empty); }
            set { _settings.AddSecureValue(PasscodeKey, value); }
        }

        public string DeviceUserId
        {
            get { return _settings.GetValue(DeviceUserIdKey, string.Empty); }
            set { _settings.AddValue(DeviceUserIdKey, value); }
        }

        public string DevicePassword
        {
            get { return _settings.GetSecureValue(DevicePasswordKey, string.Empty); }
            set { _settings.AddSecureValue(DevicePasswordKey, value); }
        }

        public string DeviceMacAddress
        {
            get { return _settings.GetValue(DeviceMacAddressKey, string.Empty); }
            set { _settings.AddValue(DeviceMacAddressKey, value); }
        }

        public IDictionary<EnvironmentType, EnvironmentInfo> AvailableEnvironments
        {
            // Kept as a JSON string. When it is missing or unreadable the getter returns null, not
            // an empty dictionary; the same holds for EnvironmentInfo, FirmwareUpdates and
            // Devices.
            get { return DataConvertor.ObjectFromJsonString<Dictionary<EnvironmentType, EnvironmentInfo>>(_settings.GetValue(AvailableEnvironmentsKey, string.Empty)); }
            // A null value is stored as the JSON text null and reads back as null.
            set { _settings.AddValue(AvailableEnvironmentsKey, JsonConvert.SerializeObject(value)); }
        }

        public EnvironmentType Environment
        {
            // Enums are stored as their int value, so renumbering the enum changes what stored
            // values mean. Production is used when nothing is stored.
            get { return (EnvironmentType)_settings.GetValue(EnvironmentKey, (int)EnvironmentType.Production); }
            set { _settings.AddValue(EnvironmentKey, (int)value); }
        }

        public EnvironmentInfo EnvironmentInfo
        {
            get { return DataConvertor.ObjectFromJsonString<EnvironmentInfo>(_settings.GetValue(EnvironmentInfoKey, string.Empty)); }
            set { _settings.AddValue(EnvironmentInfoKey, JsonConvert.SerializeObject(value)); }
        }

        public SettingState PinLock
        {
            get { return (SettingState)_settings.GetValue(PinLockKey, (int)SettingState.None); }
            set { _settings.AddValue(PinLockKey, (int)value); }
        }

        public SettingState TouchId
        {
            get { return (SettingState)_settings.GetValue(TouchIdKey, (int)SettingState.None); }
            set { _settings.AddValue(TouchIdKey, (int)value); }
        }

        // A device login (address, user and password) is kept from the last session
        public bool IsDeviceAutoLoginEnabled
        {
            get
            {
                return !string.IsNullOrEmpty(DeviceMacAddress) &&
                       !string.IsNullOrEmpty(DeviceUserId) &&
                       !string.IsNullOrEmpty(DevicePassword);
            }
        }

        // Forgets the device password and the last activity time, and the user id when asked; the device address stays
        public void ResetDeviceLoginSettings(bool clearUserID = false)
        {
            // Removing the password alone is enough to make IsDeviceAutoLoginEnabled false.
            _settings.RemoveSecure(DevicePasswordKey);
            _settings.Remove(DeviceLastActivityDateTimeKey);

            if (clearUserID)
            {
                _settings.Remove(DeviceUserIdKey);
            }
        }

        // Forgets the Brirelia password and login; user name and URL stay for the next login
        public void ResetBrireliaLoginSettings()
        {
            _settings.RemoveSecure(BrireliaPasswordKey);
            _settings.Remove(BrireliaLoggedInKey);
        }

        public string DeviceLastActivityDateTime
        {
            // Kept as plain text, not through the DateTime overloads.
            get { return _settings.GetValue(DeviceLastActivityDateTimeKey, string.Empty); }
            set { _settings.AddValue(DeviceLastActivityDateTimeKey, value); }
        }

        public int InactivityDisconnectTimeout
        {
            get { return _settings.GetValue(InactivityDisconnectTimeoutKey, DefaultInactivityDisconnectTimeout); }
            // Stored as given; no range check is made here.
            set { _settings.AddValue(InactivityDisconnectTimeoutKey, value); }
        }

        // All log categories, as IBTDevice.TurnPuttyLog logs by default
        public uint PuttyLogsFlags
        {
            // uint has no overload of its own, so it goes through the long one and is cast back.
            // The default of all bits set is stored as 4294967295.
            get { return (uint)_settings.GetValue(PuttyLogsFlagsKey, uint.MaxValue); }
            set { _settings.AddValue(PuttyLogsFlagsKey, value); }
        }

        public String DevelopmentSettingsIPAddress
        {
            get { return _settings.GetValue(DevelopmentSettingsIPAddressKey, string.Empty); }
            set { _settings.AddValue(DevelopmentSettingsIPAddressKey, value); }
        }

        public int DevelopmentSettingsPort
        {
            // 0 when no port was set.
            get { return _settings.GetValue(DevelopmentSettingsPortKey, 0); }
            set { _settings.AddValue(DevelopmentSettingsPortKey, value); }
        }

        public int CurrentLanguage
        {
            get { return _settings.GetValue(CurrentLanguageKey, 0); }
            set { _settings.AddValue(CurrentLanguageKey, value); }
        }

        #endregion

        #region Brirelia Data

        public String BrireliaUserName
        {
            get { return _settings.GetValue(BrireliaUserNameKey, string.Empty); }
            set { _settings.AddValue(BrireliaUserNameKey, value); }
        }

        public String BrireliaPassword
        {
            get { return _settings.GetSecureValue(BrireliaPasswordKey, string.Empty); }
            set { _settings.AddSecureValue(BrireliaPasswordKey, value); }
        }

        public Boolean BrireliaLoggedIn
        {
            get { return _settings.GetValue(BrireliaLoggedInKey, false); }
            // Stored as "True" or "False" and read back with bool.Parse.
            set { _settings.AddValue(BrireliaLoggedInKey, value); }
        }

        public String BrireliaUrl
        {
            get { return _settings.GetValue(BrireliaUrlKey, string.Empty); }
            set { _settings.AddValue(BrireliaUrlKey, value); }
        }

        #endregion

        public IDictionary<String, FirmwareUpdateInfo> FirmwareUpdates
        {
            get { return DataConvertor.ObjectFromJsonString<Dictionary<String, FirmwareUpdateInfo>>(_settings.GetValue(FirmwareUpdatesKey, string.Empty)); }
            set { _settings.AddValue(FirmwareUpdatesKey, JsonConvert.SerializeObject(value)); }
        }

        public String FirmwareUrl
        {
            get { return _settings.GetValue(FirmwareUrlKey, string.Empty); }
            set { _settings.AddValue(FirmwareUrlKey, value); }
        }

        public IDictionary<String, DeviceInfo> Devices
        {
            get { return DataConvertor.ObjectFromJsonString<Dictionary<String, DeviceInfo>>(_settings.GetValue(DevicesKey, string.Empty)); }
            set { _settings.AddValue(DevicesKey, JsonConvert.SerializeObject(value)); }
        }

        public String PanicAlarmOutId
        {
            get { return _settings.GetValue(PanicAlarmOutIdKey, string.Empty); }
            set { _settings.AddValue(PanicAlarmOutIdKey, value); }
        }

        public uint PuttyLogDuration
        {
            // 0L picks the long overload to match how the setter stores a uint.
            get { return (uint)_settings.GetValue(PuttyLogDurationKey, 0L); }
            set { _settings.AddValue(PuttyLogDurationKey, value); }
        }
    }
}
