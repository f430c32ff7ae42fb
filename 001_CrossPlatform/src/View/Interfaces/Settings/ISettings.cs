/*
 * Settings tab data: site name, serial number, both firmware bank versions and the active bank
 * number, build and BLE module versions, inactivity timeout, log category flags and language. Its
 * events request a reboot into either bank, a firmware update check, and network editing, network
 * testing or system configuration.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    using BLEApp.CrossPlatform.View.Models;
    using System;
    public interface ISettings
    {
        string SiteName { get; set; }
        string SerialNumber { get; set; }
        string FirmwareBank1Version { get; set; }
        string FirmwareBank2Version { get; set; }
        int CurrentBankNumber { get; set; }
        string BuildVersion { get; set; }
        string BLEModuleVersion { get; set; }
        int InactivityDisconnectTimeout { get; set;}
            uint LogCategoriesFlags { get; set; }
        Language CurrentLanguage { get; set; }

        /****
        * Events
        ****/
        event EventHandler OnRebootBank1Requested;
        event EventHandler OnRebootBank2Requested;
        event EventHandler OnCheckFirmwareUpdateRequested;
        event EventHandler OnEditNetworkConfigurationRequested;
        event EventHandler OnTestNetworkConfigurationRequested;
        event EventHandler OnEditSystemConfigurationRequested;
    }
}
