/*
 * Abstract base for Android fragments that edit network settings. Subclasses supply the two
 * INetworkConfiguration properties and may set Container. They call FireSettingsTabSelected to
 * pass a settings tab to listeners of OnSettingsTabCreated, and SetupStringSpinner to fill a
 * spinner from a string-array resource.
 */
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BLEApp.Droid.AppAdapter.Controllers.Adapters;
using BLEApp.Droid.AppAdapter.Controllers.Fragments;
using BLEApp.CrossPlatform.Controllers;
using BLEApp.CrossPlatform.Services.Api.Base;
using BLEApp.Droid.AppAdapter.Views.Devices;
using BLEApp.Droid.AppAdapter.Views.Dialogs;
using BLEApp.Droid.AppAdapter.Views.Drawer;
using BLEApp.CrossPlatform.View;
using System;
using System.Timers;
using BLEApp.Droid.AppAdapter.Views.Panels;
using android = global::Android;
using BLEApp.CrossPlatform.View.Models;
using Android.Content.Res;
using BLEApp.CrossPlatform.Views.Dialogs.SettingsPanel;
using Plugin.CurrentActivity;
using Android.Graphics.Drawables;
using Android.Graphics;
using LORVEVIK.Embedded.Messaging.S1000;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using Android.Support.V7.App;
using static Android.Widget.AdapterView;
using BLEApp.CrossPlatform.Models.Devices;
using System.Runtime.CompilerServices;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public abstract class NetworkConfigurationFragment : android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Subclasses decide where both configurations are stored.
        /// </summary>
        public abstract INetworkConfiguration NetworkConfiguration { get; set; }
        public abstract INetworkConfiguration NetworkConfigurationDualEthernet { get; set; }

        public event EventHandler<BLEApp.CrossPlatform.View.Models.SettingsTab> OnSettingsTabCreated;
        protected void FireSettingsTabSelected(BLEApp.CrossPlatform.View.Models.SettingsTab tab)
        {
            // With no subscribers the null-conditional call does nothing, so firing is always
            // allowed.
            OnSettingsTabCreated?.Invoke(this, tab);
        }
        /// <summary>
        /// Only subclasses can assign this; outside code can only read it.
        /// </summary>
        public android.Views.ViewGroup Container { get; protected set; }

        protected Spinner SetupStringSpinner(int spinnerId, View parentView, int stringArrayId)
        {
            // FindViewById returns null when spinnerId is not in parentView's hierarchy, and the
            // null is returned to the caller unchanged.
            var spinner = parentView.FindViewById<Spinner>(spinnerId);
            if (spinner != null)
            {
                var adapterString = ArrayAdapter.CreateFromResource(Activity, stringArrayId, Android.Resource.Layout.SimpleSpinnerItem);
                if (adapterString != null)
                {
                    // The open list uses the dropdown item layout, while the closed spinner keeps
                    // the simple item layout.
                    adapterString.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    spinner.Adapter = adapterString;
                }
            }
            // If no adapter was created, the spinner is still returned with whatever adapter it
            // already had.
            return spinner;
        }
    }
}
