/*
 * Byte codes for the source of an operator access event; Unkown is 0 and so is the default value.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum OperatorAccessEventSource : byte
    {
        Unkown = 0,
        AccessKeypad,
        Ble,
        Web,
    }
}
