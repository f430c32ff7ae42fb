/*
 * Role target kinds with implicit values: Door 0 and Area 1.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum UserRoleNodeType : byte
    {
        Door,
        Area
    }
}
