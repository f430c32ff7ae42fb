/*
 * Builds a compound view from the FingerPrintScanner layout and keeps its title and error text
 * views for the write-only Title and ErrorText properties. It re-raises the layout's cancel-button
 * click as OnCancelButtonClicked, with this view as sender. All three constructors run the same
 * setup, so the view works whether created in code or inflated from XML.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace BLEApp.Droid.AppAdapter.Views
{
    public class FingerprintView : RelativeLayout
    {
        private TextView _titleView;
        private TextView _errorView;

        public string Title { set { _titleView.Text = value; } }
        public string ErrorText{set { _errorView.Text = value; }}

        public event EventHandler OnCancelButtonClicked;

        public FingerprintView(Context context) : base(context)
        {
            Initialize();
        }

        public FingerprintView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public FingerprintView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }
    
        private void Initialize()
        {   
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            // Passing this with attachToRoot true makes the inflated layout children of this view;
            // the returned view is this view itself.
            var view = inflater.Inflate(Resource.Layout.FingerPrintScanner, this, true);

            _titleView = view.FindViewById<TextView>(Resource.Id.fingerprint_dialog_title);
            _errorView = view.FindViewById<TextView>(Resource.Id.fingerprint_dialog_error);
            var cancelButton = view.FindViewById<Button>(Resource.Id.fingerprint_dialog_cancel_button);

            cancelButton.Click += CancelButtonClicked;
        }

        void CancelButtonClicked(object sender, EventArgs e)
        {
            OnCancelButtonClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
