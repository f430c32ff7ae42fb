/*
 * Exposes platform-built components as read-only properties: touch authentication helper,
 * Bluetooth manager, database helper, network logger, internet checker and email sender.
 */
using Mobile.Common.Helpers;
using Mobile.Common.Services;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Sockets;

namespace Mobile.Common.Framework.Interfaces
{
    public interface INativeComponentProvider
    {
        TouchAuthHelper TouchAuth { get; }
        IBTManager BluetoothManager { get; }
        Services.Database.Database DatabaseHelper { get; }
        INetLogger NetLogger { get; }
        IInternetChecker InetChecker { get; }
        IEMailSender EMailSender { get; }
    }
}
