/*
 * Bluetooth manager contract: scanning raises found and update events with devices, and
 * DevicesList holds the known devices. Connect takes an address, PIN and password and returns the
 * connected IBTDevice, which ConnectedDevice then exposes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Mobile.Common.Services.Bluetooth
{
    public interface IBTManager
    {
        bool IsBluetoothEnabled();

        event EventHandler<IBTDevice> OnDeviceFound;
		event EventHandler<IBTDevice> OnDeviceUpdate;

        void ReInitialize();
        void StartScan();
        void StopScan();
        void ClearDeviceList();

        List<IBTDevice> DevicesList { get; }

        Task<IBTDevice> Connect(String macAddr, string pin, string pwd);

        void CancelCurrentOperation();

        IBTDevice ConnectedDevice { get; }
        Task DiconnectConnectedDevice();

        void EnableDebugTrace(bool bEnable);
        bool IsTraceEnabled();
    }
}
