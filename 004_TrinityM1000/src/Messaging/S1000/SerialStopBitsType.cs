/*
 * Stop bit byte codes; One is 0 here, whereas System.IO.Ports.StopBits.One is 1, so a plain cast
 * between them would not match.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum SerialStopBitsType : byte
    {
        One = 0,
        Half = 1,
        Two = 2,
        OneAndHalf = 3
    }
}
