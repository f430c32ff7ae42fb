/*
 * Base class for the app's activities. It wraps the base context with the locale from
 * LocaleManager and registers a receiver in OnCreate that recreates the activity when the
 * language-changed broadcast arrives; OnDestroy unregisters that receiver. Stop, back press and
 * destroy are raised as events, so outside code reacts to them without subclassing. Every user
 * interaction is reported to AppService. It also offers helpers for the keep-screen-on flag,
 * hiding the keyboard, stripping spaces from text fields and checking location permissions.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Mobile.Common.Services.Sockets;
using BLEApp.Droid.AppAdapter.Utils;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace BLEApp.Droid.AppAdapter.Controllers
{
	[Activity(Label = "BaseActivity", Theme = "@style/BLEApp.MaterialTheme.BaseActivity")]
	public class BaseActivity : AppCompatActivity
	{
		#region Private Variables
		/// <summary>
		/// Mirrors the window's KeepScreenOn flag; the setter compares against it, so the window
		/// flag is only added or cleared when the value really changes.
		/// </summary>
		private bool _keepScreenOn;
		/// <summary>
		/// Created and registered in OnCreate, then unregistered and set to null in OnDestroy; the
		/// null check there keeps it from being unregistered twice.
		/// </summary>
		private LanguageChangedBroadcastReciever languageChangedBroadcastReciever;
		#endregion


		#region Events
		public event EventHandler OnStoped;

		/// <summary>
		/// OnBackPressed raises this without calling the base method, so what back does is left
		/// entirely to the handlers.
		/// </summary>
		public event EventHandler OnBackButtonClicked;

		public event EventHandler OnDestroyed;
		#endregion

		#region Properties
		public ViewGroup Container { get; protected set; }
		public BaseActivity ParentActivity { get; set; }

		public bool KeepScreenOn
		{
			get { return _keepScreenOn; }

			set
			{
				if (_keepScreenOn != value)
				{
					_keepScreenOn = value;
					if (_keepScreenOn) 
					{
						Window.AddFlags(WindowManagerFlags.KeepScreenOn);
					}
					else
					{
						Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
					}
				}
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// TextChanged handler that removes every space and puts the cursor at the end, e.g. "ab c"
		/// becomes "abc" with the selection at 3. Assigning Text raises TextChanged again, but that
		/// second pass finds no space and stops.
		/// </summary>
		protected void EditTextTextChanged(object sender, TextChangedEventArgs e)
		{
			var editText = sender as EditText;
			if (editText.Text.Contains(" "))
			{
				editText.Text = editText.Text.Replace(" ", string.Empty);
				editText.SetSelection(editText.Text.Length);
			}
		}

		/// <summary>
		/// Hides the soft keyboard for the focused view; if nothing has focus there is no window
		/// token, so it does nothing.
		/// </summary>
		protected void EndEditing()
		{
			if (this.CurrentFocus != null) {
				InputMethodManager imm = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
				imm.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
			}

		}

		public override void OnUserInteraction()
		{
			base.OnUserInteraction();
			AppService.Instance.PushUserActivity();
		}

		#endregion

		#region LifeCycle / OverridesED

		protected override void OnStop()
		{
			base.OnStop();
			OnStoped?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The locale is applied before the activity loads any resources, so strings resolve in the
		/// chosen language; Recreate runs this again after a language change.
		/// </summary>
		protected override void AttachBaseContext(Context @base)
		{
			base.AttachBaseContext(LocaleManager.SetLocale(@base));
		}

		public override void OnBackPressed()
		{
			OnBackButtonClicked?.Invoke(this, new EventArgs());
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (languageChangedBroadcastReciever != null)
			{
				// A failure to unregister is only logged, so OnDestroyed below is still raised.
				try
				{
					UnregisterReceiver(languageChangedBroadcastReciever);
					languageChangedBroadcastReciever = null;
				}
				catch (Exception ex)
				{
					NetLogger.LogMessage(ex.Message);
				}
			}

			OnDestroyed?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// One receiver per activity; on any matching broadcast it recreates its activity so
		/// AttachBaseContext picks up the new locale.
		/// </summary>
		private class LanguageChangedBroadcastReciever : BroadcastReceiver
		{
			private BaseActivity _activity;

			public LanguageChangedBroadcastReciever(BaseActivity activity)
			{
				_activity = activity;
			}

			public override void OnReceive(Context context, Intent intent)
			{
				if (_activity != null)
				{
					_activity.Recreate();
				}
			}
		}

		protected void resetTitle()
		{
			try {
				// Reads the label resource declared for this activity; 0 means no label id, and
				// then the current title is kept.
				int labelRes = PackageManager.GetActivityInfo(ComponentName, PackageInfoFlags.MetaData).LabelRes;
				if (labelRes != 0) {
					SetTitle(labelRes);
				}
			}
			catch (Exception ex) 
			{
				NetLogger.LogMessage(ex.Message);
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			NetLogger.LogMessage($"{GetType().Name}::OnCreate() -> ENTER {savedInstanceState}");
			// Missing location permission finishes the activity only when it is being restored
			// from saved state; a fresh start just logs and continues, and the receiver is
			// registered either way.
			if (!IsPermissionGranted()) {
				if (savedInstanceState != null) {
					Finish ();
				}
				NetLogger.LogMessage($"{this.GetType().Name}::OnCreate() -> NO PERMISSION {savedInstanceState}");
			}

			languageChangedBroadcastReciever = new LanguageChangedBroadcastReciever(this);
			// The action string must match the one used by whoever broadcasts the language change.
			this.RegisterReceiver(languageChangedBroadcastReciever, new IntentFilter("BLEApp.Language.Changed"));
		}

		protected override void OnResume()
		{
			base.OnResume();
		}

		#endregion Public Methods

		#region Methods

		protected bool IsPermissionGranted()
		{
			// Before API 23 permissions are granted at install time; from 23 on, both fine and
			// coarse location must be granted.
			if ((int)Build.VERSION.SdkInt < 23)
			{
				return true;
			}

			var isPermissionGranted = CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted
				&& CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) == Permission.Granted;

			return isPermissionGranted;
		}
		#endregion Methods
	}
}
