/*
 * Ethernet settings: a DHCP switch plus the controller's IP address, subnet mask, gateway and DNS
 * server, all held as strings.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    public interface IEthernetConfiguration : INetworkConfiguration
    {
        bool DHCP { get; set; }
        string ControllerIPAddress { get; set; }
        string ControllerSubnetMask { get; set; }
        string ControllerGatewayIPAddress { get; set; }
        string DNSServerIPAddress { get; set; }
    }
}
