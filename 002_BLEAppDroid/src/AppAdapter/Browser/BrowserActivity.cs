/*
 * Shows a web page in a landscape activity. The URL arrives as the launching intent's data and is
 * loaded into the layout's WebView with JavaScript on. The Callback client keeps link navigation
 * inside that WebView.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace BLEApp.Droid.AppAdapter.Browser
{
    [Activity(Label = "BrowserActivity", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class BrowserActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Browser);

            // The launching intent must carry a data URI; it is passed to LoadUrl as-is.
            Android.Net.Uri uri = Intent.Data;
            WebView myWebView = FindViewById<WebView>(Resource.Id.webview);
            myWebView.Settings.JavaScriptEnabled = true;
            myWebView.VerticalScrollBarEnabled = true;
            myWebView.HorizontalScrollBarEnabled = true;
            myWebView.SetWebViewClient(new Callback());          
            myWebView.LoadUrl(uri.ToString()); 
            
        }
    }

    class Callback : WebViewClient
    {
#pragma warning disable 618
        [Obsolete("deprecated")]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {

            // Returning false lets the WebView load the clicked URL itself instead of handing it
            // to another app.
            return (false);
         }
#pragma warning restore 618

        public override void OnPageFinished(WebView view, string url)
        {
        }

    }
}
