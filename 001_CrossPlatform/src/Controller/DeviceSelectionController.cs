/*
 * Runs timed Bluetooth scans and turns a chosen device into an OnDeviceSelected event carrying its
 * MAC and name. A scan starts when the view attaches: it clears the view list and the manager's
 * list, starts the scan timer and shows a loading view. When the timer fires, the scan stops, and
 * it starts again if no device was found. Each found device rebuilds the view list, and a device
 * that matches the saved auto-login MAC or a scanned barcode ends the scan and is selected at
 * once. A barcode that matches no listed device is remembered while scanning and reported when the
 * timer fires.
 */
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Application.Models;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils = Mobile.Common.Core.AppCore;

namespace BLEApp.CrossPlatform.Controller
{
    public class DeviceSelectionController : ViewController
    {
        /// <summary>
        /// Length of one scan round as passed to CreateTimer.
        /// </summary>
        private readonly double _scanInterval = 5000.0;
        protected IDeviceSelectionView _view;
        private IBTManager _btManager;
        private List<IDeviceViewItem> _listDevView;
        private readonly ITimer _scanTimer;
        /// <summary>
        /// True while a barcode MAC is waiting to be found by the running scan; cleared when the
        /// scan stops or the timer fires.
        /// </summary>
        private bool _selectDeviceByBarcodeEnabled;
        private string _barcodeMACAddress;

        /// <summary>
        /// Raised both for a device the user picks in the view and for one chosen automatically
        /// through auto-login or a barcode.
        /// </summary>
        public event EventHandler<DeviceConnectionProperties> OnDeviceSelected;

        public DeviceSelectionController()
        {
            _btManager = Core.NativeComponents.BluetoothManager;
            _scanTimer = Utils.Instance.Application.Utils.CreateTimer(_scanInterval);

            // The timer handler is registered in the constructor, before any view is attached, and
            // Resubscribe reattaches it together with the view handlers.
            AddHandler(new CoreEventHandler<DateTime>(
               (handler) => { _scanTimer.OnTimerElapsed += handler; },
               OnScanTimerElapsed));
        }

        public override void OnViewAttached(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewAttached(view);
            _view = view as IDeviceSelectionView;

            AddHandler(new CoreEventHandler<DeviceConnectionProperties>(
               (handler) => { _view.OnDeviceConnectRequested += handler; },
               OnDeviceConnectRequested));

            AddHandler(new CoreEventHandler<IBTDevice>(
               (handler) => { _btManager.OnDeviceFound += handler; },
               OnDeviceFound));

            AddHandler(new CoreEventHandler<IBTDevice>(
               (handler) => { _btManager.OnDeviceUpdate += handler; },
               OnDeviceUpdate));

            AddHandler(new CoreEventHandler(
               (handler) => { _view.OnDeviceListRefreshRequested += handler; },
               OnDeviceListRefreshRequested));

            AddHandler(new CoreEventHandler(
               (handler) => { _view.OnBackButtonClicked += handler; },
               () => { if (!ScanningNow) { PushOnCloseButtonPressed(); } }));

            AddHandler(new CoreEventHandler<string>(
               (handler) => { _view.OnJalvemexBarCodeRecognized += handler; },
               OnJalvemexBarcodeRecognized));

            AddHandler(new CoreEventHandler(
               (handler) => { _view.OnScanBarCodeRequested += handler; },
               OnScanBarCodeRequested));

            LoadDevices();
            StartDeviceScan();
        }

        public override void OnResume()
        {

        }

        private void OnDeviceConnectRequested(DeviceConnectionProperties properties)
        {
            OnDeviceSelected?.Invoke(this, properties);
        }
        protected bool ScanningNow { get; set; }

        protected virtual async void OnDeviceFound(IBTDevice device)
        {                        
            LoadDevices();

            // The saved MAC counts only while auto-login is enabled, and the barcode MAC only
            // while _selectDeviceByBarcodeEnabled is set.
            if ((MobileSettings.Instance.IsDeviceAutoLoginEnabled && device.Address == MobileSettings.Instance.DeviceMacAddress) || (_selectDeviceByBarcodeEnabled && device.Address == _barcodeMACAddress))
            {
                await StopScanning();
                SelectDevice(device.Address, device.Name);       
            }
        }

        private void OnDeviceUpdate(IBTDevice device)
        {
        }

        protected virtual async void StartDeviceScan()
        {
            // Resets both the view and the manager so that the new round lists only devices found
            // in it.
            _view.Devices = new List<IDeviceViewItem>();
            _btManager.ClearDeviceList();

            _btManager.StartScan();

            ScanningNow = true;
            _scanTimer.Start();

            await ShowLoadingView(_utils.GetLocalizedString(LocalizedStringKey.LAB_SCAN_BLUETOOTH));
        }

