/*
 * Edits three network paths of a Brirelia configuration (primary, secondary and primary 2), each
 * with a hostname, port, transport layer, protocol and type identifier. The configuration arrives
 * through the NetworkConfiguration setter, either from outside or from OnResume, and UpdateUI
 * copies it into the widgets. The setter may run before OnCreateView has found the widgets, so
 * both the setter and OnCreateView call UpdateUI, and every widget access there is null-guarded.
 * Each path has its own save button, whose handler copies that path's widgets back into the
 * configuration and raises a save request on the concrete configuration model. Spinner positions
 * stand directly for enum values in both directions.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using BLEApp.Droid.AppAdapter.Controllers.Fragments;
using LORVEVIK.Embedded.Messaging.S1000;
using System;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class BrireliaFragment : NetworkConfigurationFragment
    {
        /// <summary>
        /// The configuration being edited. It is null until the setter or OnResume provides one,
        /// and every save handler returns at once while it is null.
        /// </summary>
        private IBrireliaConfiguration _configuration;

        /// <summary>
        /// Widgets for the three paths are found in OnCreateView and stay null until then, which is
        /// why UpdateUI checks each one before use.
        /// </summary>
        private EditText _primaryHostnameEditText;
        private EditText _primaryPortEditText;
        private EditText _secondaryHostnameEditText;
        private EditText _secondaryPortEditText;
        private EditText _primary2HostnameEditText;
        private EditText _primary2PortEditText;
        private Button _savePrimaryConfigurationButton;
        private Button _saveSecondaryConfigurationButton;
        private Button _savePrimary2ConfigurationButton;
        private Spinner _primaryTransportSpinner;
        private Spinner _primaryProtocolSpinner;
        private Spinner _primaryTypeIdentifierSpinner;
        private Spinner _secondaryTransportSpinner;
        private Spinner _secondaryProtocolSpinner;
        private Spinner _secondaryTypeIdentifierSpinner;
        private Spinner _primary2TransportSpinner;
        private Spinner _primary2ProtocolSpinner;
        private Spinner _primary2TypeIdentifierSpinner;
        /// <summary>
        /// Setting casts the value to IBrireliaConfiguration, so an object that does not implement
        /// it throws InvalidCastException. Null is stored and leaves the widgets as they are. The
        /// getter returns the same object the save handlers write into.
        /// </summary>
        public override INetworkConfiguration NetworkConfiguration
        {
            get
            {
                return _configuration;
            }
            set
            {
                _configuration = (IBrireliaConfiguration)value;
                UpdateUI();
            }
        }

        public override INetworkConfiguration NetworkConfigurationDualEthernet { get; set; }

        /// <summary>
        /// Pushes the stored configuration into whichever widgets exist. Enum values are cast to
        /// int and used as spinner positions: a TransportLayer with numeric value 1 selects the
        /// second entry of transport_type_array. The order of each array resource must therefore
        /// match its enum.
        /// </summary>
        private void UpdateUI()
        {
            if (_configuration != null)
            {
                // Primary UI Items
                if (_primaryHostnameEditText != null)
                    _primaryHostnameEditText.Text = _configuration.PrimaryPath.Hostname;
                if (_primaryPortEditText != null)
                    _primaryPortEditText.Text = _configuration.PrimaryPath.PortNumber.ToString();
                if (_primaryTransportSpinner != null)
                    _primaryTransportSpinner.SetSelection((int)_configuration.PrimaryPath.TransportLayer);
                if (_primaryProtocolSpinner != null)
                    _primaryProtocolSpinner.SetSelection((int)_configuration.PrimaryPath.Protocol);
                if (_primaryTypeIdentifierSpinner != null)
                    _primaryTypeIdentifierSpinner.SetSelection((int)_configuration.PrimaryPath.TypeIdentifier);

                //Secondary UI Items
                if (_secondaryHostnameEditText != null)
                    _secondaryHostnameEditText.Text = _configuration.SecondaryPath.Hostname;
                if (_secondaryPortEditText != null)
                    _secondaryPortEditText.Text = _configuration.SecondaryPath.PortNumber.ToString();
                if (_secondaryTransportSpinner != null)
                    _secondaryTransportSpinner.SetSelection((int)_configuration.SecondaryPath.TransportLayer);
                if (_secondaryProtocolSpinner != null)
                    _secondaryProtocolSpinner.SetSelection((int)_configuration.SecondaryPath.Protocol);
                if (_secondaryTypeIdentifierSpinner != null)
                    _secondaryTypeIdentifierSpinner.SetSelection((int)_configuration.SecondaryPath.TypeIdentifier);

                //Primary2 UI Items
                if (_primary2HostnameEditText != null)
                    _primary2HostnameEditText.Text = _configuration.Primary2Path.Hostname;
                if (_primary2PortEditText != null)
                    _primary2PortEditText.Text = _configuration.Primary2Path.PortNumber.ToString();
                if (_primary2TransportSpinner != null)
                    _primary2TransportSpinner.SetSelection((int)_configuration.Primary2Path.TransportLayer);
                if (_primary2ProtocolSpinner != null)
                    _primary2ProtocolSpinner.SetSelection((int)_configuration.Primary2Path.Protocol);
                if (_primary2TypeIdentifierSpinner != null)
                    _primary2TypeIdentifierSpinner.SetSelection((int)_configuration.Primary2Path.TypeIdentifier);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view
            // itself.
            var view = inflater.Inflate(Resource.Layout.fragment_network_configuration_brirelia360, container, false);

            _primaryHostnameEditText = view.FindViewById<EditText>(Resource.Id.primaryHostNameEditText);
            _primaryPortEditText = view.FindViewById<EditText>(Resource.Id.primaryPortNumberEditText);
            // Each spinner is built by the base class's SetupStringSpinner from the named string
            // array. The same three arrays serve all three paths, so a given position means the
            // same enum value on every path.
            _primaryTransportSpinner = SetupStringSpinner(Resource.Id.primaryTransportLayerSpinner, view, Resource.Array.transport_type_array);
            _primaryProtocolSpinner = SetupStringSpinner(Resource.Id.primaryPackageProtocolSpinner, view, Resource.Array.package_protocol_array);
            _primaryTypeIdentifierSpinner = SetupStringSpinner(Resource.Id.primaryTypeIdentifierSpinner, view, Resource.Array.type_identifier_array);

            _secondaryHostnameEditText = view.FindViewById<EditText>(Resource.Id.secondaryHostNameEditText);
            _secondaryPortEditText = view.FindViewById<EditText>(Resource.Id.secondaryPortNumberEditText);
            _secondaryTransportSpinner = SetupStringSpinner(Resource.Id.secondaryTransportLayerSpinner, view, Resource.Array.transport_type_array);
            _secondaryProtocolSpinner = SetupStringSpinner(Resource.Id.secondaryPackageProtocolSpinner, view, Resource.Array.package_protocol_array);
            _secondaryTypeIdentifierSpinner = SetupStringSpinner(Resource.Id.secondaryTypeIdentifierSpinner, view, Resource.Array.type_identifier_array);

            _primary2HostnameEditText = view.FindViewById<EditText>(Resource.Id.primary2HostNameEditText);
            _primary2PortEditText = view.FindViewById<EditText>(Resource.Id.primary2PortNumberEditText);
            _primary2TransportSpinner = SetupStringSpinner(Resource.Id.primary2TransportLayerSpinner, view, Resource.Array.transport_type_array);
            _primary2ProtocolSpinner = SetupStringSpinner(Resource.Id.primary2PackageProtocolSpinner, view, Resource.Array.package_protocol_array);
            _primary2TypeIdentifierSpinner = SetupStringSpinner(Resource.Id.primary2TypeIdentifierSpinner, view, Resource.Array.type_identifier_array);


            // Each path saves on its own. A click writes only that path's widgets into the
            // configuration and leaves the other two paths' stored values as they were, even if
            // their widgets were edited.
            _savePrimaryConfigurationButton = view.FindViewById<Button>(Resource.Id.savePrimaryConfigurationButton);
            _savePrimaryConfigurationButton.Click += _savePrimaryConfigurationButton_Click;

            _saveSecondaryConfigurationButton = view.FindViewById<Button>(Resource.Id.saveSecondaryConfigurationButton);
            _saveSecondaryConfigurationButton.Click += _saveSecondaryConfigurationButton_Click;

            _savePrimary2ConfigurationButton = view.FindViewById<Button>(Resource.Id.savePrimary2ConfigurationButton);
            _savePrimary2ConfigurationButton.Click += SavePrimary2ConfigurationButton_Click;

            Container = view.FindViewById<ViewGroup>(Resource.Id.networkConfigurationWiFiView);

            // Fills the new widgets from a configuration that was set before they existed. If none
            // is set yet, OnResume supplies one and the setter fills them then.
            UpdateUI();
            // Tells the base class that the CMS settings tab is the one shown.
            FireSettingsTabSelected(SettingsTab.CMS);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Loads a configuration only when none was set, so one assigned earlier is kept. The
            // Activity must be a NetworkConfigurationActivity or the cast throws. If
            // NetworkConfigurations is null, the ?. yields null, nothing is shown, and the next
            // resume tries again.
            if (_configuration == null)
                NetworkConfiguration = ((NetworkConfigurationActivity)Activity).NetworkConfigurations?.BrireliaConfiguration;

        }

        /// <summary>
        /// Copies the primary widgets into PrimaryPath. An empty port field leaves the stored
        /// PortNumber unchanged; otherwise the text is parsed as an int, so "8080" becomes 8080.
        /// Transport layer and type identifier are cast through Byte, and protocol is cast straight
        /// from the int position. This reverses UpdateUI, so spinner position 2 becomes enum value
        /// 2.
        /// </summary>
        private void UpdatePrimaryConfiguration()
        {
            _configuration.PrimaryPath.Hostname = _primaryHostnameEditText.Text;
            if (_primaryPortEditText.Text.Length > 0)
                _configuration.PrimaryPath.PortNumber = Int32.Parse(_primaryPortEditText.Text);
            _configuration.PrimaryPath.TransportLayer = (ArcTransportLayerType)(Byte)(_primaryTransportSpinner.SelectedItemPosition);
            _configuration.PrimaryPath.Protocol = (ArcProtocolType)(_primaryProtocolSpinner.SelectedItemPosition);
            _configuration.PrimaryPath.TypeIdentifier = (ArcTypeIdentifier)(Byte)_primaryTypeIdentifierSpinner.SelectedItemPosition;
        }
        /// <summary>
        /// Same steps as UpdatePrimaryConfiguration, applied to SecondaryPath and the secondary
        /// widgets.
        /// </summary>
        private void UpdateSecondaryConfiguration()
        {
            _configuration.SecondaryPath.Hostname = _secondaryHostnameEditText.Text;
            if (_secondaryPortEditText.Text.Length > 0)
                _configuration.SecondaryPath.PortNumber = Int32.Parse(_secondaryPortEditText.Text);
            _configuration.SecondaryPath.TransportLayer = (ArcTransportLayerType)(Byte)_secondaryTransportSpinner.SelectedItemPosition;
            _configuration.SecondaryPath.Protocol = (ArcProtocolType)(_secondaryProtocolSpinner.SelectedItemPosition);
            _configuration.SecondaryPath.TypeIdentifier = (ArcTypeIdentifier)(Byte)_secondaryTypeIdentifierSpinner.SelectedItemPosition;
        }

        /// <summary>
        /// Same steps as UpdatePrimaryConfiguration, applied to Primary2Path and the primary 2
        /// widgets.
        /// </summary>
        private void UpdatePrimary2Configuration()
        {
            _configuration.Primary2Path.Hostname = _primary2HostnameEditText.Text;
            if (_primary2PortEditText.Text.Length > 0)
                _configuration.Primary2Path.PortNumber = Int32.Parse(_primary2PortEditText.Text);
            _configuration.Primary2Path.TransportLayer = (ArcTransportLayerType)(Byte)_primary2TransportSpinner.SelectedItemPosition;
            _configuration.Primary2Path.Protocol = (ArcProtocolType)(_primary2ProtocolSpinner.SelectedItemPosition);
            _configuration.Primary2Path.TypeIdentifier = (ArcTypeIdentifier)(Byte)_primary2TypeIdentifierSpinner.SelectedItemPosition;
        }

        /// <summary>
        /// Stores the primary path and raises the primary save request with 1. The primary 2
        /// handler raises the same request with 2, so the number tells the listener which primary
        /// path to save. The cast requires the configuration to be the concrete
        /// BrireliaConfiguration model.
        /// </summary>
        private void _savePrimaryConfigurationButton_Click(object sender, EventArgs e)
        {
            if (_configuration == null)
                return;
            UpdatePrimaryConfiguration();
            ((CrossPlatform.View.Models.BrireliaConfiguration)_configuration).RaiseOnSavePrimaryNetworkConfiguratonRequested(1);
        }
        /// <summary>
        /// The secondary path has its own save request, which takes no path number.
        /// </summary>
        private void _saveSecondaryConfigurationButton_Click(object sender, EventArgs e)
        {
            if (_configuration == null)
                return;
            UpdateSecondaryConfiguration();
            ((CrossPlatform.View.Models.BrireliaConfiguration)_configuration).RaiseOnSaveSecondaryNetworkConfiguratonRequested();
        }
        /// <summary>
        /// Reuses the primary save request and passes 2 to select Primary2Path.
        /// </summary>
        private void SavePrimary2ConfigurationButton_Click(object sender, EventArgs e)
        {
            if (_configuration == null)
                return;
            UpdatePrimary2Configuration();
            ((CrossPlatform.View.Models.BrireliaConfiguration)_configuration).RaiseOnSavePrimaryNetworkConfiguratonRequested(2/* PRIMARY 2  */);
        }
    }
}
