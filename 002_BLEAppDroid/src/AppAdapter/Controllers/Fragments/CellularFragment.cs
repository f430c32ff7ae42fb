/*
 * Shows and edits a cellular network configuration: primary and backup SIM settings (access point,
 * credentials, SIM PIN, authentication type) and a switch for the interface. A configuration
 * arrives through the NetworkConfiguration setter, from the host activity in OnResume or from a
 * caller, and each assignment refills the widgets. OnCreateView refills them as well, so the form
 * ends up filled whichever of the two happens first. The save button copies the widget values back
 * into the same configuration object and raises its save request. The interface switch instead
 * goes through a confirmation dialog and raises a separate interface-enabled notification.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using BLEApp.CrossPlatform.View.Models;
using Mobile.Common.Application.Interfaces;
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class CellularFragment : NetworkConfigurationFragment
    {
        /// <summary>
        /// Null until a configuration is assigned. The save handler checks for null before it uses
        /// this field.
        /// </summary>
        ICellularConfiguration _configuration;

        EditText _apnEditText;
        EditText _userNameEditText;
        EditText _passwordEditText;
        EditText _simPinEditText;
        EditText _backupApnEditText;
        EditText _backupUserNameEditText;
        EditText _backupPasswordEditText;
        EditText _backupSimPinEditText;
        CheckBox _backupSimEnabledCheckBox;
        Switch _enable4gSwitch;

        Spinner _authTypeSpinner;
        Spinner _backupAuthTypeSpinner;

        Button _saveConfigurationButton;

        public override INetworkConfiguration NetworkConfiguration {
            get
            {
                return _configuration;
            }
            set 
            {
                // The cast throws InvalidCastException for a configuration that is not an
                // ICellularConfiguration. Null passes and leaves the form unchanged, because
                // UpdateUI skips a null configuration.
                _configuration = (ICellularConfiguration)value;
                UpdateUI();
            }
        }

        public override INetworkConfiguration NetworkConfigurationDualEthernet { get; set; }

        /// <summary>
        /// Pushes the configuration into the widgets. Each widget is null-checked because the
        /// setter can run before OnCreateView has looked the views up. In that case nothing is
        /// written here, and OnCreateView's own call fills the form later.
        /// </summary>
        private void UpdateUI() 
        {
            
            if(_configuration != null)
            {
                //Fill in info if not null
                if (_apnEditText != null)
                {
                    _apnEditText.Text = _configuration.AccessPointName;
                }

                if (_userNameEditText != null)
                {
                    _userNameEditText.Text = _configuration.Username;
                }

                if (_passwordEditText != null)
                {
                    _passwordEditText.Text = _configuration.Password;
                }

                if (_simPinEditText != null)
                {
                    _simPinEditText.Text = _configuration.SimPin;
                }

                if (_backupApnEditText != null)
                {
                    _backupApnEditText.Text = _configuration.BackupAccessPointName;
                }

                if (_backupUserNameEditText != null)
                {
                    _backupUserNameEditText.Text = _configuration.BackupUsername;
                }

                if (_backupPasswordEditText != null)
                {
                    _backupPasswordEditText.Text = _configuration.BackupPassword;
                }

                if (_backupSimPinEditText != null)
                {
                    _backupSimPinEditText.Text = _configuration.BackupSimPin;
                }

                if (_backupSimEnabledCheckBox != null)
                {
                    _backupSimEnabledCheckBox.Checked = _configuration.BackupSimEnabled;
                }

                if (_enable4gSwitch != null)
                {
                    // Setting Checked here raises CheckedChange when the value changes. The
                    // handler ignores changes made while the switch is not pressed, so no dialog
                    // opens from this assignment.
                    _enable4gSwitch.Checked = _configuration.InterfaceEnabled;
                }

                if(_authTypeSpinner != null)
                {
                    // The enum value is used directly as the spinner index, so the order of the
                    // gprs_auth_type string array has to match GprsPdpAuthenticationType. For
                    // example, an AuthType whose value is 2 selects the third entry.
                    _authTypeSpinner.SetSelection((int)_configuration.AuthType);
                }

                if (_backupAuthTypeSpinner != null)
                {
                    _backupAuthTypeSpinner.SetSelection((int)_configuration.BackupAuthType);
                }
            }
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// With no configuration the click does nothing. Otherwise the form is copied into the
        /// configuration first and only then is the save request raised, so listeners see the
        /// edited values. The raise call needs the object to be the concrete CellularConfiguration
        /// type.
        /// </summary>
        void _saveConfigurationButton_Click(object sender, EventArgs e)
        {
            if (_configuration == null)
            {
                return;
            }
            UpdateConfiguration();
            CellularConfiguration cellConfig = _configuration as CellularConfiguration;
            cellConfig.RaiseOnSaveNetworkConfiguratonRequested();
        }

        /// <summary>
        /// Copies every form field back except the interface switch, which is applied separately
        /// through its confirmation dialog. Spinner positions are cast back to
        /// GprsPdpAuthenticationType, reversing the index mapping in UpdateUI. The widget fields
        /// are used without null checks, so OnCreateView must have run.
        /// </summary>
        void UpdateConfiguration()
        {
            _configuration.AccessPointName = _apnEditText.Text;
            _configuration.Username = _userNameEditText.Text;
            _configuration.Password = _passwordEditText.Text;
            _configuration.SimPin = _simPinEditText.Text;
            _configuration.AuthType = (GprsPdpAuthenticationType)_authTypeSpinner.SelectedItemPosition;
            _configuration.BackupAccessPointName = _backupApnEditText.Text;
            _configuration.BackupUsername = _backupUserNameEditText.Text;
            _configuration.BackupPassword = _backupPasswordEditText.Text;
            _configuration.BackupSimPin = _backupSimPinEditText.Text;
            _configuration.BackupSimEnabled = _backupSimEnabledCheckBox.Checked;
            _configuration.BackupAuthType = (GprsPdpAuthenticationType)_backupAuthTypeSpinner.SelectedItemPosition;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_cellularsettings, container, false);

            _enable4gSwitch = view.FindViewById<Switch>(Resource.Id.enable4gSwitch);
            // The handler is attached before UpdateUI runs at the end of this method, so the
            // Checked assignment there reaches it. The pressed check in the handler keeps that
            // from opening a dialog.
            _enable4gSwitch.CheckedChange += _enable4gSwitch_CheckedChange;
            _apnEditText = view.FindViewById<EditText>(Resource.Id.apnEditText);
            _userNameEditText = view.FindViewById<EditText>(Resource.Id.userNameEditText);
            _passwordEditText = view.FindViewById<EditText>(Resource.Id.passwordEditText);
            _simPinEditText = view.FindViewById<EditText>(Resource.Id.simPinEditText);
            _backupApnEditText = view.FindViewById<EditText>(Resource.Id.backupApnEditText);
            _backupUserNameEditText = view.FindViewById<EditText>(Resource.Id.backupUserNameEditText);
            _backupPasswordEditText = view.FindViewById<EditText>(Resource.Id.backupPasswordEditText);
            _backupSimPinEditText = view.FindViewById<EditText>(Resource.Id.backupSimPinEditText);
            _saveConfigurationButton = view.FindViewById<Button>(Resource.Id.saveCellularBtn);
            _saveConfigurationButton.Click += _saveConfigurationButton_Click;
            _backupSimEnabledCheckBox = view.FindViewById<CheckBox>(Resource.Id.backupSimCheckBox);
            // Takes the progress-bar container from this layout and assigns it to the inherited
            // property.
            Container = view.FindViewById<ViewGroup>(Resource.Id.fragmentProgressBarContainer);
            _authTypeSpinner = SetupStringSpinner(Resource.Id.authTypeSpinner, view, Resource.Array.gprs_auth_type);
            _backupAuthTypeSpinner = SetupStringSpinner(Resource.Id.backupAuthTypeSpinner, view, Resource.Array.gprs_auth_type);
            // Fills the form for a configuration that was assigned before the views existed.
            UpdateUI();
            FireSettingsTabSelected(SettingsTab.Cellular);
            return view;
        }

        void _enable4gSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs args)
        {
            // Only a change made while the switch is pressed opens a dialog. Programmatic changes,
            // such as those from UpdateUI and from the cancel buttons below, fall through.
            if(((Switch)sender).Pressed)
            {
                if(args.IsChecked)
                {
                    //Pop up dialog to let user know that this may take a while to enable 4G
                    AlertDialog.Builder builder = new AlertDialog.Builder(Activity, Resource.Style.Dialog);
                    builder.SetTitle(GetString(Resource.String.generic_warning));
                    builder.SetMessage(GetString(Resource.String.network_config_cellularenabled_warning));
                    // With cancelling turned off, the user has to pick one of the two buttons to
                    // close the dialog. The switch therefore ends up either confirmed or put back.
                    builder.SetCancelable(false);
                    builder.SetPositiveButton(Resource.String.generic_continue, delegate
                    {
                        //Set to true so that change is sent
                        _configuration.InterfaceEnabled = true;
                        // The configuration is updated before the notification is raised, so
                        // listeners read the new state. As in the save handler, this needs a
                        // CellularConfiguration.
                        var cellConfig = _configuration as CellularConfiguration;
                        cellConfig.RaiseOnInterfaceEnabled(true);
                    });
                    // Cancel turns the switch back off. That programmatic change fails the pressed
                    // check above, so no second dialog opens.
                    builder.SetNegativeButton(Resource.String.generic_cancel, delegate
                    {
                        ((Switch)sender).Checked = false;
                    });

                    Dialog dialog = builder.Create();
                    dialog.Show();
                }
                //Going from True to False
                else if(!args.IsChecked)
                {
                    // Mirrors the enable path with the disable warning. Confirming sends false and
                    // cancelling turns the switch back on.
                    AlertDialog.Builder builder = new AlertDialog.Builder(Activity, Resource.Style.Dialog);
                    builder.SetTitle(GetString(Resource.String.generic_warning));
                    builder.SetMessage(GetString(Resource.String.network_config_cellulardisabled_warning));
                    builder.SetCancelable(false);
                    builder.SetPositiveButton(Resource.String.generic_disable, delegate
                    {
                        //Set to false so that change is sent
                        _configuration.InterfaceEnabled = false;
                        var cellConfig = _configuration as CellularConfiguration;
                        cellConfig.RaiseOnInterfaceEnabled(false);
                    });
                    builder.SetNegativeButton(Resource.String.generic_cancel, delegate
                    {
                        ((Switch)sender).Checked = true;
                    });
                    Dialog dialog = builder.Create();
                    dialog.Show();
                }  
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Loads a configuration only while none is held. Later resumes keep the existing
            // object and any edits already copied into it.
            if(_configuration == null)
            {
                 // The host must be a NetworkConfigurationActivity or the cast throws. If its
                 // NetworkConfigurations is null, null is assigned and the form stays as it is.
                 NetworkConfiguration = ((NetworkConfigurationActivity)Activity).NetworkConfigurations?.CellularConfiguration;
            }
        }
    }
}
