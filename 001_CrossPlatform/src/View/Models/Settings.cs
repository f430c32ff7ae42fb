/*
 * Holds device settings for the settings view. The string properties start empty and ignore null
 * assignments, so they are never null. Log flags and language are not stored here; they are read
 * from and written to the MobileSettings singleton, so every Settings instance shares them. Each
 * Raise method fires its matching request event so subscribers can act on it.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using Mobile.Common.Settings;

namespace BLEApp.CrossPlatform.View.Models
{
	public class Settings : ISettings
	{
		private string _siteName = String.Empty;
        private string _serialNumber = String.Empty;
        private string _firmwareBank1Version = String.Empty;
        private string _firmwareBank2Version = String.Empty;
        private string _buildVersion = String.Empty;
        private string _bleModuleVersion = String.Empty;
        private int _currentBankNumber = 1;

        public string SiteName
        {
            get => _siteName;
            set
            {
                // Assigning null leaves the previous value in place. The same guard is used by
                // every string property here.
                if (value != null)
                {
                    _siteName = value;
                }
            }
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                if (value != null)
                {
                    _serialNumber = value;
                }
            }
        }

        public string FirmwareBank1Version
        {
            get => _firmwareBank1Version;
            set
            {
                if (value != null)
                {
                    _firmwareBank1Version = value;
                }
            }
        }

        public string FirmwareBank2Version
        {
            get => _firmwareBank2Version;
            set
            {
                if (value != null)
                {
                    _firmwareBank2Version = value;
                }
            }
        }

        public int CurrentBankNumber
        {
            get => _currentBankNumber;
            set
            {
                // Takes any value without a check; it starts at 1.
                _currentBankNumber = value;
            }
        }

        public string BuildVersion
        {
            get => _buildVersion;
            set
            {
                if (value != null)
                {
                    _buildVersion = value;
                }
            }
        }

        public string BLEModuleVersion
        {
            get => _bleModuleVersion;
            set
            {
                if (value != null)
                {
                    _bleModuleVersion = value;
                }
            }
        }

        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        public int InactivityDisconnectTimeout { get; set; }

        public uint LogCategoriesFlags
        {
            // Passes straight through to the shared MobileSettings instance, so the value lasts
            // beyond this object.
            get => MobileSettings.Instance.PuttyLogsFlags;
            set => MobileSettings.Instance.PuttyLogsFlags = value;
        }

        public Language CurrentLanguage
        {
            // Stored as an int and cast to and from Language without a range check. An int that
            // matches no member is still returned as a Language value.
            get => (Language) MobileSettings.Instance.CurrentLanguage;
            set => MobileSettings.Instance.CurrentLanguage = (int) value;
        }

        public event EventHandler OnRebootBank1Requested;
        public event EventHandler OnRebootBank2Requested;
        public event EventHandler OnCheckFirmwareUpdateRequested;
        public event EventHandler OnEditNetworkConfigurationRequested;
        public event EventHandler OnTestNetworkConfigurationRequested;
        public event EventHandler OnEditSystemConfigurationRequested;
        public void RaiseOnRebootBank1Requested()
        {
            // With no subscribers the null-conditional makes this a no-op. Otherwise every handler
            // runs synchronously on the caller's thread before the method returns.
            OnRebootBank1Requested?.Invoke(this, new EventArgs());
        }
        public void RaiseOnRebootBank2Requested()
        {
            OnRebootBank2Requested?.Invoke(this, new EventArgs());
        }
        public void RaiseOnCheckFirmwareUpdateRequested()
        {
            OnCheckFirmwareUpdateRequested?.Invoke(this, new EventArgs());
        }
        public void RaiseOnEditNetworkConfigurationRequested()
        {
            OnEditNetworkConfigurationRequested?.Invoke(this, new EventArgs());
        }
        public void RaiseOnTestNetworkConfigurationRequested()
        {
            OnTestNetworkConfigurationRequested?.Invoke(this, new EventArgs());
        }
        public void RaiseOnEditSystemConfigurationRequested()
        {
            OnEditSystemConfigurationRequested?.Invoke(this, new EventArgs());
        }
    }
}
