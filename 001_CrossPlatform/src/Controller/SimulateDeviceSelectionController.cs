/*
 * Replaces Bluetooth scanning with a simulated result. Starting a scan shows the loading view, and
 * after SimulationConfig.ScanningDelayMs the list holds one fixed device entry, then the loading
 * view is hidden and ScanningNow is cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Simulation;
using BLEApp.CrossPlatform.View.Models;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Sockets;

namespace BLEApp.CrossPlatform.Controller
{
    public class SimulateDeviceSelectionController : DeviceSelectionController
    {
        public SimulateDeviceSelectionController()
        {

        }

        protected override async void OnDeviceFound(IBTDevice device)
        {
            await Task.Delay(SimulationConfig.ScanningDelayMs);

            _view.Devices = new List<BLEApp.CrossPlatform.View.Interfaces.IDeviceViewItem> { new DeviceViewItem(0, "SIMULATED DEVICE", string.Empty, "AA:BB:CC:DD:EE:FF") };

            await HideLoadingView();

            ScanningNow = false;
        }

        /// <summary>
        /// OnDeviceFound is async void and ignores its argument, so this method returns before the
        /// delay ends, with ScanningNow still true.
        /// </summary>
        protected override void StartDeviceScan()
        {
            ScanningNow = true;
            ShowLoadingView(_utils.GetLocalizedString(LocalizedStringKey.Scanning)).Wait();

            OnDeviceFound(null);
        }
    }
}
