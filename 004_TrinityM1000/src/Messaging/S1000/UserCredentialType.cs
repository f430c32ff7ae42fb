/*
 * Credential kind byte codes, from Unknown 0 through Other 3.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum UserCredentialType : byte
    {
        Unknown = 0x00,
        UserId  = 0x01,
        Card    = 0x02,
        Other   = 0x03,
    }
}
