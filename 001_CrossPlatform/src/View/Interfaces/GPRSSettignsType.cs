/*
 * Settings page types for modem, network and WiFi settings, numbered 0 to 3.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    public enum GPRSSettignsType
    {
        ModemGeneralSettings = 0,
        NetworkSettings = 1,
        ModemNetworkSettings = 2,
        WiFiSettings = 3
    }
}
