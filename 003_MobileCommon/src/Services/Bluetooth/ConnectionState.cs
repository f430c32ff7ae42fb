/*
 * Bluetooth connection states; Disconnected is 0 and therefore the default value.
 */
namespace Mobile.Common.Services.Bluetooth
{
    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }
}
