/*
 * Android view behind IBrireliaLoginView. It exposes the user id, password and site URL fields as
 * properties, raises OnDidLoad once layout and restored state are in place, and raises
 * OnLoginRequested when the layout's login button is tapped. The anonymous-usage flag hides the
 * credential fields and their labels. That flag and the URL text survive recreation through the
 * saved-instance bundle.
 */
using System;
using Android.Webkit;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Services.Sockets;
using Java.IO;
using Android.Util;

namespace BLEApp.Droid.AppAdapter.Controllers
{
	[Activity(Label = "LoginScreen", Theme = "@style/BLEApp.MaterialTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class LoginScreen : BaseActivity, IBrireliaLoginView
	{
		#region Private Variables
		private EditText _userIdEditText;
		private EditText _passwordEditText;
		private EditText _brireliaUrlEditText;
		private TextView _UsernameHint;
		private TextView _UserPwdHint;
		/// <summary>
		/// When true, ApplyUsageType hides the user id and password fields and their hint labels.
		/// </summary>
		private bool _AnonymousUsage = false;
		/// <summary>
		/// Bundle keys read in OnCreate and written by both OnSaveInstanceState overloads, so all
		/// three places must use the same values.
		/// </summary>
		private static string ANONYMOUS_USAGE = "anonymousUsage";
		private static string ARCOSITE_URL = "BRIRELIASiteURL";

		#endregion

		public string UserName
		{
			get
			{
				// Only the user name is trimmed; password and URL are returned exactly as typed.
				return _userIdEditText.Text.Trim();
			}
			set
			{
				_userIdEditText.Text = value;
			}
		}

		public string UserPassword
		{
			get
			{
				return _passwordEditText.Text;
			}
			set
			{
				_passwordEditText.Text = value;
			}
		}

		public string Url
		{
			get
			{
				return _brireliaUrlEditText.Text;
			}
			set
			{
				_brireliaUrlEditText.Text = value;
			}
		}

		public bool AnonymousUsage
		{
			get
			{
				return _AnonymousUsage;
			}
			set
			{
				_AnonymousUsage = value;
				// Applied at once; before OnCreate has found the views, ApplyUsageType's null
				// checks skip them and OnCreate applies the flag later.
				ApplyUsageType();
			}

		}

		#region Events
		public event EventHandler OnDidLoad;
		public event EventHandler OnLoginRequested;
		#endregion

		#region LifeCycle / Overrides
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.LoginScreen);

			Container = FindViewById<ViewGroup>(Resource.Id.Container);
			_userIdEditText = FindViewById<EditText>(Resource.Id.login_username);
			_UsernameHint = FindViewById<TextView>(Resource.Id.Username);
			_passwordEditText = FindViewById<EditText>(Resource.Id.login_pwd);
			_UserPwdHint = FindViewById<TextView>(Resource.Id.UserPwd);
			_brireliaUrlEditText = FindViewById<EditText>(Resource.Id.login_ip);

			// Restores saved values, falling back to the current flag and URL text when a key is
			// absent.
			if (savedInstanceState != null)
			{
				_AnonymousUsage = savedInstanceState.GetBoolean(ANONYMOUS_USAGE, _AnonymousUsage);
				if (_brireliaUrlEditText != null)
				{
					_brireliaUrlEditText.Text = savedInstanceState.GetString(ARCOSITE_URL, _brireliaUrlEditText.Text);
				}
			}

			// Runs after the views are looked up; earlier, every null check would skip.
			ApplyUsageType();

			// Raised last so handlers see the restored URL and visibility.
			OnDidLoad?.Invoke(this, new EventArgs());
		}

		public override void OnSaveInstanceState(Bundle outState, PersistableBundle outPersistentState)
		{
			outState.PutBoolean(ANONYMOUS_USAGE, _AnonymousUsage);
			// The persistable overload stores the same keys as the plain one below.
			outState.PutString(ARCOSITE_URL, _brireliaUrlEditText.Text);
			base.OnSaveInstanceState(outState, outPersistentState);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			outState.PutBoolean(ANONYMOUS_USAGE, _AnonymousUsage);
			outState.PutString(ARCOSITE_URL, _brireliaUrlEditText.Text);
			base.OnSaveInstanceState(outState);
		}

		protected void ApplyUsageType()
		{
			if (_userIdEditText != null)
			{
				_userIdEditText.Visibility = _AnonymousUsage ? ViewStates.Gone : ViewStates.Visible;
			}

			if (_passwordEditText != null)
			{
				_passwordEditText.Visibility = _AnonymousUsage ? ViewStates.Gone : ViewStates.Visible;
			}

			if (_UsernameHint != null)
			{
				_UsernameHint.Visibility = _AnonymousUsage ? ViewStates.Gone : ViewStates.Visible;
			}

			if (_UserPwdHint != null)
			{
				_UserPwdHint.Visibility = _AnonymousUsage ? ViewStates.Gone : ViewStates.Visible;
			}
		}

		/// <summary>
		/// Export makes the method callable by name from the layout's onClick attribute.
		/// </summary>
		[Java.Interop.Export("loginButtonClicked")]
		public void loginButtonClicked(View v)
		{
			OnLoginRequested?.Invoke(this, new EventArgs());
		}
		#endregion
	}
}
