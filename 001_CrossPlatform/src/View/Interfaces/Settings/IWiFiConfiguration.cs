/*
 * WiFi settings: on/off switch, function type, SSID, password, security, region and hidden mode,
 * with OnInterfaceEnabled reporting the switch as a bool.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    using LORVEVIK.Embedded.Messaging.S1000;
    using System;
    public interface IWiFiConfiguration : INetworkConfiguration
    {
        bool WiFiEnabled { get; set; }
        WiFiFunctionType FunctionType { get; set; }
        string SSID { get; set; }
        string Password { get; set; }
        WiFiSecurityType Security { get; set; }
        JalvemexWiFiRegionType Region { get; set; }
        WiFiHiddenType Hidden { get; set; }

        event EventHandler<bool> OnInterfaceEnabled;
    }
}
