/*
 * CPU type byte codes, where 0 marks an invalid type.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum S1000CPUTypeIdentifier : byte
    {
        CPU_TYPE_INVALID = 0,
        CPU_TYPE_F4      = 1,
        CPU_TYPE_H7      = 2
    }
}
