/*
 * Display wrapper around a DeviceNode, holding its event list, its status, and which GPRS or dual
 * settings page applies to it.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.Model.Device;
    using BLEApp.CrossPlatform.View.Models;
    using System.Collections.Generic;

    public interface IDeviceNodeViewItem
    {
        DeviceNode Node { get; set; }

        IList<DeviceNodeEventViewItem> Events { get; set; }

        DeviceNodeViewItemStatus Status { get; set; }
        GPRSSettignsType GPRSSettingsType { get; set; }
        DualSettignsType DualSettingsType { get; set; }
    }
}
