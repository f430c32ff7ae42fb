/*
 * WiFi function byte codes: None 0, Hotspot 1, Client 2.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum WiFiFunctionType : byte
    {
        None = 0,
        Hotspot = 1,
        Client = 2
    }
}
