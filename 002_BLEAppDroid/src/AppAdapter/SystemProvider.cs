/*
 * Hands phone numbers and links to other apps by starting ActionView intents from the
 * application's current activity, through one shared instance. Both methods catch any exception,
 * log it with a timestamp through NetLogger and return normally, so callers get no failure signal.
 */
using System;
using Android.Content;
using Android.Net;
using BLEApp.Droid.AppAdapter.Activities;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Services.Sockets;

namespace BLEApp.Droid.AppAdapter
{
    public class SystemProvider : ISystem
    {
        //Singleton pattern
        private static readonly SystemProvider instance = new SystemProvider();

        private SystemProvider()
        {
        }

        public static SystemProvider Instance
        {
            get
            {
                return instance;
            }
        }

        public void CallPhone(string phoneNumber)
        {
            try
            {
                // The number is appended after the tel: scheme unchanged, e.g. 5551234 becomes
                // tel:5551234.
                Android.Net.Uri number = Android.Net.Uri.Parse("tel:" + phoneNumber);

                Intent callIntent = new Intent(Intent.ActionView, number);
                // Needs a current activity; if there is none, the resulting exception is caught
                // and logged below.
                BLEApplication.Instance.CurrentActivity.StartActivity(callIntent);
            }
            catch (Exception e)
            {
                NetLogger.LogMessage(string.Format("{0} SystemProvider CallPhone: {1}", DateTime.Now, e.Message));
            }
        }

        public void OpenLink(string url)
        {
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(url);
                Intent intent = new Intent(Intent.ActionView, uri);
                intent.SetData(uri);
                BLEApplication.Instance.CurrentActivity.StartActivity(intent);
            }
            catch (Exception e)
            {
                NetLogger.LogMessage(string.Format("{0} SystemProvider OpenLink: {1}", DateTime.Now, e.Message));
            }
        }
    }
}
