/*
 * One control item in the view: the device node it controls, its state and its position.
 */
using BLEApp.CrossPlatform.View.Interfaces.Controls;

namespace BLEApp.CrossPlatform.View.Models.Controls
{
    public class DeviceControlViewItem : IDeviceControlViewItem
    {
        public DeviceNodeViewItem DeviceNode { get; set; }

        public NodeControlViewItemState State { get; set; }

        public ControlPosition Position { get; set; }
    }
}
