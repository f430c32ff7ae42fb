/*
 * Serial protocol byte codes, with NoDefined (0) as the default.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum SerialProtocolType : byte
    {
        NoDefined = 0,
        OSDP = 1,
        InovonicsSerial = 2
    }
}
