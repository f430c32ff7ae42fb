/*
 * Node type codes for configuration requests, held in a ushort. Members up to
 * ControllerEthernetPortConfiguration take their values by position, from None at 0 to 0x0012. The
 * trailing comments only mirror that count, so inserting a member earlier would shift every later
 * value.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum RequestConfigurationNodeType : ushort
    {
        None,                          // 0x0000
        ControllerConfiguration,       // 0x0001
        InputConfiguration,            // 0x0002
        OutputConfiguration,           // 0x0003
        DeviceConfiguration,           // 0x0004
        DoorConfiguration,             // 0x0005
        ReaderConfiguration,           // 0x0006
        MacroConfiguration,            // 0x0007
        UserConfiguration,             // 0x0008
        AreaConfiguration,             // 0x0009
        UserGroupConfiguration,        // 0x000A (not used)
        AccessProfileConfiguration,    // 0x000B (not used)
        TimeScheduleConfiguration,     // 0x000C
        CalendarConfiguration,         // 0x000D
        ArcConfiguration,              // 0x000E
        ControllerArcConfiguration,    // 0x000F
        ControllerSerialPortConfiguration, // 0x0010
        ControllerGprsPortConfiguration,   // 0x0011
        ControllerEthernetPortConfiguration,// 0x0012
        /// <summary>
        /// From here the values are explicit and out of numeric order; no member holds 0x0016, and
        /// All is 65535, the ushort maximum.
        /// </summary>
        ControllerEthernetPort2Configuration = 0x0017,
        ControllerWiFiPortConfiguration = 0x0014,
        ControllerTimerConfiguration = 0x0013,
        UserRoleConfiguration = 0x0015,
        All = 65535
    }
}
