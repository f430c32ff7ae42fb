/*
 * Implements a device-selection screen as an Android activity behind the IDeviceSelectionView
 * interface: it shows a list of devices with a count and turns user actions into events for an
 * outside listener. OnCreate binds the views and raises OnDidLoad, and after that the Devices
 * property is assigned to fill the list. Tapping a row stores that device's name and MAC address
 * and shows a confirmation dialog whose positive button raises OnDeviceConnectRequested with them.
 * Pull-to-refresh raises OnDeviceListRefreshRequested, and the scan button runs a QR-only barcode
 * scan whose text is passed out through OnJalvemexBarCodeRecognized.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.Droid.AppAdapter.Controllers.Adapters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Views;
using ZXing.Mobile;
using ZXing;
using System.Collections;
using Plugin.CurrentActivity;
using Android.Views.Animations;

namespace BLEApp.Droid.AppAdapter.Controllers
{
    [Activity(Label = "", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/BLEApp.MaterialTheme")]
    public class DeviceSelectScreen : BaseActivity, IDeviceSelectionView
    {
        public event EventHandler OnDidLoad;
        public event EventHandler<DeviceConnectionProperties>  OnDeviceConnectRequested;
        public event EventHandler OnDeviceListRefreshRequested;
        public event EventHandler<string> OnJalvemexBarCodeRecognized;
        public event EventHandler OnScanBarCodeRequested;

        IList<IDeviceViewItem> _devices;
        /// <summary>
        /// Assigning a list replaces the whole adapter and updates the count label, so the screen
        /// always reflects the latest list. Null is ignored and keeps the previous list. The setter
        /// touches views bound in OnCreate, so it only works after OnCreate has run.
        /// </summary>
        public IList<IDeviceViewItem> Devices { 
            get
            {
                return _devices;
            } 
            set {
                if(value == null ) 
                {
                    return;
                }
                _devices = value;
                deviceCountTextView.Text = string.Format(GetString(Resource.String.deviceCount), _devices.Count);
                DeviceListAdapter adapter = new DeviceListAdapter(_devices, this);
                lvdevices.Adapter = adapter;
            } 
        }

        string _selectedDeviceName;
        string _selectedDeviceMacAddr;


        Android.Support.V7.Widget.Toolbar _toolbar;
        TextView _toolbarTitleTextView;
        Button _buttonScan;
        ListView lvdevices;
        TextView deviceCountTextView;
        SwipeRefreshLayout _swiperefresh;
        bool _scanning = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.device_select_screen);

            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.id_toolbar);
            SetSupportActionBar(_toolbar);

            _toolbarTitleTextView = FindViewById<TextView>(Resource.Id.id_toolbar_title);
            _toolbarTitleTextView.Text = GetString(Resource.String.devices);

            lvdevices = FindViewById<ListView>(Resource.Id.lvdevices);
            // The list starts with no adapter and a count of 0 until Devices is first assigned.
            lvdevices.Adapter = null;
            lvdevices.ItemClick += deviceListItemClickListener;

            deviceCountTextView = FindViewById<TextView>(Resource.Id.deviceCount);
            deviceCountTextView.Text = string.Format(GetString(Resource.String.deviceCount), 0);

            _swiperefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefresh);
            _swiperefresh.SetColorSchemeResources(
                Resource.Color.colorAccent,
                Resource.Color.colorAccent,
                Resource.Color.colorAccent);
            // The Java refresh callback is bridged into a C# event, which is handled here.
            DeviceSwipeRefreshListener listener = new DeviceSwipeRefreshListener();
            listener.OnRefreshDeviceList += SwipeRefreshListener_OnRefreshDeviceList;
            _swiperefresh.SetOnRefreshListener(listener);

            _buttonScan = FindViewById<Button>(Resource.Id.scan);
            _buttonScan.Click += _buttonScan_Click;

            Container = FindViewById<ViewGroup>(Resource.Id.each_screen_container);
            // Raised last so that listeners reacting to it (for example by setting Devices) find
            // every view already bound.
            OnDidLoad?.Invoke(this, new EventArgs());
        }

        async void _buttonScan_Click(object btnSender, EventArgs btnArgs)
        {
            // Ignores further taps while a scan is still being awaited, so only one scanner runs
            // at a time. The flag is cleared at the end of this method.
            if(_scanning)
            {
                return;
            }
            _scanning = true;
            
            OnScanBarCodeRequested?.Invoke(this, new EventArgs());
            MobileBarcodeScanner.Initialize(Application);

            MobileBarcodeScanner scanner = new ZXing.Mobile.MobileBarcodeScanner()
            {
                UseCustomOverlay = true
            };

            var opts = new MobileBarcodeScanningOptions();
            // Only QR codes are recognised.
            opts.PossibleFormats = new List<BarcodeFormat>()
            {
                BarcodeFormat.QR_CODE
            };

            View customOverlay = LayoutInflater.Inflate(Resource.Layout.scanner_overlay_layout, null);
            ImageView scannerBar = customOverlay.FindViewById<ImageView>(Resource.Id.scanner_bar);
            scannerBar.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.mobilebarcode_scanner_line_move_vertically));
            Button flashButton = customOverlay.FindViewById<Button>(Resource.Id.flash_button);
            // Toggles the torch, then reads IsTorchOn to label the button with the action the next
            // tap will perform.
            flashButton.Click += (sender, e) =>
            {
                scanner.ToggleTorch();
                if (scanner.IsTorchOn)
                {
                    flashButton.Text = GetString(Resource.String.flash_button_flash_off);
                }
                else
                {
                    flashButton.Text = GetString(Resource.String.flash_button_flash_on);
                }
            };

            scanner.CustomOverlay = customOverlay;

            //Start scanning
            var result = await scanner.Scan(opts);

            // After the scanner closes, polls every 100 ms until the activity reported by
            // CrossCurrentActivity matches the one BLEApplication.Instance holds. Only then are
            // the toast shown and the event raised.
            while(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity != BLEApplication.Instance.CurrentActivity)
            {
                await Task.Delay(100);
            }

            // A cancelled scan (null result) or an empty text raises nothing; either way the busy
            // flag is still cleared.
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                Toast.MakeText(this, "QR code: " + result.Text, ToastLength.Long).Show();

                OnJalvemexBarCodeRecognized?.Invoke(this, result.Text);
            }
            _scanning = false;
        }

        void SwipeRefreshListener_OnRefreshDeviceList(object sender, EventArgs e)
        {
            // The spinner is hidden at once, before the listener handles the request, so it does
            // not wait for the list to reload.
            _swiperefresh.Refreshing = false;
            OnDeviceListRefreshRequested?.Invoke(this, e);
        }

        private void deviceListItemClickListener(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The cast relies on the adapter being the DeviceListAdapter set by Devices. A click
            // can only occur once rows exist, so the adapter is no longer null.
            IDeviceViewItem selectedDevice = ((DeviceListAdapter)lvdevices.Adapter)[e.Position];
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(this);
            builder.SetTitle(string.Format(GetString(Resource.String.connect), selectedDevice.Name));
            builder.SetMessage(string.Format(GetString(Resource.String.connectMessage), selectedDevice.Name));
            builder.SetNegativeButton(GetString(Resource.String.cancel), onCancel);
            builder.SetPositiveButton(GetString(Resource.String.connect), onOK);
            Android.Support.V7.App.AlertDialog dialog = builder.Create();
            dialog.Show();

            // The selection is kept in fields because the dialog callbacks receive only the
            // dialog, not the tapped item. Each click overwrites the fields, so the last row
            // tapped is the one used.
            _selectedDeviceName = selectedDevice.Name;
            _selectedDeviceMacAddr = selectedDevice.MacAddress;
        }

        void showLoginAlert()
        {
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(this);
            builder.SetTitle(Resource.String.connect);
            // Inflates the login layout into the dialog; onLoginOK later reads its fields back by
            // id.
            builder.SetView(Resource.Layout.loginLayout);

            builder.SetNegativeButton(GetString(Resource.String.cancel), onLoginCancel);
            builder.SetPositiveButton(GetString(Resource.String.connect), onLoginOK);
            Android.Support.V7.App.AlertDialog dialog = builder.Create();
            dialog.Show();
        }

        void onLoginOK(object sender, DialogClickEventArgs e)
        {
            // The sender is the dialog itself, so the credential fields are looked up within its
            // inflated login layout.
            string userId = ((EditText)((Android.Support.V7.App.AlertDialog)sender).FindViewById(Resource.Id.sip_login)).Text;
            string userPassword = ((EditText)((Android.Support.V7.App.AlertDialog)sender).FindViewById(Resource.Id.sip_password)).Text;

            // Combines the credentials with the device remembered from the last row click.
            DeviceConnectionProperties props = new DeviceConnectionProperties()
            {
                Name = _selectedDeviceName,
                UserId = userId,
                UserPassword = userPassword,
                MacAddress = _selectedDeviceMacAddr
            };

            OnDeviceConnectRequested?.Invoke(this, props);
        }
        /// <summary>
        /// Nothing to do: the dialog closes on its own after any button press.
        /// </summary>
        void onLoginCancel(object sender, DialogClickEventArgs e)
        {
        }
        void onOK(object sender, DialogClickEventArgs e)
        {
            // Connects without credentials; UserId and UserPassword keep their default values.
            DeviceConnectionProperties props = new DeviceConnectionProperties()
            {
                Name = _selectedDeviceName,
                MacAddress = _selectedDeviceMacAddr
            };

            OnDeviceConnectRequested?.Invoke(this, props);
        }

        void onCancel(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Derives from Java.Lang.Object so the instance can be handed to the Java
        /// SwipeRefreshLayout as its listener. OnRefresh simply raises the C# event.
        /// </summary>
        class DeviceSwipeRefreshListener : Java.Lang.Object, SwipeRefreshLayout.IOnRefreshListener
        {
            public event EventHandler OnRefreshDeviceList;
            public void OnRefresh()
            {
                OnRefreshDeviceList?.Invoke(this, new EventArgs());
            }
        }


    }
}
