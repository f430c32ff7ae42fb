/*
 * Contract for the firmware update screen. The view raises parameterless events for the three
 * release notes sources, for download only, for download and install, and for cancelling an
 * install. The code behind it pushes back the device name and id, signal and connection
 * indicators, version strings and progress. ProgressVisible and ProgressPercent describe a running
 * update, and UpdateFinished tells the view that the update has ended.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Firmware
{
    using BLEApp.CrossPlatform.Services;
    using BLEApp.CrossPlatform.View.Models;
    using Mobile.Common.Application.Interfaces;
    using System;

    public interface IFirmwareUpdateView : IView
    {
        string DeviceName { get; set; }
        string DeviceId { get; set; }

        event EventHandler OnManualFirmwareUpdateRequested;
        event EventHandler OnCurrentReleaseNotesRequested;
        event EventHandler OnWebReleaseNotesRequested;
        event EventHandler OnBuiltInReleaseNotesRequested;
        event EventHandler OnDownloadOnlyRequested;
        event EventHandler OnDownloadAndInstallRequested;
        event EventHandler OnInstallCancelRequested;

        bool ProgressVisible { get; set; }
        int ProgressPercent { get; set; }

        // Device signal
        string DeviceSignal { get; set; }
        DeviceSignalLevel SignalLevel { get; set; }

        // BRIRELIA connection
        BrireliaSiteStatus BrireliaStatus { get; set; }
            BrireliaSiteStatusExt BrireliaDeviceStatus { get; set; }

        //Ethernet state
        EthernetPortState EthernetStatus { get; set; }

        //WiFi state
        WifiSignalLevelState WifiStatus { get; set; }

        //Cellular state
        CellularNetworkStatus CellularStatus { get; set; }

        int BrireliaProgress { get; set; }

        /// <summary>
        /// Two version strings, one for the firmware bundled with the app and one for the firmware
        /// offered on the web. They sit alongside the built-in and web release notes events.
        /// </summary>
        string VersionBuiltInApp { get; set; }
        string VersionFromWeb { get; set; }

        void UpdateFinished();
    }
}
