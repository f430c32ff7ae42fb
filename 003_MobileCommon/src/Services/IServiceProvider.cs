/*
 * Read-only access to touch authentication, inactivity, Bluetooth and network logging services.
 */
using System;
using Mobile.Common.Helpers;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Inactivity;
using Mobile.Common.Services.Sockets;

namespace Mobile.Common.Services
{
	public interface IServiceProvider
	{
        TouchAuthHelper TouchAuth { get; }
        InactivityService InactivityService { get; }
        IBTManager BluetoothManager { get; }
        INetLogger NetLogger { get; }
    }
}
