/*
 * Launcher activity shown with the splash theme. It records itself as the application's current
 * activity, hands startup to AppService, and forwards permission results to the permissions
 * plugin.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Plugin.Permissions;

namespace BLEApp.Droid.AppAdapter.Controllers
{
	/// <summary>
	/// NoHistory drops this activity from the back stack once another one starts.
	/// </summary>
	[Activity(MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/BLEApp.Splash")]
	public class LaunchActivity : BaseActivity
	{	
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			BLEApplication.Instance.CurrentActivity = this;
			AppService.Instance.LaunchApp();
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}
	}
}
