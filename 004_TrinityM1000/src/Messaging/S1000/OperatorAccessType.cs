/*
 * Byte codes for an operator access action, with None (0) as the default value.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum OperatorAccessType : byte
    {
        None    = 0,
        Login   = 1,
        Logoff  = 2,
    }
}
