/*
 * Device picker that shows the Devices list and raises events to connect to one device, refresh
 * the list, start a barcode scan, or hand over a recognized barcode string.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.View.Models;
    using Mobile.Common.Application.Interfaces;
    using System;
    using System.Collections.Generic;
    public interface IDeviceSelectionView : IView
    {
        event EventHandler<DeviceConnectionProperties> OnDeviceConnectRequested;
        event EventHandler OnDeviceListRefreshRequested;
        event EventHandler<string> OnJalvemexBarCodeRecognized;
        event EventHandler OnScanBarCodeRequested;

        IList<IDeviceViewItem> Devices { get; set; }
    }
}
