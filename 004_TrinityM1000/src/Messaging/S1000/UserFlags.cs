/*
 * Byte bit flags for a user; five bits are used, so Blocked | Expired is 0x03 and all five
 * together give 0x1F.
 */
using System;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    [Flags]
    public enum UserFlags : byte
    {
        None          = 0x00,      // 0000_0000b
        Blocked       = 0x01,      // 0000_0001b
        Expired       = 0x02,      // 0000_0010b
        Handicap      = 0x04,      // 0000_0100b
        Executive     = 0x08,      // 0000_1000b
        BleUser       = 0x10       // 0001_0000b
    }
}
