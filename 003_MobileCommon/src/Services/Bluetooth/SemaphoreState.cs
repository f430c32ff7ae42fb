/*
 * Declares Undefined, Reset, Await, Completed and TimeOut, numbered 0 through 4 in that order.
 */
namespace Mobile.Common.Services.Bluetooth
{
    public enum SemaphoreState
    {
        Undefined,
        Reset,
        Await,
        Completed,
        TimeOut
    }
}
