/*
 * User sub type byte codes: None is 0, then SubType1 to SubType7 are 1 to 7.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum UserSubType : byte
    {
        None        = 0x00,
        SubType1    = 0x01,
        SubType2    = 0x02,
        SubType3    = 0x03,
        SubType4    = 0x04,
        SubType5    = 0x05,
        SubType6    = 0x06,
        SubType7    = 0x07
    }
}
