/*
 * Ethernet settings of the controller: DHCP, or fixed IP, subnet mask, gateway and DNS server
 * addresses held as strings that start empty. Its one Raise method fires the save event; a
 * listener does the save.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces.Settings;

namespace BLEApp.CrossPlatform.View.Models
{
    public class EthernetConfiguration : IEthernetConfiguration
    {
        public bool DHCP { get; set; }
        public string ControllerIPAddress { get; set; } = String.Empty;
        public string ControllerSubnetMask { get; set; } = String.Empty;
        public string ControllerGatewayIPAddress { get; set; } = String.Empty;
        public string DNSServerIPAddress { get; set; } = String.Empty;

        public event EventHandler OnSaveNetworkConfiguratonRequested;
        public void RaiseOnSaveNetworkConfiguratonRequested()
        {
            OnSaveNetworkConfiguratonRequested?.Invoke(this, new EventArgs());
        }
    }
}
