/*
 * Read-only bundle of the network settings groups. Ethernet appears twice, as the main and the
 * dual configuration, both of the same type.
 */
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    public interface INetworkConfigurations
    {
        IEthernetConfiguration EthernetConfiguration { get; }
        IEthernetConfiguration DualEthernetConfiguration { get; }
        ICellularConfiguration CellularConfiguration { get; }
        IWiFiConfiguration WiFiConfiguration { get; }
        IBrireliaConfiguration BrireliaConfiguration { get; }
    }
}
