/*
 * Holds a device's ID, name, description and MAC address for display. All four values are set
 * through the constructor and can be changed afterwards.
 */
using BLEApp.CrossPlatform.View.Interfaces;

namespace BLEApp.CrossPlatform.View.Models
{
	public class DeviceViewItem : IDeviceViewItem
	{
		long _id;
		string _name, _description, _macAddr;

		public DeviceViewItem(long id, string name, string description, string macAddr)
		{
			_id = id;
			_name = name;
			_description = description;
			_macAddr = macAddr;
		}

		public long ID
		{
			get
			{
				return _id;
			}
			set
			{
				// The setters assign only when the value differs. They raise no change
				// notification, so assigning an equal value has the same effect as assigning a new
				// one.
				if (_id != value)
				{
					_id = value;
				}
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
				}
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if (_description != value)
				{
					_description = value;
				}
			}
		}

		public string MacAddress
		{
			get
			{
				return _macAddr;
			}
			set
			{
				if (_macAddr != value)
				{
					_macAddr = value;
				}
			}
		}
	}
}
