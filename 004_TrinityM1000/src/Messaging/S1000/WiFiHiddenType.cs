/*
 * WiFi hidden-mode byte codes: Visible is 0, followed by two hidden variants at 1 and 2.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum WiFiHiddenType : byte
    {
        Visible = 0,
        HiddenWithNoLength = 1,
        HiddenWithOriginalLength = 2
    }
}
