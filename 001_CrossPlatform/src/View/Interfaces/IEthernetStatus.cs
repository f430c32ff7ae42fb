/*
 * Exposes raw Ethernet port status data from the messaging layer.
 */
using LORVEVIK.Embedded.Messaging.S1000.Status;

namespace BLEApp.CrossPlatform.View.Interfaces
{
    public interface IEthernetStatus
    {
        EthernetPortStatus EthernetStatusData { get; set; }
    }
}
