/*
 * Contract for choosing one firmware image from a list and installing it. The release notes,
 * install and cancel events each carry an int, and ConfirmInstallationStarted and UpdateFinished
 * also take an int item argument. OnFirmwareSyncRequested has no payload. The code driving the
 * view refreshes it through UpdateUI, the progress pair and the connection indicators.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Firmware
{
    using BLEApp.CrossPlatform.Model.Device;
    using BLEApp.CrossPlatform.Services;
    using BLEApp.CrossPlatform.View.Models;
    using Mobile.Common.Application.Interfaces;
    using System;
    using System.Collections.Generic;

    public interface IManualFirmwareUpdateView : IView
    {
        string DeviceName { get; set; }
        string DeviceId { get; set; }

        event EventHandler<int> OnReleaseNotesRequested;
        event EventHandler<int> OnInstallRequested;
        event EventHandler<int> OnInstallCancelRequested;

        void ConfirmInstallationStarted(int itemIdx);

        event EventHandler OnFirmwareSyncRequested;

        bool ProgressVisible { get; set; }
        int ProgressPercent { get; set; }

        void UpdateUI();

        void UpdateFinished(int item);


        /// <summary>
        /// Set-only: the view receives the firmware list, but the list cannot be read back through
        /// this interface.
        /// </summary>
        List<S1000FWUpdateData> FirmwareList { set;  }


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
    }
}
