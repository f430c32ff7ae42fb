/*
 * Settings tabs numbered zero to three; Brirelia is zero and the default.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum SettingsTab
    {
        Brirelia,
        Cellular,
        Ethernet,
        Wifi
    }
}
