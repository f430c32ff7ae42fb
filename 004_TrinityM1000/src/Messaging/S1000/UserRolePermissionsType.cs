/*
 * Role permission bit flags in a ushort, one bit each from AllowDisarm (1) to
 * AllowOutsideHoursAccess (2048), so only the low 12 bits are used. Combine them with |; for
 * example, AllowDisarm | AllowArm | AllowPartial gives 7.
 */
using System;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    [Flags]
    public enum UserRolePermissionsType : ushort
    {                                                                        
        /// <summary>
        /// Because None is zero, HasFlag(None) is true for every value, so test for no permissions
        /// by comparing with None.
        /// </summary>
        None                     =  0,   //0000_0000_0000_0000b
        AllowDisarm              =  1,   //0000_0000_0000_0001b
        AllowArm                 =  2,   //0000_0000_0000_0010b
        AllowPartial             =  4,   //0000_0000_0000_0100b
        AllowAlarmsRestore       =  8,   //0000_0000_0000_1000b
        AllowVerifyFunctions     = 16,   //0000_0000_0001_0000b
        AllowViewLog             = 32,   //0000_0000_0010_0000b
        AllowInhibit             = 64,   //0000_0000_0100_0000b
        AllowIsolate             = 128,  //0000_0000_1000_0000b
        AllowPinChange           = 256,  //0000_0001_0000_0000b
        AllowPinManagement       = 512,  //0000_0010_0000_0000b
        AllowTestMode            = 1024, //0000_0100_0000_0000b
        AllowOutsideHoursAccess  = 2048  //0000_1000_0000_0000b
    }
}
