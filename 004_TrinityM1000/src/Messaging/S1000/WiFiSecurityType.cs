/*
 * WiFi security byte codes: Open 0, WEP 1, WPAAndWPA2 2.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum WiFiSecurityType : byte
    {
        Open = 0,
        WEP = 1,
        WPAAndWPA2 = 2,
    }
}
