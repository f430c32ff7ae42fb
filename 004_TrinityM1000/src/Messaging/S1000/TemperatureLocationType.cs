/*
 * Where a temperature is read, as byte codes: Cpu 0, OnBoard 1, External 2.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum TemperatureLocationType : byte
    {
        Cpu = 0,
        OnBoard = 1,
        External = 2
    }
}
