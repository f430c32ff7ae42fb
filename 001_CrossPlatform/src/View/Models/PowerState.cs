/*
 * Power states numbered zero to two: Ok, then Warning, then Fail.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum PowerState
    {
        Ok,
        Warning,
        Fail
    }
}
