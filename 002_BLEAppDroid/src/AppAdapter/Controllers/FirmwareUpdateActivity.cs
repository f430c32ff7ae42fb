/*
 * Android screen for firmware updates: it shows the built-in and web firmware versions and a
 * full-screen progress overlay, plus indicators for device signal, Brirelia site status, Ethernet,
 * Wi-Fi and cellular links. A listener drives it by assigning properties, whose setters store the
 * value and redraw widgets through DeviceIndicatorHelper or a BrireliaIndicatorHelper; button taps
 * come back as events. OnCreate binds the views, requests read access to external storage, and
 * raises OnDidLoad as its last step so listeners find the views bound. The
 * _lastInstallRequestWasCancelled flag links the cancel button to UpdateFinished, which skips the
 * finished dialog after a cancel.
 */
using Android.App;
using Android.Content.PM;
using Mobile.Common.Core;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Android.Widget;
using System;

using BLEApp.Droid.AppAdapter.Utils;
using Android.Content;
using Android;
using BLEApp.CrossPlatform.View.Interfaces.Firmware;
using Android.Support.V7.Widget;
using BLEApp.Droid.Sources.Models;
using BLEApp.CrossPlatform.View.Models;
using Android.Views;
using BLEApp.CrossPlatform.Services;

namespace BLEApp.Droid.AppAdapter.Controllers
{
    [Activity(Label = "@string/firmwareUpdate", Theme = "@style/BLEApp.MaterialTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FirmwareUpdateActivity : BaseActivity, IFirmwareUpdateView
    {
        /// <summary>
        /// Empty means no web version is known; VersionFromWeb keeps the download button disabled
        /// while it is empty.
        /// </summary>
        private string _latestWebVersion = "";

        private string _appBuiltInVersion = "";
        /// <summary>
        /// Passed to RequestPermissions; the same permission is checked in
        /// IsStoragePermissionGranted.
        /// </summary>
        private readonly string[] PermissionsStorage = { Manifest.Permission.ReadExternalStorage };
        private Android.Support.V7.Widget.Toolbar _toolbar;
        private Button _builtinFWVersionReleaseNotesButton;
        private Button _webFWVersionReleaseNotesButton;
        private Button _downloadAndInstallButton;
        private Button _manualUpdateButton;
        private Button _cancelInstallButton;
        private TextView _builtInFWVersionTextView;
        private RelativeLayout _progressView;
        private ProgressBar _updateProgressBar;
        private TextView _progressTextView;
        /// <summary>
        /// Cached result of the last permission check; set to true outright on Android versions
        /// below API 23.
        /// </summary>
        private bool _storagePermissionGranted;
        private AppCompatTextView _deviceNameTextView;
        private TextView _deviceIdTextView;
        private TextView _connectToBrireliaSoftwareTextView;
        private TextView _deviceSignalTextView;
        private ImageView _deviceSignalImageView;
        private DeviceSignalLevel _signalLevel;
        private Android.Widget.ImageView _brireliaStatusImageView;
        private Android.Widget.ImageView _etherStatusImageView;
        private Android.Widget.ImageView _wifiStatusImageView;
        private Android.Widget.ImageView _cellularSignalImageView;
        private TextView _GPRSOperatorText;
        private ImageView _cellularGenerationImageView;
        private TextView _brireliaProgressTextView;

        private LinearLayout _oldArcConItem;
        private BrireliaIndicatorHelper _newBrireliaIndicator;
        /// <summary>
        /// Starts as Unknown and off the primary path. The Ethernet, Wi-Fi and cellular setters
        /// read it, so their effect on the Brirelia indicator depends on the status assigned before
        /// them.
        /// </summary>
        private BLEApp.CrossPlatform.Services.BrireliaSiteStatusExt _brireliaDeviceStatus = new BLEApp.CrossPlatform.Services.BrireliaSiteStatusExt(CrossPlatform.Services.BrireliaSiteStatus.Unknown, false);
        /// <summary>
        /// Set to false by the download-and-install button and to true by the cancel button; read
        /// only by UpdateFinished.
        /// </summary>
        private bool _lastInstallRequestWasCancelled;
        private bool _progressVisible;
        private int _progressPercent;
        private CrossPlatform.Services.BrireliaSiteStatus _brireliaStatus;
        private int _brireliaProgress;
        private EthernetPortState _ethernetStatus;
        private WifiSignalLevelState _wifiStatus;
        private CellularNetworkStatus _cellularStatus;

        public bool ProgressVisible
        {
            get
            {
                return this._progressVisible;
            }
            set
            {
                _progressVisible = value;
                // UpdateUI checks each view for null, so this setter can run before OnCreate binds
                // them.
                this.UpdateUI();
            }
        }
        public int ProgressPercent
        {
            get
            {
                return this._progressPercent;
            }
            set
            {
                _progressPercent = value;
                this.UpdateUI();
            }
        }

        public string DeviceName
        {
            get
            { if (_deviceNameTextView != null)
                {
                    return _deviceNameTextView.Text;
                }
                return "";
            }
            set { _deviceNameTextView.Text = value; }
        }

        public string DeviceId
        {
            get
            { if (_deviceIdTextView != null)
                {
                    return _deviceIdTextView.Text;
                }
                return "";
            }
            set { _deviceIdTextView.Text = value; }
        }

        public string DeviceSignal
        {
            get
            { if (_deviceSignalTextView != null)
                {
                    return _deviceSignalTextView.Text;
                }
                return "";
            }
            set { _deviceSignalTextView.Text = value; }
        }

        public DeviceSignalLevel SignalLevel
        {
            get
            {
                return _signalLevel;
            }
            set
            {
                _signalLevel = value;
                // Both the signal text and the signal image are redrawn from the level.
                DeviceIndicatorHelper.UpdateSignalLevel(this,_signalLevel,_deviceSignalTextView, _deviceSignalImageView);
            }
        }

        public BrireliaSiteStatus BrireliaStatus
        {
            get
            {
                return _brireliaStatus;
            }
            set
            {
                _brireliaStatus = value;
                // Redraws only the status text and image; unlike BrireliaDeviceStatus, it does not
                // touch the primary and backup indicator.
                DeviceIndicatorHelper.UpdateBrireliaDeviceStatus(this, _brireliaStatus, _connectToBrireliaSoftwareTextView, _brireliaStatusImageView);
            }
        }

        public BrireliaSiteStatusExt BrireliaDeviceStatus
        {
            get
            {
                return _brireliaDeviceStatus;
            }
            set
            {
                _brireliaDeviceStatus = value;
                 DeviceIndicatorHelper.UpdateBrireliaDeviceStatus(this, _brireliaDeviceStatus.Status, _connectToBrireliaSoftwareTextView, _brireliaStatusImageView);
                // For example, Online with OnPrimaryPath true makes primary Active and backup
                // Inactive; Online off the primary path swaps them; any other status sets both to
                // Stop.
                UpdateBrireliaConnectionOnlineStatus(_brireliaDeviceStatus.Status == CrossPlatform.Services.BrireliaSiteStatus.Online, _brireliaDeviceStatus.OnPrimaryPath);
            }
        }

        public int BrireliaProgress
        {
            get
            {
                return _brireliaProgress;
            }
            set
            {
                _brireliaProgress = value;
                DeviceIndicatorHelper.UpdateBrireliaProgress(this,_brireliaProgress, _brireliaProgressTextView);
            }
        }

        public EthernetPortState EthernetStatus
        {
            get
            {
                return _ethernetStatus;
            }
            set
            {
                _ethernetStatus = value;
                DeviceIndicatorHelper.UpdateEthernetStatus(_ethernetStatus, _etherStatusImageView);
                // Only an Active port switches the transport indicator to Ethernet; other states
                // keep the previous transport. The online state is recomputed either way.
                if (_ethernetStatus == EthernetPortState.Active)
                    this.UpdateBrireliaConnectionTransport(ArcConnectionTransport.Ether);
                UpdateBrireliaConnectionOnlineStatus(_brireliaDeviceStatus.Status == CrossPlatform.Services.BrireliaSiteStatus.Online, _brireliaDeviceStatus.OnPrimaryPath);
            }
        }

        public WifiSignalLevelState WifiStatus
        {
            get
            {
                return _wifiStatus;
            }
            set
            {
                _wifiStatus = value;
                DeviceIndicatorHelper.UpdateWifiStatusWidget(_wifiStatus, _wifiStatusImageView);
                // Wi-Fi and cellular updates touch the Brirelia indicator only while the site is
                // Online over the backup path. For example, Online, OnPrimaryPath false and a
                // connected Wi-Fi level set the transport to WiFi and mark backup Active.
                if (!_brireliaDeviceStatus.OnPrimaryPath && _brireliaDeviceStatus.Status == BrireliaSiteStatus.Online)
                {
                    // A Not_Connected level keeps the previous transport but still marks the
                    // backup connection active.
                    if(_wifiStatus != WifiSignalLevelState.Not_Connected)
                    this.UpdateBrireliaConnectionTransport(ArcConnectionTransport.WiFi);
                    UpdateBrireliaConnectionOnlineStatus(true, _brireliaDeviceStatus.OnPrimaryPath);
                }
            }
        }

        public CellularNetworkStatus CellularStatus
        {
            get
            {
                return _cellularStatus;
            }
            set
            {
                _cellularStatus = value;
                DeviceIndicatorHelper.UpdateCellularNetGenWidget(this, _cellularStatus, _cellularGenerationImageView);
                DeviceIndicatorHelper.UpdateCellularSignalStrengthWidget(_cellularStatus, _cellularSignalImageView);
                DeviceIndicatorHelper.UpdateCellularOperatorName(_cellularStatus.NetworkOperator, _GPRSOperatorText);
                // Same rule as Wi-Fi with GPRS as the transport; of Wi-Fi and cellular, the one
                // assigned last in a connected state sets the transport.
                if (!_brireliaDeviceStatus.OnPrimaryPath && _brireliaDeviceStatus.Status == BrireliaSiteStatus.Online)
                {
                    if (_cellularStatus.NetworkState != CellularState.NotConnected)
                        this.UpdateBrireliaConnectionTransport(ArcConnectionTransport.GPRS);
                    UpdateBrireliaConnectionOnlineStatus(true, _brireliaDeviceStatus.OnPrimaryPath);
                }
            }
        }

        public string VersionBuiltInApp
        {
            get
            {
                return this._appBuiltInVersion;
            }
            set
            {
                this._appBuiltInVersion = value;
                // Writes the view without a null check, so this setter is only valid after
                // OnCreate.
                this._builtInFWVersionTextView.Text = value;
            }
        }

        public string VersionFromWeb
        {
            get
            {
                return this._latestWebVersion;
            }
            set
            {
                this._latestWebVersion = value;
                // The resource string is a format string that takes the version as its argument.
                // The button is enabled only for a non-empty version; for example, assigning ""
                // disables it.
                this._downloadAndInstallButton.Text = string.Format(Resources.GetString(Resource.String.downloadAndInstallVersion), value);
                this._downloadAndInstallButton.Enabled = !string.IsNullOrEmpty(value);
            }
        }

		public event System.EventHandler OnDidLoad;

		public event System.EventHandler OnManualFirmwareUpdateRequested;

		public event System.EventHandler OnCurrentReleaseNotesRequested;

		public event System.EventHandler OnWebReleaseNotesRequested;

		public event System.EventHandler OnBuiltInReleaseNotesRequested;

		public event System.EventHandler OnDownloadOnlyRequested;

		public event System.EventHandler OnDownloadAndInstallRequested;

        public event System.EventHandler OnInstallCancelRequested;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            this.resetTitle();

			SetContentView(Resource.Layout.FirmwareUpdateLayout);
            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            this._webFWVersionReleaseNotesButton = FindViewById<Button>(Resource.Id.WebVersionReleaseNotes);
            this._webFWVersionReleaseNotesButton.Click += this.WebVersionReleaseNotes_Click;

            this._builtinFWVersionReleaseNotesButton = FindViewById<Button>(Resource.Id.BuiltInReleaseNotes);

            this._builtinFWVersionReleaseNotesButton.Click += this.BuiltInReleaseNotes_Click;

            this._downloadAndInstallButton = (FindViewById<Button>(Resource.Id.DownloadAndInstallButton));
            this._downloadAndInstallButton.Click += this._downloadAndInstallButton_Click;
            // Stays disabled until VersionFromWeb receives a non-empty version.
            this._downloadAndInstallButton.Enabled = false;

            this._manualUpdateButton = (FindViewById<Button>(Resource.Id.ManualUpdateButton));
            this._manualUpdateButton.Click += this._manualUpdateButton_Click;

            this._builtInFWVersionTextView = FindViewById<TextView>(Resource.Id.BuiltInFWVersion);

            this._progressView = FindViewById<RelativeLayout>(Resource.Id.firmwareUpdateFullscreenProgress);
            this._updateProgressBar = FindViewById<ProgressBar>(Resource.Id.firmwareUpdateProgressBar);
            this._progressTextView = FindViewById<TextView>(Resource.Id.firmwareUpdateProgressText);

            _deviceNameTextView = FindViewById<AppCompatTextView>(Resource.Id.deviceName);
            _deviceIdTextView = FindViewById<TextView>(Resource.Id.deviceId);
            _deviceSignalTextView = FindViewById<TextView>(Resource.Id.deviceSignal);
            _deviceSignalImageView = FindViewById<ImageView>(Resource.Id.deviceSignalImage);
            _etherStatusImageView = FindViewById<ImageView>(Resource.Id.ethernetStatus);
            _cellularSignalImageView = FindViewById<ImageView>(Resource.Id.GPRSSignalImage);
            _GPRSOperatorText = FindViewById<TextView>(Resource.Id.GPRSOperatorText);
            _cellularGenerationImageView = FindViewById<ImageView>(Resource.Id.GPRSGenerationImage);
            _connectToBrireliaSoftwareTextView = FindViewById<TextView>(Resource.Id.connectToArcolinkSoftwareTextView);
            _brireliaProgressTextView = FindViewById<TextView>(Resource.Id.brireliaProgressTextView);
            _cancelInstallButton = FindViewById<Button>(Resource.Id.CancelInstallButton);
            this._cancelInstallButton.Click += this._cancelInstallButton_Click;

            _newBrireliaIndicator = new BrireliaIndicatorHelper();
            // The helper is created here, so UpdateBrireliaConnectionOnlineStatus and
            // UpdateBrireliaConnectionTransport do nothing until OnCreate has run this far.
            _newBrireliaIndicator.Init(this);
            if (_oldArcConItem != null)
            {
                _oldArcConItem.Visibility = ViewStates.Gone;
                _newBrireliaIndicator.Visible = true;
            }
            
            // Draws the initial Unknown status and passes -1 as the starting progress, before any
            // listener has assigned values.
            DeviceIndicatorHelper.UpdateBrireliaDeviceStatus(this, _brireliaDeviceStatus.Status, _connectToBrireliaSoftwareTextView, _brireliaStatusImageView);
            DeviceIndicatorHelper.UpdateBrireliaProgress(this, -1, _brireliaProgressTextView);

            this.UpdateUI();

            // request the storage permissions
            if (!this._storagePermissionGranted)
            {
                // On a new instance the cached flag is false, so each OnCreate asks again. force
                // skips the rationale branch and requests directly.
                this.RequestStoragePermission(true);
            }

            // Container is set before OnDidLoad is raised.
            Container = FindViewById<ViewGroup>(Resource.Id.firmware_container);
            this.OnDidLoad?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Shows or hides the progress overlay from _progressVisible and copies _progressPercent to
        /// the bar and text, then redraws the Brirelia status text. Each view is null-checked, so
        /// it can run before the views are bound.
        /// </summary>
        private void UpdateUI()
        {
            if (this._progressView != null)
            {
                this._progressView.Visibility = this._progressVisible ? ViewStates.Visible : ViewStates.Gone;
            }

            if (this._updateProgressBar != null)
            {
                this._updateProgressBar.Progress = this._progressPercent;
            }

            if (this._progressTextView != null)
            {
                // For example, a percent of 42 is inserted into the upgradingPercent format
                // string.
                this._progressTextView.Text = string.Format(Resources.GetString(Resource.String.upgradingPercent), _progressPercent);
            }
            // A null image view is passed, so only the text is redrawn here; the second helper
            // call below then runs on the same text view with _brireliaStatus.
            DeviceIndicatorHelper.UpdateBrireliaDeviceStatus(this, _brireliaDeviceStatus.Status, _connectToBrireliaSoftwareTextView, null);
            if(_connectToBrireliaSoftwareTextView != null)
                DeviceIndicatorHelper.UpdateBrireliaStatus(this, _brireliaStatus, _connectToBrireliaSoftwareTextView);
        }

        private void WebVersionReleaseNotes_Click(object sender, System.EventArgs e)
        {
            this.OnWebReleaseNotesRequested?.Invoke(this, new System.EventArgs());
        }

        private void BuiltInReleaseNotes_Click(object sender, System.EventArgs e)
        {
            this.OnBuiltInReleaseNotesRequested?.Invoke(this, new System.EventArgs());
        }

        private void _downloadAndInstallButton_Click(object sender, System.EventArgs e)
        {
            // Clearing the flag lets the next UpdateFinished show its dialog.
            _lastInstallRequestWasCancelled = false;
            this.OnDownloadAndInstallRequested?.Invoke(this, new System.EventArgs());
        }

        private void _manualUpdateButton_Click(object sender, System.EventArgs e)
        {
            this.OnManualFirmwareUpdateRequested?.Invoke(this, new System.EventArgs());
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        protected void RequestStoragePermission(bool force = false)
        {
            // Runtime permission checks exist from API 23; below that, permissions come from the
            // manifest at install, so the flag is just set to true.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                // Also refreshes _storagePermissionGranted as a side effect.
                if (!this.IsStoragePermissionGranted())
                {
                    if (force)
                    {
                        // Request code 0 identifies this request in the permission result.
                        this.RequestPermissions(this.PermissionsStorage, 0);
                    }
                    else if (this.ShouldShowRequestPermissionRationale(Manifest.Permission.ReadExternalStorage))
                    {
                        // When Android says a rationale should be shown, an explanation dialog is
                        // shown instead of asking again.
                        IDialog dialog = AppCore.Instance.Dialog;
                        DialogParams parms = new DialogParams()
                        {
                            PositiveButton = DialogResult.OK,
                            Title = AppCore.Utils.GetLocalizedString(LocalizedStringKey.StoragePermissionDeniedTitle),
                            Message = AppCore.Utils.GetLocalizedString(LocalizedStringKey.StoragePermissionDeniedInfo),
                        };
                        dialog.Show(parms);
                    }
                    else
                    {
                        this.RequestPermissions(this.PermissionsStorage, 0);
                    }
                 }
            }
            else
            {
                this._storagePermissionGranted = true;
            }
        }
        protected bool IsStoragePermissionGranted()
        {
            // Caches the result so later code can read _storagePermissionGranted without checking
            // again.
            this._storagePermissionGranted = this.CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted;
            return this._storagePermissionGranted;
        }

        private void _cancelInstallButton_Click(object sender, EventArgs e)
        {
            // The flag is set before the event, so an UpdateFinished raised from that event
            // already sees the cancel.
            _lastInstallRequestWasCancelled = true;
            this.OnInstallCancelRequested?.Invoke(this, new EventArgs());
        }
        protected void UpdateBrireliaConnectionOnlineStatus(bool online, bool onPrimary)
        {
            // Property setters can run before OnCreate creates the helper; the null check makes
            // those calls do nothing.
            if (_newBrireliaIndicator != null)
            {
                if (online)
                {
                    if (onPrimary)
                    {
                        _newBrireliaIndicator.PrimaryConnectionState = BrireliaIndicatorHelper.ConnectionState.Active;
                        _newBrireliaIndicator.BackupConnectionState = BrireliaIndicatorHelper.ConnectionState.Inactive;
                    }
                    else
                    {
                        _newBrireliaIndicator.PrimaryConnectionState = BrireliaIndicatorHelper.ConnectionState.Inactive;
                        _newBrireliaIndicator.BackupConnectionState = BrireliaIndicatorHelper.ConnectionState.Active;
                    }
                }
                else
                {
                    _newBrireliaIndicator.PrimaryConnectionState = BrireliaIndicatorHelper.ConnectionState.Stop;
                    _newBrireliaIndicator.BackupConnectionState = BrireliaIndicatorHelper.ConnectionState.Stop;
                }
              
            }
        }

        protected void UpdateBrireliaConnectionTransport(ArcConnectionTransport connectionTransport)
        {
            if (_newBrireliaIndicator != null)
            {
                // Each known transport maps to one indicator connection; a value matching no case
                // leaves ActiveConnection as it was.
                switch (connectionTransport)
                {
                    case ArcConnectionTransport.Unknown:
                        _newBrireliaIndicator.ActiveConnection = BrireliaIndicatorHelper.BrireliaConnection.noConnection;
                        break;
                    case ArcConnectionTransport.Ether:
                        _newBrireliaIndicator.ActiveConnection = BrireliaIndicatorHelper.BrireliaConnection.ConnectedViaEthernet;
                        break;
                    case ArcConnectionTransport.GPRS:
                        _newBrireliaIndicator.ActiveConnection = BrireliaIndicatorHelper.BrireliaConnection.ConnectedViaGPRS;
                        break;
                    case ArcConnectionTransport.WiFi:
                        _newBrireliaIndicator.ActiveConnection = BrireliaIndicatorHelper.BrireliaConnection.ConnectedViaWiFi;
                        break;
                }
            }
        }

        public void UpdateFinished()
        {
            // The finished dialog appears only if the last install request was not cancelled. The
            // flag is not reset here, so it holds until the next download-and-install click.
            if (!_lastInstallRequestWasCancelled)
            {
                IDialog dialog = AppCore.Instance.Dialog;
                DialogParams parms = new DialogParams()
                {
                    PositiveButton = DialogResult.OK,
                    Title = GetString(Resource.String.update_finished_title),
                    Message = GetString(Resource.String.update_finished_info),
                    Icon = DialogParams.DialogIcon.Info
                };
                dialog.Show(parms);
            }

        }
    }
}
