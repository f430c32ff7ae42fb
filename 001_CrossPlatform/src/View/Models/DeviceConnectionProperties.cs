/*
 * Carries a device's name, MAC address and user credentials for a connection.
 */
namespace BLEApp.CrossPlatform.View.Models
{
	public class DeviceConnectionProperties
	{
		public string Name { get; set; }

		public string MacAddress { get; set; }

		public string UserId { get; set; }

		public string UserPassword { get; set; }
	}
}
