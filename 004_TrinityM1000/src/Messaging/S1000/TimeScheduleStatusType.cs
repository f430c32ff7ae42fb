/*
 * Schedule interval status byte codes: 0 not used, 1 not allowed, 2 allowed.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum TimeScheduleStatusType : byte
    {
        IntervalNotUsed = 0,
        NotAllowed = 1,
        Allowed = 2
    }
}
