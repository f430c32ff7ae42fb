/*
 * Four board status values, numbered from zero; Ok is zero and therefore the default.
 */
namespace BLEApp.CrossPlatform.View.Models.Boards
{
    public enum BoardStatus
    {
        Ok,
        ConfigurationMismatch,
        DeviceOffline,
        DeviceNotConfigured,
    }
}
