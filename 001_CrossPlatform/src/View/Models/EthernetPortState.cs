/*
 * Ethernet port state: Unplugged by default, then Plugged and Disconnect.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum EthernetPortState
    {
        Unplugged = 0,
        Plugged,
        Disconnect
    }
}