        private void LoadDevices()
        {
            List<IBTDevice> lstDevices = _btManager.DevicesList;
            _listDevView = new List<IDeviceViewItem>();

            foreach (IBTDevice d in lstDevices)
            {
                string deviceName = d.Name;

                // A name saved in MobileSettings.Devices for this MAC overrides the advertised
                // name; a null dictionary, a missing entry or an empty saved name keeps the
                // advertised one.
                if (MobileSettings.Instance.Devices != null && MobileSettings.Instance.Devices.ContainsKey(d.Address) && !string.IsNullOrEmpty(MobileSettings.Instance.Devices[d.Address].Name))
                {
                    deviceName = MobileSettings.Instance.Devices[d.Address].Name;
                }

                _listDevView.Add(new DeviceViewItem(d.GetHashCode(), deviceName, d.Address, d.Address));
            }
            _view.Devices = _listDevView;
        }

        /// <summary>
        /// Ends a scan round: stops the scan and the timer, hides the loading view, reports a
        /// barcode that is still pending, then reloads the list.
        /// </summary>
        private async void OnScanTimerElapsed(DateTime e)
        {
            NetLogger.LogMessage("OnScanTimerElapsed() -> StopScanning...");

            _btManager.StopScan();
            _scanTimer.Stop();
            ScanningNow = false;
            await HideLoadingView();

            if (_selectDeviceByBarcodeEnabled)
            {
                NetLogger.LogMessage("OnScanTimerElapsed() -> Cannot find device by barcode, mac: " + _barcodeMACAddress);
                await ShowDialog(_utils.GetLocalizedString(LocalizedStringKey.ERR_TELET),
                    string.Format(_utils.GetLocalizedString(LocalizedStringKey.ERR_BLUETOOTH_DEVICE_DISCOVERY_FAILED_CODE), _barcodeMACAddress));
                _selectDeviceByBarcodeEnabled = false;
            }

            LoadDevices();

            // An empty list starts a new round, so scanning repeats until at least one device
            // appears.
            if (_view.Devices.Count == 0)
            {
                NetLogger.LogMessage("OnScanTimerElapsed() -> no device found! Restart scanning!!!");
                StartDeviceScan();
            }
        }
        private void OnDeviceListRefreshRequested()
        {
            StartDeviceScan();
        }

        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            if (view is IDeviceSelectionView)
            {
                _view = view as IDeviceSelectionView;
                // The restored view gets the list built before it was replaced.
                _view.Devices = _listDevView;
                Resubscribe();
            }
        }

        private async void OnJalvemexBarcodeRecognized(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                NetLogger.LogMessage("OnJalvemexBarcodeRecognized() -> Jalvemex code is empty");
                await ShowError(_utils.GetLocalizedString(LocalizedStringKey.JALVEMEX_CODE_IS_EMPTY));
                return;
            }

            // Example: code "A1B2C3D4E5F6" becomes "A1:B2:C3:D4:E5:F6"; the comparison below is
            // exact, so letter case must match the address in the list.
            string address = GetMACAddress(code);
            _barcodeMACAddress = address;

            // The list stays null until LoadDevices has run at least once, hence the
            // null-conditional.
            var device = _listDevView?.FirstOrDefault(x => x.MacAddress == address);

            if (device != null)
            {
                NetLogger.LogMessage("OnJalvemexBarcodeRecognized() -> Device found, mac: " + address);
                await StopScanning();
                SelectDevice(device.MacAddress, device.Name);
            }
            else if (ScanningNow)
            {
                // While a scan runs, the MAC is kept so that OnDeviceFound can select it, or the
                // timer can report it as not found.
                NetLogger.LogMessage("OnJalvemexBarcodeRecognized() -> No device found, scanning in progress, mac: " + address);
                _selectDeviceByBarcodeEnabled = true;
            }
            else
            {
                NetLogger.LogMessage("OnJalvemexBarcodeRecognized() -> Cannot find device, mac: " + address);
                await ShowDialog(_utils.GetLocalizedString(LocalizedStringKey.ERR_TELET), 
                    string.Format(_utils.GetLocalizedString(LocalizedStringKey.ERR_BLUETOOTH_DEVICE_DISCOVERY_FAILED_CODE), _barcodeMACAddress));
            }
        }

        /// <summary>
        /// Splits the code into two-character pairs joined by colons; a trailing odd character is
        /// dropped, so "ABC" gives "AB".
        /// </summary>
        private string GetMACAddress(string code)
        {
            var macFromCode = Enumerable.Range(0, code.Length / 2).Select(index => code.Substring(index * 2, 2));
            return String.Join(":", macFromCode);
        }

        private void SelectDevice(string address, string name)
        {
            DeviceConnectionProperties properties = new DeviceConnectionProperties()
            {
                MacAddress = address,
                Name = name
            };

            OnDeviceSelected?.Invoke(this, properties);
        }

        /// <summary>
        /// Also clears the barcode flag so that an old barcode cannot select a device found later.
        /// </summary>
        private async Task StopScanning()
        {
            _btManager.StopScan();
            _scanTimer.Stop();
            await HideLoadingView();
            ScanningNow = false;
            _selectDeviceByBarcodeEnabled = false;
        }

        /// <summary>
        /// Empties the saved user id and MAC and resets the device login settings before a barcode
        /// is scanned.
        /// </summary>
        private void OnScanBarCodeRequested()
        {
            MobileSettings.Instance.DeviceUserId = string.Empty;
            MobileSettings.Instance.DeviceMacAddress = string.Empty;
            MobileSettings.Instance.ResetDeviceLoginSettings();
        }
    }
}
