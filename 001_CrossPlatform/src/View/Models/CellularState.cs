/*
 * Cellular link state; Offline is the default 0.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum CellularState
    {
        Offline = 0,
        Connected
    }
}
