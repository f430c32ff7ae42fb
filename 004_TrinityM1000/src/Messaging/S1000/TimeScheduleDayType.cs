/*
 * Schedule day codes run Monday 0 to Sunday 6, unlike System.DayOfWeek where Sunday is 0, then
 * Holiday1 to Holiday5 take 7 to 11.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum TimeScheduleDayType : byte
    {
        Monday = 0,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        Holiday1,
        Holiday2,
        Holiday3,
        Holiday4,
        Holiday5
    }
}
