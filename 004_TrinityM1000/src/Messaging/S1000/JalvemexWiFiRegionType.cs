/*
 * WiFi region codes stored in one byte: US is 0, EU is 1 and JP is 2.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum JalvemexWiFiRegionType : byte
    {
        US = 0,
        EU,
        JP
    }
}
