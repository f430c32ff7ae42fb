/*
 * Status node type codes in a ushort, mixing implicit and explicit values. An implicit member is
 * one more than the member before it, so TemperatureStatus is 7 and BleStatus is 18.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum RequestStatusNodeType : ushort
    {
        None = 0x00,
        ControllerDomainStatus,   // 0x01
        InputStatus,              // 0x02
        OutputStatus = 5,         // 0x05
        AreaStatus = 8,           // 0x08
        ControllerPowerStatus,    // 0x09
        ReaderStatus              = 0x0A,
        DoorStatus,
        DeviceStatus,
        ArcStatus,
        TamperStatus = 6,
        TemperatureStatus,
        EthernetPortStatus = 16,
        EthernetPort2Status = 21,
        ControllerFirmwareStatus= 15,
        GprsPortStatus = 17,
        BleStatus,
        /// <summary>
        /// 32768 is 0x8000, the top bit of the ushort.
        /// </summary>
        ControllerStatusOnly = 32768,
        All = 65535
    }
}
