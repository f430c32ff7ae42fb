/*
 * Signal strength levels; the default 0 is Strong, not Weak.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum DeviceSignalLevel
    {
        Strong = 0,
        Medium,
        Weak
    }
}
