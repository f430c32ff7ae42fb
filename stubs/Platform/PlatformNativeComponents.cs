// Stands in for the Android app's INativeComponentProvider: the fingerprint/PIN helper, the Bluetooth manager
// (the simulated controller's), the SQLite database under the caller's root folder, the project's own NetLoggerImpl,
// the internet checker and the e-mail sender.
using Framework.Droid.Services.Sockets;
using Mobile.Common.Framework.Interfaces;
using Mobile.Common.Helpers;
using Mobile.Common.Services;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Database;
using Mobile.Common.Services.Sockets;

namespace BLEApp.Platform
{
    public class PlatformNativeComponents : INativeComponentProvider
    {
        public PlatformNativeComponents(string rootFolder)
        {
            TouchAuth = new PlatformTouchAuthHelper();
            BluetoothManager = new SimulatedBTManager();
            DatabaseHelper = new PlatformDatabase(rootFolder);
            NetLogger = new NetLoggerImpl();
            InetChecker = new PlatformInternetChecker();
            EMailSender = new PlatformEMailSender();
        }

        public TouchAuthHelper TouchAuth { get; }
        public IBTManager BluetoothManager { get; }
        public Database DatabaseHelper { get; }
        public INetLogger NetLogger { get; }
        public IInternetChecker InetChecker { get; }
        public IEMailSender EMailSender { get; }
    }
}
