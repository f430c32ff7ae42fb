/*
 * Byte bit flags for a reader; ReportEvents | HighLowEventPriority gives 0x03, and None is the
 * empty set.
 */
using System;
namespace LORVEVIK.Embedded.Messaging.S1000
{
    [Flags]
    public enum ReaderFlags : byte
    {
        None                    = 0x00,         // 0000_0000b
        ReportEvents            = 0x01,         // 0000_0001b
        HighLowEventPriority    = 0x02          // 0000_0010b
    }
}
