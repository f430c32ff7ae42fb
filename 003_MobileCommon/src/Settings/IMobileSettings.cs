/*
 * Application-wide settings contract grouping device login credentials, environment choice, lock
 * options, inactivity and logging values, a development endpoint, language, Brirelia account data,
 * firmware update records and known devices. Most members are read-write properties;
 * IsDeviceAutoLoginEnabled is read-only, and two methods reset groups of login values.
 */
using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Messaging.S1000;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Helpers;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Model.Config.Environment;

namespace Mobile.Common.Settings
{
    public interface IMobileSettings
    {
        #region Device Access settings
        
        string UserName { get; set; }
        string Password { get; set; }
        string Passcode { get; set; }

        string DeviceUserId { get; set; }
        string DevicePassword { get; set; }

        string DeviceMacAddress { get; set; }

        /// <summary>
        /// Maps each EnvironmentType to an EnvironmentInfo, while Environment and EnvironmentInfo
        /// below hold a single type and a single info as independent properties.
        /// </summary>
        IDictionary<EnvironmentType, Model.Config.Environment.EnvironmentInfo> AvailableEnvironments { get; set; }

        EnvironmentType Environment { get; set; }
        EnvironmentInfo EnvironmentInfo { get; set; }
        /// <summary>
        /// SettingState includes None besides On and Off, so both of these settings have three
        /// states.
        /// </summary>
        Model.Settings.SettingState PinLock { get; set; }
        Model.Settings.SettingState TouchId { get; set; }
        bool IsDeviceAutoLoginEnabled { get; }

        /// <summary>
        /// clearUserID is optional and is false unless a caller passes it.
        /// </summary>
        void ResetDeviceLoginSettings(bool clearUserID = false);
        void ResetBrireliaLoginSettings();

        /// <summary>
        /// Typed as a string rather than a DateTime.
        /// </summary>
        string DeviceLastActivityDateTime { get; set; }
        int InactivityDisconnectTimeout { get; set; }
        uint PuttyLogsFlags { get; set; }

        String DevelopmentSettingsIPAddress { get; set; }
        int DevelopmentSettingsPort { get; set; }

        int CurrentLanguage { get; set; }

        #endregion

        #region Brirelia Data

        String BrireliaUserName { get; set; }
        String BrireliaPassword { get; set; }
        Boolean BrireliaLoggedIn { get; set; }
        String BrireliaUrl { get; set; }

        #endregion

        /// <summary>
        /// FirmwareUpdates and Devices are both dictionaries keyed by string.
        /// </summary>
        IDictionary<String, Model.FirmwareUpdateInfo> FirmwareUpdates { get; set; }
        String FirmwareUrl { get; set; }

        IDictionary<String, Model.DeviceInfo> Devices { get; set; }

        String PanicAlarmOutId { get; set; }
        uint PuttyLogDuration { get; set; }
    }

}
