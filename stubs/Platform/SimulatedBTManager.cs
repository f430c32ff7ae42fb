// Stands in for the Android Bluetooth LE manager (IBTManager of 005_TerminalIOAndroid): the manager of the simulated
// S1000 controller. So far only what AppCore.Create and profile selection call; the rest comes with the controller.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Common.Services.Bluetooth;

namespace BLEApp.Platform
{
    public class SimulatedBTManager : IBTManager
    {
        private bool _traceEnabled;

        public event EventHandler<IBTDevice> OnDeviceFound;
        public event EventHandler<IBTDevice> OnDeviceUpdate;

        public bool IsBluetoothEnabled()
        {
            return true;
        }

        public void EnableDebugTrace(bool bEnable)
        {
            _traceEnabled = bEnable;
        }

        public bool IsTraceEnabled()
        {
            return _traceEnabled;
        }

        public List<IBTDevice> DevicesList => throw new NotImplementedException();

        public IBTDevice ConnectedDevice => throw new NotImplementedException();

        public void ReInitialize() => throw new NotImplementedException();

        public void StartScan() => throw new NotImplementedException();

        public void StopScan() => throw new NotImplementedException();

        public void ClearDeviceList() => throw new NotImplementedException();

        public Task<IBTDevice> Connect(String macAddr, string pin, string pwd) => throw new NotImplementedException();

        public void CancelCurrentOperation() => throw new NotImplementedException();

        public Task DiconnectConnectedDevice() => throw new NotImplementedException();
    }
}
