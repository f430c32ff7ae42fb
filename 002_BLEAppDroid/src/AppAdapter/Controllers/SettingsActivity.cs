/*
 * Settings screen behind ISettingsView, with PIN lock and Touch ID checkboxes plus close and
 * change-PIN buttons. User actions become events. Property setters change a checkbox without
 * raising its switch event. When a checkbox is made non-clickable, a touch handler still reports
 * the toggle the user tried without changing the box, so listeners decide the outcome. The
 * properties use the views found in OnCreate, so they can only be used after it has run.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Views;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace BLEApp.Droid.AppAdapter.Controllers
{
	[Activity(Label = "SettingsActivity", Theme = "@style/BLEApp.MaterialTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SettingsActivity : BaseActivity, ISettingsView
	{

		#region Private Variables
		private CheckBox _pinLockCheckBox;
		private CheckBox _touchIdCheckBox;
		private ImageButton _closeButton;
		private Button _changePinButton;
		#endregion

		#region Events
		public event EventHandler OnCloseButtonClicked;
		public event EventHandler OnChangePINButtonClicked;
		public event EventHandler<bool> OnPINLockSwitched;
		public event EventHandler<bool> OnTouchIDSwitched;

		public event EventHandler OnDidLoad;
		#endregion

		#region Properties
		public bool PinLockOn
		{
			get
			{
				return _pinLockCheckBox.Checked;
			}

			set
			{
				// The handler is detached while Checked is set, so a change made in code does not
				// raise OnPINLockSwitched; it is attached again afterwards.
				_pinLockCheckBox.CheckedChange -= PinLockCheckBoxCheckedChange;
				_pinLockCheckBox.Checked = value;
				_pinLockCheckBox.CheckedChange += PinLockCheckBoxCheckedChange;
			}
		}

		public bool TouchIDOn
		{
			get
			{
				return _touchIdCheckBox.Checked;
			}

			set
			{
				// Same detach-and-reattach as PinLockOn, so OnTouchIDSwitched is raised only for
				// user changes.
				_touchIdCheckBox.CheckedChange -= TouchIdCheckBoxCheckedChange;
				_touchIdCheckBox.Checked = value;
				_touchIdCheckBox.CheckedChange += TouchIdCheckBoxCheckedChange;
			}
		}

		public bool PinLockEnabled
		{
			get
			{
				return _pinLockCheckBox.Clickable;
			}

			set
			{
				// A non-clickable box does not toggle itself; the Touch handler added below
				// reports the attempted toggle, and making it clickable again removes that
				// handler.
				_pinLockCheckBox.Clickable = value;

				if (value)
				{
					_pinLockCheckBox.Touch -= PinLockCheckBoxTouched;
				}
				else
				{
					_pinLockCheckBox.Touch += PinLockCheckBoxTouched;
				}
			}
		}

		public bool TouchIDEnabled
		{
			get
			{
				return _touchIdCheckBox.Clickable;
			}

			set
			{
				// Same scheme as PinLockEnabled, applied to the Touch ID box.
				_touchIdCheckBox.Clickable = value;

				if (value)
				{
					_touchIdCheckBox.Touch -= TouchIdCheckBoxTouched;
				}
				else
				{
					_touchIdCheckBox.Touch += TouchIdCheckBoxTouched;
				}
			}
		}
		#endregion

		#region LifeCycle / Overrides

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.SettingsScreen);

			Container = FindViewById<ViewGroup>(Resource.Id.Container);

			_pinLockCheckBox = FindViewById<CheckBox>(Resource.Id.PinLockCheckBox);
			_touchIdCheckBox = FindViewById<CheckBox>(Resource.Id.TouchIdCheckBox);
			_closeButton = FindViewById<ImageButton>(Resource.Id.CloseButton);
			_changePinButton = FindViewById<Button>(Resource.Id.ChangePinButton);

			// Subscribed once here; the PinLockOn and TouchIDOn setters only remove and re-add
			// these handlers for a moment.
			_pinLockCheckBox.CheckedChange += PinLockCheckBoxCheckedChange;
			_touchIdCheckBox.CheckedChange += TouchIdCheckBoxCheckedChange;
			_closeButton.Click += CloseButtonClick;
			_changePinButton.Click += ChangePinButtonClick;

			OnDidLoad?.Invoke(this, EventArgs.Empty);
		}
		#endregion

		#region Methods
		private void PinLockCheckBoxCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			OnPINLockSwitched?.Invoke(this, e.IsChecked);
		}

		private void TouchIdCheckBoxCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			OnTouchIDSwitched?.Invoke(this, e.IsChecked);
		}

		private void CloseButtonClick(object sender, EventArgs e)
		{
			OnCloseButtonClicked?.Invoke(this, EventArgs.Empty);
		}

		private void ChangePinButtonClick(object sender, EventArgs e)
		{
			OnChangePINButtonClicked?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Acts only on Up, so one tap reports once; it reports the opposite of the current state,
		/// e.g. an unchecked box reports true while staying unchecked.
		/// </summary>
		private void PinLockCheckBoxTouched(object sender, View.TouchEventArgs e)
		{
			if (e.Event.Action == MotionEventActions.Up)
			{
				OnPINLockSwitched?.Invoke(this, !_pinLockCheckBox.Checked);
			}
		}

		/// <summary>
		/// Same as the PIN handler: on Up it reports the inverse of the Touch ID box's current
		/// state.
		/// </summary>
		private void TouchIdCheckBoxTouched(object sender, View.TouchEventArgs e)
		{
			if (e.Event.Action == MotionEventActions.Up)
			{
				OnTouchIDSwitched?.Invoke(this, !_touchIdCheckBox.Checked);
			}
		}
		#endregion
	}
}
