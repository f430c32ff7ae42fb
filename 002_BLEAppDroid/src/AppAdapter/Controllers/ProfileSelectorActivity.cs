/*
 * Screen where the user picks the Bluetooth or Brirelia profile. It shows the app version and
 * raises events for the two profile buttons. The Bluetooth choice needs location permission, which
 * is checked again on every resume. When permission is missing, a plain resume shows an
 * explanation dialog if Android asks for a rationale, while a tap on the Bluetooth button always
 * goes to the system permission prompt.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Services.Logger;

namespace BLEApp.Droid.AppAdapter.Controllers
{
	[Activity(Label = "ProfileSelectorActivity", Theme = "@style/BLEApp.MaterialTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ProfileSelectorActivity : BaseActivity, IProfileSelectionView
	{
		#region Private Variables
		/// <summary>
		/// Request code passed with the location permission request.
		/// </summary>
		private const int RequestLocationId = 0;
		private readonly string[] PermissionsLocation =
		{
			Android.Manifest.Permission.AccessCoarseLocation,
			Android.Manifest.Permission.AccessFineLocation
		};
		private TextView _versionTextView;
		/// <summary>
		/// Cached result of the last permission check; stays false until OnResume's check runs, and
		/// is set to true below API 23.
		/// </summary>
		private bool _locationPermissionGranted;

		#endregion

		#region Events
		public event EventHandler OnDidLoad;
		public event EventHandler OnBluetoothProfileButtonClicked;
		public event EventHandler OnBrireliaProfileButtonClicked;
		#endregion

		#region LifeCycle / Overrides
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			AppCenter.Start("APP_CENTER_SECRET_PLACEHOLDER", typeof(Analytics), typeof(Crashes));
			
			SetContentView(Resource.Layout.ProfileSelectorScreen);
			_versionTextView = FindViewById<TextView>(Resource.Id.VersionTextView);
			// The Version string resource is used as a format string, with the installed package's
			// VersionName as its argument.
			_versionTextView.Text = string.Format(GetString(Resource.String.Version), PackageManager.GetPackageInfo(PackageName, 0).VersionName);
			OnDidLoad?.Invoke(this, new EventArgs());
		}

		[Java.Interop.Export("bluetoothProfileButtonClicked")]
		public void bluetoothProfileButtonClicked(View v)
		{
			// Relies on the value cached at the last check; if it is false, the button forces a
			// system request instead of raising the event.
			if (_locationPermissionGranted)
			{
				OnBluetoothProfileButtonClicked?.Invoke(this, new EventArgs());
			}
			else
			{
				RequestLocationPermission(true);
			}

		}

		[Java.Interop.Export("brireliaProfileButtonClicked")]
		public void brireliaProfileButtonClicked(View v)
		{
			OnBrireliaProfileButtonClicked?.Invoke(this, new EventArgs());
		}

		protected override void OnResume()
		{
			base.OnResume();
			RequestLocationPermission();
		}
		#endregion

		#region Methods
		/// <summary>
		/// With force, a missing permission is requested directly. Without force, the OK-only
		/// dialog is shown when Android asks for a rationale for either permission, and no request
		/// is made; otherwise the permissions are requested.
		/// </summary>
		protected void RequestLocationPermission(bool force = false)
		{
			if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
			{
				if (!IsLocationPermissionGranted())
				{
					if (force)
					{
						RequestPermissions(PermissionsLocation, RequestLocationId);
					}
					else
					{
						if (ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation) ||
							ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessCoarseLocation))
						{
							IDialog dialog = AppCore.Instance.Dialog;
							DialogParams dialogParams = new DialogParams
							{
								PositiveButton = DialogResult.OK,
								Title = AppCore.Utils.GetLocalizedString(LocalizedStringKey.mustGrantPermissions),
								Message = AppCore.Utils.GetLocalizedString(LocalizedStringKey.permissionsAreNotGranted),
							};
							dialog.Show(dialogParams);
						}
						else
						{
							RequestPermissions(PermissionsLocation, RequestLocationId);
						}
					}
				}
			}
			else
			{
				_locationPermissionGranted = true;
			}
		}

		protected bool IsLocationPermissionGranted()
		{
			// True only when both fine and coarse location are granted; the result is cached for
			// the Bluetooth button.
			_locationPermissionGranted = CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted
				&& CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) == Permission.Granted;
			return _locationPermissionGranted;
		}
		#endregion

	}
}
