// Stands in for the Android Bluetooth LE manager (IBTManager of 005_TerminalIOAndroid, the TIO SDK): it scans for the
// simulated S1000 controllers in range (SimulatedS1000Device), connects to one and logs in with a user id and PIN.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mobile.Common.Services.Bluetooth;

namespace BLEApp.Platform
{
    public class SimulatedBTManager : IBTManager
    {
        private bool _traceEnabled;
        private bool _scanning;
        private bool _cancel;

        public event EventHandler<IBTDevice> OnDeviceFound;
        public event EventHandler<IBTDevice> OnDeviceUpdate;

        // The phone's Bluetooth is on unless a caller turns it off
        public bool BluetoothEnabled { get; set; } = true;

        public bool IsBluetoothEnabled()
        {
            return BluetoothEnabled;
        }

        public void EnableDebugTrace(bool bEnable)
        {
            _traceEnabled = bEnable;
        }

        public bool IsTraceEnabled()
        {
            return _traceEnabled;
        }

        // The controllers in range of the phone
        public List<SimulatedS1000Device> Controllers { get; } = new List<SimulatedS1000Device>
        {
            new SimulatedS1000Device("S1000 Office", "00:1E:C0:4A:10:01", "S1000-0001"),
            new SimulatedS1000Device("S1000 Warehouse", "00:1E:C0:4A:10:02", "S1000-0002")
        };

        public List<IBTDevice> DevicesList { get; } = new List<IBTDevice>();

        public IBTDevice ConnectedDevice { get; private set; }

        public void ReInitialize()
        {
            StopScan();
            ClearDeviceList();
        }

        /// <summary>
        /// One pass over Controllers finds one every 20 ms, and after that scanning finds nothing
        /// new. A controller already listed is not reported again, and OnDeviceUpdate is never
        /// raised here.
        /// </summary>
        public void StartScan()
        {
            _scanning = true;
            Task.Run(async () =>
            {
                foreach (var controller in Controllers.ToArray())
                {
                    await Task.Delay(20);
                    lock (DevicesList)
                    {
                        if (!_scanning || DevicesList.Contains(controller))
                        {
                            continue;
                        }
                        DevicesList.Add(controller);
                    }
                    Mobile.Common.Core.AppCore.Instance.Application.RunOnUIThread(() => OnDeviceFound?.Invoke(this, controller));
                }
            });
        }

        public void StopScan()
        {
            _scanning = false;
        }

        public void ClearDeviceList()
        {
            lock (DevicesList)
            {
                DevicesList.Clear();
            }
        }

        /// <summary>
        /// Only a listed controller with this address connects. A cancel that comes before the
        /// login ends in a disconnect and null.
        /// </summary>
        public async Task<IBTDevice> Connect(String macAddr, string pin, string pwd)
        {
            _cancel = false;
            var device = Controllers.FirstOrDefault(c => c.Address == macAddr);
            if (device == null || !await device.Connect())
            {
                return null;
            }
            if (_cancel || !await device.Login(pin, pwd))
            {
                await device.Disconnect();
                return null;
            }
            ConnectedDevice = device;
            device.OnDeviceDisconnected += OnConnectedDeviceDisconnected;
            return device;
        }

        public void CancelCurrentOperation()
        {
            _cancel = true;
        }

        public async Task DiconnectConnectedDevice()
        {
            if (ConnectedDevice != null)
            {
                await ConnectedDevice.Disconnect();
            }
        }

        private void OnConnectedDeviceDisconnected(object sender, string reason)
        {
            ((IBTDevice)sender).OnDeviceDisconnected -= OnConnectedDeviceDisconnected;
            ConnectedDevice = null;
        }
    }
}
