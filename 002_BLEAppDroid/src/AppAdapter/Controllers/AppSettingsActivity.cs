/*
 * Android screen for app settings: it shows the app's version name, an inactivity disconnect
 * timeout and a language picker, and reports user edits through events. OnCreate binds the views,
 * fills the spinner from the languages_array resource, draws the current field values, then raises
 * OnDidLoad so a listener can assign CurrentLanguage and InactivityDisconnectTimeout, whose
 * setters redraw the views. The timeout is edited in a number-picker dialog. A language change
 * must be confirmed in a dialog before OnAppSettingsUpdated fires and a "BLEApp.Language.Changed"
 * broadcast is sent.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Support.V7.Widget;
using System;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;

namespace BLEApp.Droid.AppAdapter.Controllers
{
    [Activity(Label = "@string/app_settings", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/BLEApp.MaterialTheme", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AppSettingsActivity : BaseActivity, IAppSettingsView
    {
        private Android.Support.V7.Widget.Toolbar _toolbar;

        private Android.Widget.TextView _disconnectTimeoutTextView;

        private Android.Widget.TextView _bleSetupBuildVersionTextView;

        private Android.Widget.LinearLayout _disconnectTimeoutLayout;

        private Android.Widget.Spinner _languageSpinner;

        /// <summary>
        /// The spinner position is cast straight to Language and back, so the enum values must
        /// follow the item order of languages_array.
        /// </summary>
        private Language _language;

        private int _inactivityDisconnectTimeout;

        public event EventHandler OnDidLoad;

        public event EventHandler OnAppSettingsUpdated;

        public Language CurrentLanguage
        {
            get { return _language; }
            // _language is assigned before SetSelection, so any ItemSelected that the selection
            // raises sees a position equal to _language and opens no dialog.
            set { _language = value; UpdateLanguageUI(); }
        }

        public int InactivityDisconnectTimeout
        {
            get { return _inactivityDisconnectTimeout; }
            // Before OnCreate the views are null, and UpdateDisconnectTimeoutUI skips them; the
            // value is drawn later by UpdateUI.
            set { _inactivityDisconnectTimeout = value; UpdateDisconnectTimeoutUI(); }
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.resetTitle();

            SetContentView(Resource.Layout.AppSettingsLayout);
            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _bleSetupBuildVersionTextView = FindViewById<TextView>(Resource.Id.bleSetupBuildVersion);
            _disconnectTimeoutTextView = FindViewById<TextView>(Resource.Id.disconnectTimeoutText);
            _disconnectTimeoutLayout = FindViewById<LinearLayout>(Resource.Id.disconnectTimeoutItem);
            _disconnectTimeoutLayout.Click += _disconnectTimeoutLayout_Click;

            _languageSpinner = FindViewById<Spinner>(Resource.Id.language_spinner);
            ArrayAdapter<Java.Lang.ICharSequence> adapter = ArrayAdapter<Java.Lang.ICharSequence>.CreateFromResource(this, BLEApp.Droid.Resource.Array.languages_array, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _languageSpinner.Adapter = adapter;
            // The handler ignores positions equal to _language, so selections made by code, such
            // as UpdateLanguageUI, do not open the confirmation dialog.
            _languageSpinner.ItemSelected += _languageSpinner_ItemSelected;

            // Runs before OnDidLoad, so until a listener assigns values the views show the field
            // defaults, for example a timeout of 0.
            this.UpdateUI();

            this.OnDidLoad?.Invoke(this, new EventArgs());
        }

        private void UpdateUI()
        {
            if (_bleSetupBuildVersionTextView != null)
            {
                // Flags 0 ask for no extra package data; only VersionName is read.
                _bleSetupBuildVersionTextView.Text = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName;
            }

            this.UpdateDisconnectTimeoutUI();
            this.UpdateLanguageUI();
        }

        private void UpdateDisconnectTimeoutUI()
        {
            if (_disconnectTimeoutTextView != null)
                _disconnectTimeoutTextView.Text = _inactivityDisconnectTimeout.ToString();
        }

        private void UpdateLanguageUI()
        {
            if (_languageSpinner != null)
            {
                // For example, a Language value of 2 selects the third spinner item.
                _languageSpinner.SetSelection((int)_language);
            }
        }

        private void _disconnectTimeoutLayout_Click(object sender, EventArgs e)
        {

            AlertDialog.Builder NumbPickerDialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
            View alertLayout = LayoutInflater.Inflate(Resource.Layout.number_picker_layout, null);
            alertLayout.FindViewById<TextView>(Resource.Id.disconnect_timeout).Text = GetString(Resource.String.disconnectTimeoutExplanation);
            NumberPicker numberPicker = alertLayout.FindViewById<NumberPicker>(Resource.Id.number_picker);
            // The picker allows 1 to 100 and starts at the stored timeout.
            numberPicker.MinValue = 1;
            numberPicker.MaxValue = 100;
            numberPicker.Value = _inactivityDisconnectTimeout;
            numberPicker.WrapSelectorWheel = false;

            NumbPickerDialog.SetView(alertLayout);
            NumbPickerDialog.SetPositiveButton(GetString(Resource.String.ok), new EventHandler<DialogClickEventArgs>((dialogSender, args) => {
                // Only OK writes the value back; closing the dialog any other way leaves the
                // timeout unchanged. The field is written directly rather than through the
                // property, so the view is refreshed explicitly after the event.
                _inactivityDisconnectTimeout = numberPicker.Value;
                this.OnAppSettingsUpdated?.Invoke(this, new EventArgs());
                this.UpdateDisconnectTimeoutUI();
            }));

            NumbPickerDialog.Create().Show();
        }

        private void _languageSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs eventArgs)
        {
            if (eventArgs.Position != (int)_language)
            {
                AlertDialog.Builder AlertDialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
                AlertDialog.SetMessage(GetString(Resource.String.change_language_consequence));
                // Not cancelable, so the user must press OK or Cancel, and Cancel is what puts the
                // spinner back.
                AlertDialog.SetCancelable(false);
                AlertDialog.SetPositiveButton(Resource.String.ok, new EventHandler<DialogClickEventArgs>((senderDialog, e) =>
                {
                    // OK stores the new language, notifies the listener and broadcasts the change.
                    _language = (Language)eventArgs.Position;
                    this.OnAppSettingsUpdated?.Invoke(this, new EventArgs());
                    this.SendBroadcast(new Intent("BLEApp.Language.Changed"));
                }));
                AlertDialog.SetNegativeButton(Resource.String.cancel, new EventHandler<DialogClickEventArgs>((senderDialog, e) =>
                {
                    // Cancel restores the spinner to the stored language; the ItemSelected this
                    // raises matches _language, so no second dialog opens.
                    this.UpdateLanguageUI();
                }));

                AlertDialog.Create().Show();
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's Up arrow behaves like Back.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
