/*
 * One connection path: target host name and port, plus the identifier, transport layer, protocol
 * and table types from the messaging layer.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    using LORVEVIK.Embedded.Messaging.S1000;

    public interface IBrireliaPath
    {
        string Hostname { get; set; }
        int PortNumber { get; set; }
        ArcTypeIdentifier TypeIdentifier { get; set; }
        ArcTransportLayerType TransportLayer { get; set; }
        ArcProtocolType Protocol { get; set; }
        ArcTable Table { get; set; }
    }
}
