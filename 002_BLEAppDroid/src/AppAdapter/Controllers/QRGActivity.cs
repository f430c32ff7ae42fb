/*
 * Shows the quick reference guide image in a zoomable PhotoView under a toolbar whose Up arrow
 * acts like Back, then raises OnDidLoad once the image is set.
 */
using Android.App;
using Android.OS;
using ImageViews.Photo;
using Android.Widget;
using Android.Support.V7.Widget;
using BLEApp.CrossPlatform.View.Interfaces;
using Android.Views;

namespace BLEApp.Droid.AppAdapter.Controllers
{
	[Activity(Label = "@string/quickReferenceGuide")]
	public class QRGActivity : BaseActivity, IQRGView
	{
        private Android.Support.V7.Widget.Toolbar _toolbar;

        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			this.SetContentView(Resource.Layout.QRGLayout);
            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // show the image
            PhotoView image = FindViewById<PhotoView>(Resource.Id.qrgImage);
			// The guide is a fixed drawable resource; PhotoView provides pinch zoom and panning.
			image.SetImageResource(Resource.Drawable.seamlesstheleg_QRG_new);

            // Raised only after the image is set, so listeners see the finished screen.
            this.OnDidLoad?.Invoke(this, new System.EventArgs());
        }

		public event System.EventHandler OnDidLoad;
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
    }
}
