/*
 * Module link state; the default 0 means Connected.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum ModuleState
    {
        Connected = 0,
        Disconnected
    }
}
