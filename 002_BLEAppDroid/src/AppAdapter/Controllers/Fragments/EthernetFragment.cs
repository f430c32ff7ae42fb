/*
 * Edits static or DHCP addressing for two Ethernet ports, a primary one and a dual one, each with
 * its own DHCP switch, four address fields and save button. OnResume takes both configurations and
 * the primary port's live status from the host activity. Each setter refreshes its half of the
 * form, and OnCreateView refreshes both once the views exist. Saving a port first checks the typed
 * addresses with IsValidIP and copies them into that port's configuration only if they pass;
 * otherwise an error dialog appears and no save is raised. Turning DHCP on for the primary port
 * disables its fields and shows the address and mask from the status data.
 */
using System;
using System.Text.RegularExpressions;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.Droid.AppAdapter.Utils;
using Mobile.Common.Application.Interfaces;
using LORVEVIK.Embedded.Messaging.S1000.Status;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class EthernetFragment : NetworkConfigurationFragment
    {
        SwitchCompat _dhcpSwitch;
        SwitchCompat _dhcpSwitchDualEthernet;

        EditText _controllersIPAddressEditText;
        EditText _controllersSubnetMaskEditText;
        EditText _controllersGatewayEditText;
        EditText _dnsServerIPEditText;

        EditText _controllersIPAddressDualEthernetEditText;
        EditText _controllersSubnetMaskDualEthernetEditText;
        EditText _controllersGatewayDualEthernetEditText;
        EditText _dnsServerIPDualEthernetEditText;

        Button _saveConfigurationButton;
        Button _saveConfigurationDualEthernetButton;

        /// <summary>
        /// Live status of the primary port, read from the host activity in OnResume.
        /// UpdateIPAddresses uses it to show the reported address and mask when DHCP is on. While
        /// it is null, the configured values are shown instead.
        /// </summary>
        public EthernetPortStatus EthernetStatusData { get; set; }
        public override INetworkConfiguration NetworkConfiguration
        {
            get
            {
                return _configuration;
            }
            set
            {
                // Null is accepted and leaves the form unchanged. A configuration that is not an
                // IEthernetConfiguration makes the cast throw.
                _configuration = (IEthernetConfiguration)value;
                UpdateUI();
            }
        }

        public override INetworkConfiguration NetworkConfigurationDualEthernet
        {
            get { return _configurationDualEthernet; }
            set
            {
                // Same rule for the dual port. Only the dual half of the form is refreshed.
                _configurationDualEthernet = (IEthernetConfiguration)value;
                UpdateDualEthernetUI();
            }
        }

        IEthernetConfiguration _configuration;
        IEthernetConfiguration _configurationDualEthernet;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Mirrors UpdateUI for the dual port: every address field is disabled whenever DHCP is on,
        /// because the addresses are then not typed by hand. The null checks let the setter run
        /// before OnCreateView.
        /// </summary>
        private void UpdateDualEthernetUI()
        {
            if(_configurationDualEthernet != null)
            {
                if(_controllersIPAddressDualEthernetEditText != null)
                {
                    _controllersIPAddressDualEthernetEditText.Text = _configurationDualEthernet.ControllerIPAddress;
                    _controllersIPAddressDualEthernetEditText.Enabled = !_configurationDualEthernet.DHCP;
                }

                if(_controllersSubnetMaskDualEthernetEditText != null)
                {
                    _controllersSubnetMaskDualEthernetEditText.Text = _configurationDualEthernet.ControllerSubnetMask;
                    _controllersSubnetMaskDualEthernetEditText.Enabled = !_configurationDualEthernet.DHCP;
                }

                if(_controllersGatewayDualEthernetEditText != null)
                {
                    _controllersGatewayDualEthernetEditText.Text = _configurationDualEthernet.ControllerGatewayIPAddress;
                    _controllersGatewayDualEthernetEditText.Enabled = !_configurationDualEthernet.DHCP;
                }

                if(_dnsServerIPDualEthernetEditText != null)
                {
                    _dnsServerIPDualEthernetEditText.Text = _configurationDualEthernet.DNSServerIPAddress;
                    _dnsServerIPDualEthernetEditText.Enabled = !_configurationDualEthernet.DHCP;
                }

                if(_dhcpSwitchDualEthernet != null)
                {
                    // If this changes the value, _dhcpSwitchDualEthernet_CheckedChange runs and
                    // applies the same enabled state again.
                    _dhcpSwitchDualEthernet.Checked = _configurationDualEthernet.DHCP;
                }
            }
        }

        /// <summary>
        /// Fills the primary port's fields and switch from _configuration. The null checks let the
        /// setter run before the views exist.
        /// </summary>
        private void UpdateUI()
        {
            if(_configuration != null)
            {
                if(_controllersIPAddressEditText != null)
                {
                    _controllersIPAddressEditText.Text = _configuration.ControllerIPAddress;
                    _controllersIPAddressEditText.Enabled = !_configuration.DHCP;
                }

                if(_controllersSubnetMaskEditText != null)
                {
                    _controllersSubnetMaskEditText.Text = _configuration.ControllerSubnetMask;
                    _controllersSubnetMaskEditText.Enabled = !_configuration.DHCP;
                }

                if(_controllersGatewayEditText != null)
                {
                    _controllersGatewayEditText.Text = _configuration.ControllerGatewayIPAddress;
                    _controllersGatewayEditText.Enabled = !_configuration.DHCP;
                }

                if(_dnsServerIPEditText != null)
                {
                    _dnsServerIPEditText.Text = _configuration.DNSServerIPAddress;
                    _dnsServerIPEditText.Enabled = !_configuration.DHCP;
                }

                if (_dhcpSwitch != null)
                {
                    // This is set after the text fields. If it changes the value,
                    // DhcpSwitch_CheckedChange runs and, with DHCP on and status data present,
                    // replaces the address and mask just written. For example, a configuration
                    // with DHCP true and an empty ControllerIPAddress shows the reported address
                    // once the switch flips from off to on.
                    _dhcpSwitch.Checked = _configuration.DHCP;
                }
            }
        }

        /// <summary>
        /// Chooses what the primary address and mask fields show. With DHCP on and status data
        /// present, they show the values reported by the port. Otherwise they show the configured
        /// values, so turning DHCP off restores the earlier values. Gateway and DNS are left
        /// untouched.
        /// </summary>
        private void UpdateIPAddresses(bool useDHCP) 
        {
            if (_configuration != null)
            {
    
                if (_controllersIPAddressEditText != null)
                {
                    if (useDHCP && EthernetStatusData != null)
                    {
                        _controllersIPAddressEditText.Text = EthernetStatusData.IPAddress.ToString();
                    }
                    else
                    {
                        _controllersIPAddressEditText.Text = _configuration.ControllerIPAddress;
                    }
                }

                if (_controllersSubnetMaskEditText != null)
                {
                    if (useDHCP && EthernetStatusData != null)
                    {
                        _controllersSubnetMaskEditText.Text = EthernetStatusData.Mask.ToString();
                    }
                    else 
                    {
                        _controllersSubnetMaskEditText.Text = _configuration.ControllerSubnetMask;
                    }
                }
            }
        }

        public bool IsValidIP(string Address)
        {
            string ValidIpAddressRegex = @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
            Regex check = new Regex(ValidIpAddressRegex);
            if (string.IsNullOrEmpty(Address))
                return false;
            return check.IsMatch(Address);
        }

        /// <summary>
        /// Checks the dual port's form. With DHCP on, only gateway and DNS must be valid; with DHCP
        /// off, all four fields must be. On failure nothing is copied, the validation dialog is
        /// shown and false is returned, so the caller raises no save.
        /// </summary>
        bool UpdateDualEthernetConfiguration()
        {
            bool configurationValid = true;
            bool ipAddressesValid = false;

            if(_dhcpSwitchDualEthernet.Checked)
            {
                if(IsValidIP(_controllersGatewayDualEthernetEditText.Text)
                   && IsValidIP(_dnsServerIPDualEthernetEditText.Text))
                    ipAddressesValid = true;
            }
            else
            {
                if(IsValidIP(_controllersIPAddressDualEthernetEditText.Text)
                    && IsValidIP(_controllersSubnetMaskDualEthernetEditText.Text)
                    && IsValidIP(_controllersGatewayDualEthernetEditText.Text)
                    && IsValidIP(_dnsServerIPDualEthernetEditText.Text))
                    ipAddressesValid = true;
            }

            if(ipAddressesValid)
            {
                   // All four texts are copied even in DHCP mode, where the address and mask were
                   // not checked, so those two values are whatever the fields held.
                   _configurationDualEthernet.ControllerIPAddress = _controllersIPAddressDualEthernetEditText.Text;
                    _configurationDualEthernet.ControllerSubnetMask = _controllersSubnetMaskDualEthernetEditText.Text;
                    _configurationDualEthernet.ControllerGatewayIPAddress = _controllersGatewayDualEthernetEditText.Text;
                    _configurationDualEthernet.DNSServerIPAddress = _dnsServerIPDualEthernetEditText.Text;
                    _configurationDualEthernet.DHCP = _dhcpSwitchDualEthernet.Checked;
            }
            else
            {
                configurationValid = false;

                DialogParams dialogParams = new DialogParams()
                {
                    Title = LocaleManager.Context.GetString(Resource.String.generic_validation_error),
                    Message = LocaleManager.Context.GetString(Resource.String.generic_validation_ethernet_error)

                };
                DialogService.Instance.Show(dialogParams);
            }

            return configurationValid;
        }

        bool UpdateConfiguration()
        {
            bool configurationValid = true; 
            bool ipAddressesValid = false;

            if(_dhcpSwitch.Checked)
            {
                if(IsValidIP(_controllersGatewayEditText.Text)
                    && IsValidIP(_dnsServerIPEditText.Text)) 
                    ipAddressesValid = true;
            }
            else
            {
                if(IsValidIP(_controllersIPAddressEditText.Text)
                    && IsValidIP(_controllersSubnetMaskEditText.Text)
                    && IsValidIP(_controllersGatewayEditText.Text)
                    && IsValidIP(_dnsServerIPEditText.Text))
                    ipAddressesValid = true;
            }

            if(ipAddressesValid)
            {
                // As for the dual port, the address and mask are copied unchecked in DHCP mode.
                // With status data present, they may be the reported values placed there by
                // UpdateIPAddresses.
                _configuration.ControllerIPAddress = _controllersIPAddressEditText.Text;
                _configuration.ControllerSubnetMask = _controllersSubnetMaskEditText.Text;
                _configuration.ControllerGatewayIPAddress = _controllersGatewayEditText.Text;
                _configuration.DNSServerIPAddress = _dnsServerIPEditText.Text;
                _configuration.DHCP = _dhcpSwitch.Checked;
            }
            else
            {
                configurationValid = false;

                DialogParams dialogParams = new DialogParams()
                {
                    Title = LocaleManager.Context.GetString(Resource.String.generic_validation_error),
                    Message = LocaleManager.Context.GetString(Resource.String.generic_validation_ethernet_error)

                };
                DialogService.Instance.Show(dialogParams);
            }

            return configurationValid;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_ethernetsettings, container, false);

            _dhcpSwitch = view.FindViewById<SwitchCompat>(Resource.Id.dhcpSwitch);
            // Both switch handlers are attached before UpdateUI and UpdateDualEthernetUI run at
            // the end of this method, so the Checked assignments there reach them.
            _dhcpSwitch.CheckedChange += DhcpSwitch_CheckedChange;

            _dhcpSwitchDualEthernet = view.FindViewById<SwitchCompat>(Resource.Id.dhcpSwitchDualEthernet);
            _dhcpSwitchDualEthernet.CheckedChange += _dhcpSwitchDualEthernet_CheckedChange;

            _controllersIPAddressEditText = view.FindViewById<EditText>(Resource.Id.cntrlrsIPAddrEditText);
            _controllersSubnetMaskEditText = view.FindViewById<EditText>(Resource.Id.cntrlrsSubMaskEditText);
            _controllersGatewayEditText = view.FindViewById<EditText>(Resource.Id.cntrlrsGatewayEditText);
            _dnsServerIPEditText = view.FindViewById<EditText>(Resource.Id.dnsSeverIPAddrEditText);

            _controllersIPAddressDualEthernetEditText = view.FindViewById<EditText>(Resource.Id.cntrlrsIPAddrDualEthEditText);
            _controllersSubnetMaskDualEthernetEditText = view.FindViewById<EditText>(Resource.Id.cntrlrsSubMaskDualEthEditText);
            _controllersGatewayDualEthernetEditText = view.FindViewById<EditText>(Resource.Id.cntrlrsGatewayDualEthEditText);
            _dnsServerIPDualEthernetEditText = view.FindViewById<EditText>(Resource.Id.dnsSeverIPAddrDualEthEditText);

            _saveConfigurationButton = view.FindViewById<Button>(Resource.Id.saveEthernetBtn);
            _saveConfigurationButton.Click += _saveConfigurationButton_Click;

            _saveConfigurationDualEthernetButton = view.FindViewById<Button>(Resource.Id.saveEthernetDualEthBtn);
            _saveConfigurationDualEthernetButton.Click += _saveConfigurationDualEthernetButton_Click;

            Container = view.FindViewById<ViewGroup>(Resource.Id.fragmentProgressBarContainer);

            // Fills both halves of the form for configurations that were assigned before the views
            // existed.
            UpdateUI();
            UpdateDualEthernetUI();
            FireSettingsTabSelected(SettingsTab.Ethernet);
            return view;
        }

        /// <summary>
        /// Raises a save only when the dual port's check passes. The request is raised through the
        /// object in _configuration, which needs to be an EthernetConfiguration. By then the
        /// dual-port values have been written into _configurationDualEthernet.
        /// </summary>
        void _saveConfigurationDualEthernetButton_Click(object sender, EventArgs e)
        {
            if(UpdateDualEthernetConfiguration())
            {
                EthernetConfiguration ethernetConfiguration = _configuration as EthernetConfiguration;
                ethernetConfiguration.RaiseOnSaveNetworkConfiguratonRequested();
            } 
        }

        /// <summary>
        /// Only changes whether the dual port's fields can be edited. Unlike the primary switch, it
        /// does not change the addresses shown.
        /// </summary>
        void _dhcpSwitchDualEthernet_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var isChecked = e.IsChecked; 
            _controllersIPAddressDualEthernetEditText.Enabled = !isChecked;
            _controllersSubnetMaskDualEthernetEditText.Enabled = !isChecked;
            _controllersGatewayDualEthernetEditText.Enabled = !isChecked;
            _dnsServerIPDualEthernetEditText.Enabled = !isChecked;
        }

        /// <summary>
        /// Runs for user taps and for programmatic Checked changes alike, so the assignment in
        /// UpdateUI also lands here.
        /// </summary>
        void DhcpSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var isChecked = e.IsChecked;
            _controllersIPAddressEditText.Enabled = !isChecked;
            _controllersSubnetMaskEditText.Enabled = !isChecked;
            _controllersGatewayEditText.Enabled = !isChecked;
            _dnsServerIPEditText.Enabled = !isChecked;
            UpdateIPAddresses(isChecked);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The dual configuration and the status data are read in the same step as the primary
            // configuration. Once a primary configuration is held, later resumes refresh none of
            // the three.
            if(_configuration == null)
            {
                // The host must be a NetworkConfigurationActivity or the cast throws. The
                // null-conditional yields null for both configurations when NetworkConfigurations
                // is null.
                NetworkConfiguration = ((NetworkConfigurationActivity)Activity).NetworkConfigurations?.EthernetConfiguration;
                NetworkConfigurationDualEthernet = ((NetworkConfigurationActivity)Activity).NetworkConfigurations?.DualEthernetConfiguration;
                EthernetStatusData = ((NetworkConfigurationActivity)Activity).EthernetStatusData;
            }
        }

        /// <summary>
        /// UpdateConfiguration has already checked and copied the fields, or shown the error dialog
        /// and returned false. The raise call needs _configuration to be the concrete
        /// EthernetConfiguration type.
        /// </summary>
        void _saveConfigurationButton_Click(object sender, EventArgs e)
        {
            if(UpdateConfiguration())
            {
                EthernetConfiguration ethernetConfiguration = (_configuration as EthernetConfiguration);
                ethernetConfiguration.RaiseOnSaveNetworkConfiguratonRequested();
            }
        }
    }
}
