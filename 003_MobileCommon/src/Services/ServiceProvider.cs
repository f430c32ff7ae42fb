/*
 * Bundles the app's services for the rest of the code. The touch auth helper, Bluetooth manager
 * and network logger come from the platform's native component provider, and the inactivity
 * service is the shared singleton.
 */
using Mobile.Common.Framework.Interfaces;
using Mobile.Common.Helpers;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Inactivity;
using Mobile.Common.Services.Sockets;

namespace Mobile.Common.Services
{
    public class ServiceProvider : IServiceProvider
    {
        public TouchAuthHelper TouchAuth { get; private set; }
        public InactivityService InactivityService { get; private set; }
        public IBTManager BluetoothManager { get; private set; }
        public INetLogger NetLogger { get; private set; }

        /// <summary>
        /// With the constructor private, Create is the only way to build one, and the private
        /// setters are filled in its initializer alone.
        /// </summary>
        private ServiceProvider()
        {
        }

        public static IServiceProvider Create(INativeComponentProvider nativeComponentProvider)
        {
            return new ServiceProvider
            {
                TouchAuth = nativeComponentProvider.TouchAuth,
                InactivityService = Inactivity.InactivityService.Instance,
                BluetoothManager = nativeComponentProvider.BluetoothManager,
                NetLogger = nativeComponentProvider.NetLogger
            };
        }
    }
}
