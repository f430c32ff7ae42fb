/*
 * Shows device details and firmware bank state, and turns button taps into requests on a Settings
 * object or into events. Settings can be assigned before or after the view is built, so UpdateUI
 * runs from both the setter and OnCreateView and skips any view not yet found. The log button
 * either raises OnPuttyLogsRequested directly or opens a dialog of checkboxes, one per single-bit
 * log category. The mask chosen there is saved into Settings before the event is raised. OnCreate
 * must run before the dialog opens, since it fills the category table the dialog reads.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using BLEApp.CrossPlatform.View.Models;
using FragmentListItem = Android.Support.V4.App.Fragment;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class SettingsFragment : FragmentListItem
    {
        #region Properties

        Button _networkConfigButton;
        Button _networkTestButton;
        Button _systemConfigButton;
        Button _fwBank1RebootButton;
        Button _fwBank2RebootButton;
        Button _checkFWUpdateButton;

        Button _puttyLogButton;

        /// <summary>
        /// Held as the concrete type; the Settings setter casts the assigned ISettings to it.
        /// </summary>
        Settings _settings;

        TextView _siteNameTextView;
        TextView _serialNumberTextView;
        TextView _fwBank1VersionTextView;
        TextView _fwBank2VersionTextView;
        TextView _bleModuleVersionTextView;
        TextView _bleAppVersionTextView;

        View _fwBank1CircleView;
        View _fwBank2CircleView;

        public event EventHandler OnFragmentShown;
        public event EventHandler OnFragmentHidden;

        /// <summary>
        /// Maps each single-bit category flag to its localized label; filled in OnCreate.
        /// </summary>
        Dictionary<uint, string> _categories = new Dictionary<uint, string>();
        /// <summary>
        /// Whether the dialog's select-all button is in its all-selected state; reset each time the
        /// dialog opens.
        /// </summary>
        bool _logCategoriesAllSelected = false;

        /// <summary>
        /// Mask of chosen log categories; 0x01 is the first of the 23 categories and 0x400000 the
        /// last.
        /// </summary>
        uint _puttyLogCategoriesFlags = 0;
        public event EventHandler<uint> OnPuttyLogsRequested;

        public ISettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                // Expects a non-null instance of the concrete Settings type, since the cast fails
                // for any other ISettings. It copies the saved category mask so the dialog
                // pre-checks those categories, then refreshes the views.
                _settings = (Settings)value;
                _puttyLogCategoriesFlags = _settings.LogCategoriesFlags;
                UpdateUI();
            }
        }

        /// <summary>
        /// When true, the log button raises OnPuttyLogsRequested with the current mask instead of
        /// opening the category dialog.
        /// </summary>
        public bool PuttyLogOn { get; set; }

        private void UpdateUI()
        {
            if (_settings != null)
            {
                // Each view is checked because this can run from the Settings setter before
                // OnCreateView has found the views.
                if (_siteNameTextView != null)
                    _siteNameTextView.Text = _settings.SiteName;

                if (_serialNumberTextView != null)
                    _serialNumberTextView.Text = _settings.SerialNumber;

                if (_fwBank1VersionTextView != null)
                    _fwBank1VersionTextView.Text = _settings.FirmwareBank1Version;

                if (_fwBank2VersionTextView != null)
                    _fwBank2VersionTextView.Text = _settings.FirmwareBank2Version;

                if (_fwBank1CircleView != null && _fwBank2CircleView != null)
                {
                    // Bank 1 or 2 marks the running bank green and the other gray; any other
                    // number leaves both circles as they were.
                    switch (_settings.CurrentBankNumber)
                    {
                        case 1:
                            {
                                _fwBank1CircleView.SetBackgroundResource(Resource.Drawable.green_circle);
                                _fwBank2CircleView.SetBackgroundResource(Resource.Drawable.gray_circle);
                            }
                            break;
                        case 2:
                            {
                                _fwBank1CircleView.SetBackgroundResource(Resource.Drawable.gray_circle);
                                _fwBank2CircleView.SetBackgroundResource(Resource.Drawable.green_circle);
                            }
                            break;
                    }
                }

                if (_bleModuleVersionTextView != null)
                    _bleModuleVersionTextView.Text = _settings.BLEModuleVersion;

                // Shows the installed package's version name, read through the hosting activity.
                if (_bleAppVersionTextView != null)
                    _bleAppVersionTextView.Text = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;
            }
        }

        #endregion

        #region Root View methods

        public SettingsFragment() : base()
        {
            _puttyLogCategoriesFlags = 0;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Runs here rather than in the constructor because GetString needs the fragment
            // attached to its activity.
            InitializePuttyLogCategories();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            var view = inflater.Inflate(Resource.Layout.SettingsLayout, container, false);

            // Add click handler for the Network configuration button
            _networkConfigButton = view.FindViewById<Button>(Resource.Id.NetworkConfigurationButton);
            _networkConfigButton.Click += _networkConfigButton_Click;

            _networkTestButton = view.FindViewById<Button>(Resource.Id.TestNetworkConfigurationButton);
            _networkTestButton.Click += _networkTestButton_Click;

            // Add click handler for the System configuration button
            _systemConfigButton = view.FindViewById<Button>(Resource.Id.SystemConfigurationButton);
            _systemConfigButton.Click += _systemConfigButton_Click;

            _siteNameTextView = view.FindViewById<TextView>(Resource.Id.SiteName);

            _serialNumberTextView = view.FindViewById<TextView>(Resource.Id.SerialNumber);

            // FW bank version elements
            _fwBank1CircleView = view.FindViewById<View>(Resource.Id.Bank1Circle);
            _fwBank1VersionTextView = view.FindViewById<TextView>(Resource.Id.Bank1FWVersion);

            _fwBank1RebootButton = view.FindViewById<Button>(Resource.Id.Bank1RebootButton);
            _fwBank1RebootButton.Click += _fwBank1RebootButton_Click;

            _fwBank2CircleView = view.FindViewById<View>(Resource.Id.Bank2Circle);
            _fwBank2VersionTextView = view.FindViewById<TextView>(Resource.Id.Bank2FWVersion);

            _fwBank2RebootButton = view.FindViewById<Button>(Resource.Id.Bank2RebootButton);
            _fwBank2RebootButton.Click += _fwBank2RebootButton_Click;

            _checkFWUpdateButton = view.FindViewById<Button>(Resource.Id.CheckFWUpdateButton);
            _checkFWUpdateButton.Click += _checkFWUpdateButton_Click;

            // Putty log button
            _puttyLogButton = view.FindViewById<Button>(Resource.Id.button_switchPuttyLog);
            _puttyLogButton.Click += _puttyLogButton_Click;

            _bleModuleVersionTextView = view.FindViewById<TextView>(Resource.Id.BLEModuleVersion);
            _bleAppVersionTextView = view.FindViewById<TextView>(Resource.Id.BLEAppVersion);

            // Fills the new views with any Settings assigned before the view existed.
            UpdateUI();

            return view;
        }

        private void _puttyLogButton_Click(object sender, EventArgs e)
        {
            if (PuttyLogOn)
            {
                // With logging already on, the last mask is sent again without showing the dialog.
                OnPuttyLogsRequested?.Invoke(this, _puttyLogCategoriesFlags);
            }
            else ShowLogCategoriesSelection();
        }

        private void ShowLogCategoriesSelection()
        {
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(Activity);
            var _dialog = Activity.LayoutInflater.Inflate(Resource.Layout.DialogLogChoice, null);
            var catLayout = _dialog?.FindViewById<LinearLayout>(Resource.Id.LogCategoriesLayout);

            // Reset before the checkboxes are added; AddLogCategoriesItems sets it to true when
            // every category is already checked.
            _logCategoriesAllSelected = false; // nothing selected by default

            // Boxes are pre-checked from the current mask; for example, 0x05 checks the first
            // (0x01) and third (0x04) categories.
            AddLogCategoriesItems(catLayout);
            builder.SetView(_dialog);
            builder.SetPositiveButton(Resource.String.DialogPositive, (senderDialog, args) =>
            {
                // Rebuilds the mask from the boxes checked at the moment OK is pressed.
                _puttyLogCategoriesFlags = GetLogCategoriesFlags(catLayout);

                // An empty mask is neither saved nor sent, and the alert leads back to this
                // dialog. Since the mask is now 0, the reopened dialog starts with nothing
                // checked.
                if (_puttyLogCategoriesFlags == 0) // if nothing is selected show - alert
                {
                    ShowNothingSelectedAlert();
                }
                else
                {
                    if (_settings != null)
                        _settings.LogCategoriesFlags = _puttyLogCategoriesFlags;

                    OnPuttyLogsRequested?.Invoke(this, _puttyLogCategoriesFlags);
                }
           
            });
            // Cancel closes the dialog and leaves the mask and Settings unchanged.
            builder.SetNegativeButton(Resource.String.DialogNegative, (senderDialog, e) => { return; });

            var dialog = builder.Create();

            // Must come after AddLogCategoriesItems, which decides the initial select-all state
            // used for the button text.
            SetupLogChoiceDialogSelectAllState(_dialog);
            dialog.Show();
        }

        private void ShowNothingSelectedAlert()
        {
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(Activity, Resource.Style.CustomAlertDialogStyle);
            builder.SetTitle(GetString(Resource.String.LogCategoriesTitle));
            builder.SetMessage(GetString(Resource.String.LogCategoriesNothingSelectedMessage));
            builder.SetPositiveButton(Resource.String.OKDialogPositive, (senderDlg, e) =>
            {
                // Reopens the category dialog, so the user goes back to choosing instead of ending
                // with no categories.
                ShowLogCategoriesSelection();
            }
            );

            var dialog = builder.Create();
            dialog.Show();
        }

        private void SetupLogChoiceDialogSelectAllState(View dialogView)
        {
            if (dialogView != null)
            {
                var selectAll = dialogView.FindViewById<Button>(Resource.Id.ManagementButton);
                var catLayout = dialogView.FindViewById<LinearLayout>(Resource.Id.LogCategoriesLayout);

                if (selectAll != null)
                {
                    SetAllSelectedBtnText(selectAll, _logCategoriesAllSelected);
                    selectAll.Click += (sender, e) =>
                    {
                        // Toggles all boxes together: 0xffffffff contains every category bit, so
                        // every box is checked, and 0 clears them all. The label then switches to
                        // the opposite action.
                        _logCategoriesAllSelected = !_logCategoriesAllSelected;
                        SetAllSelectedBtnText(selectAll, _logCategoriesAllSelected);
                        SetLogCategoriesFlags(catLayout, (_logCategoriesAllSelected == true ? 0xffffffff : 0x00000000));
                    };
                }
            }
        }

        private void SetAllSelectedBtnText(Button selectAllBtn, bool allSelected)
        {
            // The label names the action the next tap performs, so it reads Deselect All while
            // everything is selected.
            if (allSelected)
                selectAllBtn.Text = GetString(Resource.String.DeselectAll);
            else
                selectAllBtn.Text = GetString(Resource.String.SelectAll);
        }

        /// <summary>
        /// Like the other button handlers, this only forwards to the matching request on Settings
        /// and does nothing while Settings is unset.
        /// </summary>
        private void _networkTestButton_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                _settings.RaiseOnTestNetworkConfigurationRequested();
            }
        }

        private void _fwBank1RebootButton_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                _settings.RaiseOnRebootBank1Requested();
            }
        }

        private void _fwBank2RebootButton_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                _settings.RaiseOnRebootBank2Requested();
            }
        }

        private void _checkFWUpdateButton_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                _settings.RaiseOnCheckFirmwareUpdateRequested();
            }
        }

        private void _systemConfigButton_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                _settings.RaiseOnEditSystemConfigurationRequested();
            }
        }

        private void _networkConfigButton_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                _settings.RaiseOnEditNetworkConfigurationRequested();
            }
        }

        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                base.UserVisibleHint = value;
                if (value)
                    OnFragmentShown?.Invoke(this, new EventArgs());
                else OnFragmentHidden?.Invoke(this, new EventArgs());
            }
        }
        #endregion

        void InitializePuttyLogCategories()
        {
            // Cleared first because Dictionary.Add throws on a duplicate key, which would happen
            // if OnCreate ran again on this instance.
            _categories.Clear();
            // Each key is a distinct single bit, so any set of categories fits in one uint mask
            // and a category is tested with &.
            _categories.Add(0x01, GetString(Resource.String.PuttyLogMarkerText));
            _categories.Add(0x02, GetString(Resource.String.PuttyLogStatusText));
            _categories.Add(0x04, GetString(Resource.String.PuttyLogSignalsText));
            _categories.Add(0x08, GetString(Resource.String.PuttyLogEnergyText));
            _categories.Add(0x010, GetString(Resource.String.PuttyLogPostflowReportText));
            _categories.Add(0x020, GetString(Resource.String.PuttyLogNetworkText));
            _categories.Add(0x040, GetString(Resource.String.PuttyLogAcc_time_cnfText));
            _categories.Add(0x080, GetString(Resource.String.PuttyLogResultText));
            _categories.Add(0x0100, GetString(Resource.String.PuttyLogRawResult));
            _categories.Add(0x0200, GetString(Resource.String.PuttyLogRawSignalsText));
            _categories.Add(0x0400, GetString(Resource.String.PuttyLogRawSignalsRelTimeMeclocks));
            _categories.Add(0x0800, GetString(Resource.String.PuttyLogRawSignalsAccTimeCnf));
            _categories.Add(0x01000, GetString(Resource.String.PuttyLogRawSignalsAccTimeMeclcks));
            _categories.Add(0x02000, GetString(Resource.String.PuttyLogRawSignalsRadLevel));
            _categories.Add(0x04000, GetString(Resource.String.PuttyLogRawSignalsTemperature));
            _categories.Add(0x08000, GetString(Resource.String.PuttyLogRawSignalsHumidity));
            _categories.Add(0x010000, GetString(Resource.String.PuttyLogRawSignalsAvTime));
            _categories.Add(0x020000, GetString(Resource.String.PuttyLogRawSignalsHiTime));
            _categories.Add(0x040000, GetString(Resource.String.PuttyLogRawNetwork));
            _categories.Add(0x080000, GetString(Resource.String.PuttyLogNetworkNetstat));
            _categories.Add(0x0100000, GetString(Resource.String.PuttyLogEnergyModeCharge));
            _categories.Add(0x0200000, GetString(Resource.String.PuttyLogDebugInfoText));
            _categories.Add(0x0400000, GetString(Resource.String.PuttyLogEvents));
        }


        /// <summary>
        /// Adds one checkbox per category to the layout and checks those whose bit is set in the
        /// current mask, counting them. When the count equals the number of categories, it sets
        /// _logCategoriesAllSelected so the select-all button starts as Deselect All; a partial
        /// selection keeps it at Select All. A missing layout adds nothing.
        /// </summary>
        void AddLogCategoriesItems(LinearLayout categoriesLayout)
        {
            if (categoriesLayout == null)
                return;
           
            var selectedCnt = 0;

            foreach (var item in _categories)
            {
                var categoryItem = new CheckBox(this.Context);
                
                if (categoryItem != null)
                {
                    categoryItem.Text = item.Value;
                    // The bit is kept in the tag as an int; GetLogCategoriesFlags and
                    // SetLogCategoriesFlags read it back as uint to rebuild or test the mask.
                    categoryItem.Tag = (int)item.Key;

                    if ((_puttyLogCategoriesFlags & item.Key) != 0) // if we have this category - pre select the check state
                    {
                        categoryItem.Checked = true;
                        ++selectedCnt;
                    }
                    else
                        categoryItem.Checked = false;

                    categoriesLayout.AddView(categoryItem);
                }
            }

            // to setup select/deselect all button correct
            if (selectedCnt == _categories.Count)
                _logCategoriesAllSelected = true;
        }

        /// <summary>
        /// ORs together the tag bits of the checked boxes, skipping children that are not
        /// checkboxes; a missing layout gives 0. Example: with boxes 0x02 and 0x20 checked, the
        /// result is 0x22.
        /// </summary>
        uint GetLogCategoriesFlags(LinearLayout categoriesLayout)
        {
            uint flags = 0;
            if (categoriesLayout == null)
                return flags;

            for (int i = 0; i < categoriesLayout.ChildCount; i++)
            {
                var child = categoriesLayout.GetChildAt(i);
                if (child is CheckBox)
                {
                    var item = (CheckBox)child;
                    if (item.Checked)
                    {
                        flags |= (uint)(int)item.Tag;
                    }
                }
            }

            return flags;
        }

        /// <summary>
        /// Inverse of GetLogCategoriesFlags: it checks each box whose bit is in flags and unchecks
        /// the rest, so passing back that method's result leaves the boxes as they were. A missing
        /// layout is ignored.
        /// </summary>
        void SetLogCategoriesFlags(LinearLayout categoriesLayout, uint flags)
        {
            if (categoriesLayout == null)
                return;

            for (int i = 0; i < categoriesLayout.ChildCount; i++)
            {
                var child = categoriesLayout.GetChildAt(i);
                if (child is CheckBox)
                {
                    var item = (CheckBox)child;
                    if ((flags & (uint)(int)item.Tag) != 0)
                    {
                        item.Checked = true;
                    }
                    else
                        item.Checked = false;
                }
            }
        }
    }
}
