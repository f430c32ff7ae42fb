/*
 * Cellular settings edited in the view, for a main and a backup SIM, each with access point,
 * credentials, PIN and authentication type. Both Raise methods just fire their events with this
 * object as sender; nothing here saves or applies the values.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.View.Models
{
    public class CellularConfiguration : ICellularConfiguration
    {
        public bool InterfaceEnabled { get; set; }
        /// <summary>
        /// The strings start empty rather than null, so a new configuration has no null text
        /// fields.
        /// </summary>
        public string AccessPointName { get; set; } = String.Empty;
        public string Username { get; set; } = String.Empty;
        public string Password { get; set; } = String.Empty;
        public string SimPin { get; set; } = String.Empty;
        public GprsPdpAuthenticationType AuthType { get; set; }
        public string BackupAccessPointName { get; set; } = String.Empty;
        public string BackupUsername { get; set; } = String.Empty;
        public string BackupPassword { get; set; } = String.Empty;
        public string BackupSimPin { get; set; } = String.Empty;
        public bool BackupSimEnabled { get; set; }
        public GprsPdpAuthenticationType BackupAuthType { get; set; }

        public event EventHandler OnSaveNetworkConfiguratonRequested;
        public event EventHandler<bool> OnInterfaceEnabled;
        public void RaiseOnSaveNetworkConfiguratonRequested()
        {
            OnSaveNetworkConfiguratonRequested?.Invoke(this, new EventArgs());
        }
        public void RaiseOnInterfaceEnabled(bool enabled)
        {
            // Passes the new on/off state to listeners; it does not set InterfaceEnabled itself.
            OnInterfaceEnabled?.Invoke(this, enabled);
        }
    }
}
