/*
 * Bit flags for an output, held in an int; members combine with |, so ReportEvents |
 * HighLowEventPriority is 0x3 and None is the empty set.
 */
using System;
namespace LORVEVIK.Embedded.Messaging.S1000
{
    [Flags]
    public enum OutputFlags : int
    {
        None                 = 0x00000000,      // 0000_0000_0000_0000_0000_0000_0000_0000b
        ReportEvents         = 0x00000001,      // 0000_0000_0000_0000_0000_0000_0000_0001b
        HighLowEventPriority = 0x00000002       // 0000_0000_0000_0000_0000_0000_0000_0010b
    }

}
