/*
 * Power supply reading kinds numbered from 1, so a zero byte matches no member.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum PowerSupplyReadingType : byte
    {
        InputVoltage = 1, 
        MainVoltage, 
        BatteryVoltage, 
        BatteryCurrent
    }
}
