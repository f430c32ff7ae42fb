/*
 * Parity byte codes; Even is 1 and Odd is 2, the reverse of System.IO.Ports.Parity.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum SerialParityType : byte
    {
        None = 0,
        Even = 1,
        Odd = 2
    }
}
