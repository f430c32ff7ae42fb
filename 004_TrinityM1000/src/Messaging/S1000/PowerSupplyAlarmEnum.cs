/*
 * Power supply alarm states counted from zero: Reset 0, Fail 1, High 2, Low 3.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum PowerSupplyAlarmEnum : byte
    {
        Reset,
        Fail,
        High, 
        Low
    }
}
