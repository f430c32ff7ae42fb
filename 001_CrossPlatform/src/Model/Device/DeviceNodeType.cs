/*
 * Kinds of node a device can report, covering inputs, outputs, sensors, ports, expansions, areas
 * and doors. The explicit numbers run from 0 to 21 with no gaps, and Undefined is the default 0.
 */
namespace BLEApp.CrossPlatform.Model.Device
{
    public enum DeviceNodeType
    {
        Undefined = 0,
        Input = 1,
        Output = 2,
        SensorOnBoard = 3,
        SensorOnCPU = 4,
        PortSerial1 = 5,
        PortSerial2 = 6,
        PortEthernet = 7,
        Module = 8,
        Card = 9,
        Tamper = 10,
        PowerInputVoltage = 11,
        PowerBatterySupply = 12,
        Expansion1 = 13,
        Expansion2 = 14,
        Expansion3 = 15,
        Area = 16,
        SensorExternal = 17,
        GPRSCard = 18,
        Controller = 19,
        Door = 20,
        DualCard = 21
    }
}
