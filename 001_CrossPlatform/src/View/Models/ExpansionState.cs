/*
 * Expansion link state; the default 0 means Online.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum ExpansionState
    {
        Online = 0,
        Offline
    }
}
