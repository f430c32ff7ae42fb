/*
 * Wi-Fi settings edited in the view: on/off, function type, SSID, password, security, region and
 * hidden mode. The two Raise methods fire the save and interface-enabled events with this object
 * as sender, and do nothing when no one listens.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.View.Models
{
    public class WiFiConfiguration : IWiFiConfiguration
    {
        public bool WiFiEnabled { get; set; }
        public WiFiFunctionType FunctionType { get; set; }
        public string SSID { get; set; } = String.Empty;
        public string Password { get; set; } = String.Empty;
        public WiFiSecurityType Security { get; set; }
        public JalvemexWiFiRegionType Region { get; set; }
        public WiFiHiddenType Hidden { get; set; }

        public event EventHandler OnSaveNetworkConfiguratonRequested;
        public event EventHandler<bool> OnInterfaceEnabled;
        public void RaiseOnSaveNetworkConfiguratonRequested()
        {
            OnSaveNetworkConfiguratonRequested?.Invoke(this, new EventArgs());
        }
        public void RaiseOnInterfaceEnabled(bool enabled)
        {
            // Carries the new state to listeners; WiFiEnabled is left unchanged here.
            OnInterfaceEnabled?.Invoke(this, enabled);
        }
    }
}
