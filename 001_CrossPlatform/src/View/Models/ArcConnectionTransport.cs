/*
 * Connection transport: Undefined by default, then Ethernet, WiFi or GPRS.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum ArcConnectionTransport
    {
        Undefined = 0,
        Ethernet,
        Wifi,
        GPRS
    }
}
