/*
 * User type byte codes from Normal 0 to Engineer 3.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum UserType : byte
    {
        Normal      = 0x00,
        Custom1     = 0x01,
        Custom2     = 0x02,
        Engineer    = 0x03
    }
}
