namespace BLEApp.CrossPlatform.View.Interfaces.Controls
{
    using BLEApp.CrossPlatform.View.Models;
    using BLEApp.CrossPlatform.View.Models.Controls;

    /// <summary>
    /// Held by IHomeView in separate left and right dictionaries, matching Position on each item.
    /// </summary>
    public interface IDeviceControlViewItem
    {
        // Each control is liked to a device node allowing changing state when sensor or input state change
        DeviceNodeViewItem DeviceNode { get; set; }

        NodeControlViewItemState State { get; set; }

        // Card control position.  Left or Right side.
        ControlPosition Position { get; set; }
    }
}
