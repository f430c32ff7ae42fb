/*
 * Edits a WiFi configuration: enable state, function type, SSID, password, security type, region
 * and hidden setting. The configuration comes through the NetworkConfiguration setter or from
 * OnResume, and UpdateUI pushes it into the widgets, null-guarding them because the setter may run
 * before OnCreateView. Turning the WiFi switch on or off by hand asks for confirmation and, once
 * confirmed, changes WiFiEnabled and raises an interface-enabled event at once. The save button
 * copies every field back and raises a save request. Spinner positions stand for enum values in
 * both directions.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using LORVEVIK.Embedded.Messaging.S1000;
using System;
using Android.Support.V7.App;
using BLEApp.CrossPlatform.View.Models;
using Android.Content;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class WiFiFragment : NetworkConfigurationFragment
    {
        /// <summary>
        /// The configuration being edited. UpdateUI does nothing while it is null.
        /// </summary>
        private IWiFiConfiguration _configuration;

        private EditText _ssidEditText;
        private EditText _passwordEditText;
        private Button _saveConfigurationButton;
        private Spinner _securityTypeSpinner;
        private Spinner _regionSpinner;
        private Spinner _hiddenTypeSpinner;
        private Spinner _functionTypeSpinner;
        private Switch _hotspotEnableSwitch;
        private Switch _clientEnableSwitch;
        private Switch _wifiEnableSwitch;
        /// <summary>
        /// Setting casts the value to IWiFiConfiguration. Null is stored and shows nothing, while
        /// an object of another type throws InvalidCastException.
        /// </summary>
        public override INetworkConfiguration NetworkConfiguration
        {
            get
            {
                return _configuration;
            }
            set
            {
                _configuration = (IWiFiConfiguration)value;
                UpdateUI();
            }
        }

        public override INetworkConfiguration NetworkConfigurationDualEthernet { get; set; }

        /// <summary>
        /// When WiFi is disabled, the function spinner is greyed out and shown at position 0
        /// whatever FunctionType holds. When WiFi is enabled, FunctionType's numeric value becomes
        /// the position, so value 1 selects the second entry of function_type_array.
        /// </summary>
        private void UpdateUI()
        {
            if (_configuration != null)
            {
                if (_functionTypeSpinner != null)
                {
                    if(_configuration.WiFiEnabled)
                    {
                        _functionTypeSpinner.Enabled = true;
                        _functionTypeSpinner.SetSelection((int)_configuration.FunctionType);
                    }
                    else
                    {
                        _functionTypeSpinner.Enabled = false;
                        _functionTypeSpinner.SetSelection(0);
                    }
                }
                // The switch is only set to checked here. A disabled configuration leaves it in
                // whatever state it had.
                if (_configuration.WiFiEnabled && _wifiEnableSwitch != null)
                    _wifiEnableSwitch.Checked = true;
                if (_ssidEditText != null)
                    _ssidEditText.Text = _configuration.SSID;
                if (_passwordEditText != null)
                    _passwordEditText.Text = _configuration.Password;
                // Security, Region and Hidden are cast to int positions, so each array resource
                // must list its entries in enum order.
                if (_securityTypeSpinner != null)
                    _securityTypeSpinner.SetSelection((int)_configuration.Security);
                if (_regionSpinner != null)
                    _regionSpinner.SetSelection((int)_configuration.Region);
                if (_hiddenTypeSpinner != null)
                    _hiddenTypeSpinner.SetSelection((int)_configuration.Hidden);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Copies the widgets into the configuration, then raises the save request on the concrete
        /// WiFiConfiguration model, which the cast requires the configuration to be.
        /// </summary>
        private void _saveConfigurationButton_Click(object sender, EventArgs e)
        {
            UpdateConfiguration();
            ((WiFiConfiguration)_configuration).RaiseOnSaveNetworkConfiguratonRequested();

        }

        /// <summary>
        /// FunctionType is written only while WiFi is enabled, so saving with WiFi off keeps the
        /// stored function type rather than the 0 the greyed spinner shows. The other spinners are
        /// cast through byte, so region position 3 becomes region enum value 3.
        /// </summary>
        private void UpdateConfiguration()
        {
            _configuration.WiFiEnabled = _wifiEnableSwitch.Checked;
            if (_configuration.WiFiEnabled)
                _configuration.FunctionType = (WiFiFunctionType)(byte)_functionTypeSpinner.SelectedItemPosition;
            _configuration.SSID = _ssidEditText.Text;
            _configuration.Password = _passwordEditText.Text;
            _configuration.Security = (WiFiSecurityType)(byte)_securityTypeSpinner.SelectedItemPosition;
            _configuration.Region = (JalvemexWiFiRegionType)(byte)_regionSpinner.SelectedItemPosition;
            _configuration.Hidden = (WiFiHiddenType)(byte)_hiddenTypeSpinner.SelectedItemPosition;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_network_configuration_wifi, container, false);

            _hotspotEnableSwitch = view.FindViewById<Switch>(Resource.Id.hotspotModeSwitchView);
            _clientEnableSwitch = view.FindViewById<Switch>(Resource.Id.clientEnableSwitchView);
            _functionTypeSpinner = view.FindViewById<Spinner>(Resource.Id.functionTypeSpinner);

            // The function type spinner gets its adapter here. The other three spinners get theirs
            // below, each from its own string array and using the platform's simple spinner
            // layouts.
            var functionTypeAdapterString = ArrayAdapter.CreateFromResource(Activity, Resource.Array.function_type_array, Android.Resource.Layout.SimpleSpinnerItem);
            functionTypeAdapterString.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _functionTypeSpinner.Adapter = functionTypeAdapterString;

            _ssidEditText = view.FindViewById<EditText>(Resource.Id.ssidEditText);
            _passwordEditText = view.FindViewById<EditText>(Resource.Id.passwordEditText);
            _saveConfigurationButton = view.FindViewById<Button>(Resource.Id.saveConfigurationButton);
            _securityTypeSpinner = view.FindViewById<Spinner>(Resource.Id.securityTypeSpinner);
            _regionSpinner = view.FindViewById<Spinner>(Resource.Id.regionSpinner);
            _hiddenTypeSpinner = view.FindViewById<Spinner>(Resource.Id.hiddenTypeSpinner);
            
            var securityTypeAdapterString = ArrayAdapter.CreateFromResource(Activity, Resource.Array.security_type_array, Android.Resource.Layout.SimpleSpinnerItem);
            securityTypeAdapterString.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _securityTypeSpinner.Adapter = securityTypeAdapterString;
            var regionTypeAdapterString = ArrayAdapter.CreateFromResource(Activity, Resource.Array.region_type_array, Android.Resource.Layout.SimpleSpinnerItem);
            regionTypeAdapterString.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _regionSpinner.Adapter = regionTypeAdapterString;
            var hiddenTypeAdapterString = ArrayAdapter.CreateFromResource(Activity, Resource.Array.hidden_type_array, Android.Resource.Layout.SimpleSpinnerItem);
            hiddenTypeAdapterString.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _hiddenTypeSpinner.Adapter = hiddenTypeAdapterString;
            
            Container = view.FindViewById<ViewGroup>(Resource.Id.networkConfigurationWiFiView);

            _clientEnableSwitch.CheckedChange += _clientEnableSwitch_CheckedChange;
            _hotspotEnableSwitch.CheckedChange += _hotspotEnableSwitch_CheckedChange;
            _saveConfigurationButton.Click += _saveConfigurationButton_Click;

            // The handler is attached before UpdateUI, so the CheckedChange raised when UpdateUI
            // checks this switch reaches _wifiEnableSwitch_CheckedChange. That handler ignores the
            // change unless the switch reports Pressed.
            _wifiEnableSwitch = view.FindViewById<Switch>(Resource.Id.wifiEnableSwitchView);
            _wifiEnableSwitch.CheckedChange += _wifiEnableSwitch_CheckedChange;

            UpdateUI();
            // Tells the base class that the WiFi settings tab is shown.
            FireSettingsTabSelected(SettingsTab.WiFi);

            return view;

        }

        /// <summary>
        /// Reacts only while the switch reports Pressed, so Checked changes made in code open no
        /// dialog. That includes UpdateUI and the cancel buttons below restoring the old state. The
        /// dialog cannot be dismissed without pressing a button, so every user toggle ends either
        /// confirmed or reverted.
        /// </summary>
        private void _wifiEnableSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs args)
        {
            
            if (((Switch)sender).Pressed == true)
            {
                
                Android.Support.V7.App.AlertDialog.Builder alert;
                if (args.IsChecked == true)
                {
                    
                    alert = new AlertDialog.Builder(Activity, Resource.Style.alertDialogBoxes);
                    alert.SetTitle(GetString(Resource.String.special_function_warning));
                    alert.SetMessage(GetString(Resource.String.wifi_confirm_enabling));
                    alert.SetCancelable(false);
                    // Confirming writes WiFiEnabled, re-enables the function spinner at the stored
                    // FunctionType and raises the interface event right away, without waiting for
                    // the save button.
                    alert.SetPositiveButton(Resource.String.enable, (senderDialog, e) =>
                    {
                        _configuration.WiFiEnabled = true;
                        _functionTypeSpinner.Enabled = true;
                        _functionTypeSpinner.SetSelection((int)_configuration.FunctionType);
                        ((WiFiConfiguration)_configuration).RaiseOnInterfaceEnabled(true);
                    });

                    // Cancelling unchecks the switch again so it matches the unchanged
                    // configuration.
                    alert.SetNegativeButton(Resource.String.cancel, (senderDialog, e) =>
                    {
                        ((Switch)sender).Checked = false;
                    });

                    alert.Create().Show();
                }
                else
                {
                    alert = new AlertDialog.Builder(Activity, Resource.Style.alertDialogBoxes);
                    alert.SetTitle(GetString(Resource.String.special_function_warning));
                    alert.SetMessage(GetString(Resource.String.wifi_confirm_disabling));
                    alert.SetCancelable(false);
                    // Confirming matches UpdateUI's disabled state: the spinner is greyed and set
                    // to position 0, while FunctionType itself is left as it was.
                    alert.SetPositiveButton(Resource.String.disable, (senderDialog, e) =>
                    {
                        _configuration.WiFiEnabled = false;
                        _functionTypeSpinner.Enabled = false;
                        _functionTypeSpinner.SetSelection(0);
                        ((WiFiConfiguration)_configuration).RaiseOnInterfaceEnabled(false);
                    });

                    // Cancelling re-checks the switch so it matches the unchanged configuration.
                    alert.SetNegativeButton(Resource.String.cancel, (senderDialog, e) =>
                    {
                        ((Switch)sender).Checked = true;
                    });

                    alert.Create().Show();
                }
            }
        }
        /// <summary>
        /// Client and hotspot modes exclude each other: checking one unchecks the other. Unchecking
        /// does nothing, so both may be off. The other switch's handler then sees IsChecked false
        /// and stops, so the two handlers do not loop.
        /// </summary>
        private void _clientEnableSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked == true)
            {
                _hotspotEnableSwitch.Checked = false;
            }
        }

        private void _hotspotEnableSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked == true)
            {
                _clientEnableSwitch.Checked = false;
            }
        }
        /// <summary>
        /// Loads the WiFi configuration from the NetworkConfigurationActivity only when none was
        /// set, and the setter then fills the widgets. A null NetworkConfigurations leaves the
        /// configuration null until a later resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (_configuration == null)
                NetworkConfiguration = ((NetworkConfigurationActivity)Activity).NetworkConfigurations?.WiFiConfiguration;

        }
    }
}
