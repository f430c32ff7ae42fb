/*
 * Wireless connection state byte codes, from None 0 through OnlineAwaitingIP 4.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum WirelessConnectionStatus : byte
    {
        None                = 0,
        GPRSConnected       = 1,
        WifiClientConnected = 2,
        WifiHotspotHosted   = 3,
        OnlineAwaitingIP    = 4
    }
}
