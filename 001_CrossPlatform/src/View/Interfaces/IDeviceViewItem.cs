/*
 * One device list entry: numeric ID, name, description and MAC address.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    public interface IDeviceViewItem
    {
        long ID { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string MacAddress { get; set; }
    }
}
