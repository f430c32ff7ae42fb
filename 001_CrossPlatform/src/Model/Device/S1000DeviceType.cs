/*
 * Device targets: Self is -1, the main controller is 0, extensions are 1 to 3, and All is 4.
 */
namespace BLEApp.CrossPlatform.Model.Device
{
    public enum S1000DeviceType
    {
        Self = -1,
        MainController = 0,
        Extension1 = 1,
        Extension2 = 2,
        Extension3 = 3,
        All = 4
    }
}
