/*
 * Cellular settings with a main and a backup set of APN, user name, password, SIM PIN and
 * authentication type. The backup set has its own enabled flag, and OnInterfaceEnabled reports the
 * interface switch as a bool.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    using LORVEVIK.Embedded.Messaging.S1000;
    using System;

    public interface ICellularConfiguration : INetworkConfiguration
    {
        bool InterfaceEnabled { get; set; }
        string AccessPointName { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string SimPin { get; set; }
        GprsPdpAuthenticationType AuthType { get; set; }
        string BackupAccessPointName { get; set; }
        string BackupUsername { get; set; }
        string BackupPassword { get; set; }
        string BackupSimPin { get; set; }
        bool BackupSimEnabled { get; set; }
        GprsPdpAuthenticationType BackupAuthType { get; set; }

        event EventHandler<bool> OnInterfaceEnabled;
    }
}
