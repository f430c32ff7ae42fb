/*
 * Wraps a DeviceNode for display together with its events, its current status and its GPRS and
 * dual settings selections. All of these are plain read/write properties over private fields.
 */
using System.Collections.Generic;
using BLEApp.CrossPlatform.Data;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Interfaces;

namespace BLEApp.CrossPlatform.View.Models
{
	public class DeviceNodeViewItem : IDeviceNodeViewItem
	{
		private DeviceNode _node;
		private IList<DeviceNodeEventViewItem> _events;
		private DeviceNodeViewItemStatus _status;
		private GPRSSettignsType _GPRSSettingsType;
		private DualSettignsType _dualSettingsType;

		/// <summary>
		/// events defaults to null, not an empty list, so callers must check Events before
		/// iterating it. Status and both settings types are not set here and keep their default
		/// values.
		/// </summary>
		public DeviceNodeViewItem(DeviceNode node, IList<DeviceNodeEventViewItem> events = null)
		{
			_node = node;
			_events = events;
		}

		public DeviceNode Node { get => _node; set => _node = value; }
		public IList<DeviceNodeEventViewItem> Events { get => _events; set => _events = value; }
		public DeviceNodeViewItemStatus Status { get => _status; set => _status = value; }
		public GPRSSettignsType GPRSSettingsType { get => _GPRSSettingsType; set => _GPRSSettingsType = value; }
		public DualSettignsType DualSettingsType { get => _dualSettingsType; set => _dualSettingsType = value; }
    }
}
