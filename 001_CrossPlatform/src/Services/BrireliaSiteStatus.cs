/*
 * Site connection states, ordered from Offline (0) up to Connected (3).
 */
namespace BLEApp.CrossPlatform.Services
{
    public enum BrireliaSiteStatus
    {
        Offline = 0,
        Disconnected = 1,
        Updating = 2,
        Connected = 3
    }
}
