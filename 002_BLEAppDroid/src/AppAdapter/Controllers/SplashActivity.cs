/*
 * Splash view behind ISplashView. It sets the splash layout, exposes its root through the base
 * Container property, and raises OnDidLoad once the layout is in place, so handlers can start
 * their work.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using BLEApp.CrossPlatform.View.Interfaces;

namespace BLEApp.Droid.AppAdapter.Controllers
{
	[Activity(Label = "SplashActivity", Theme = "@style/BLEApp.MaterialTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashActivity : BaseActivity, ISplashView
	{
		public event EventHandler OnDidLoad;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.SplashScreen);
			Container = FindViewById<ViewGroup>(Resource.Id.Container);

			OnDidLoad?.Invoke(this, new EventArgs());
		}
	}
}
