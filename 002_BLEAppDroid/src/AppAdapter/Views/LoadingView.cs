/*
 * Inflates the textview_loading layout into itself and exposes its text through
 * ILoadingView.LoadingText, reading and writing the TextView directly. On the first attach to a
 * window it raises OnDidLoad once; later attaches stay silent.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces;

namespace BLEApp.Droid.AppAdapter.Views
{
    public class LoadingView : RelativeLayout, ILoadingView
    {

        private TextView loadingTextView;
        #region ILoadingView implementation

        /// <summary>
        /// Usable right after construction, since every constructor runs Initialize, which sets
        /// loadingTextView.
        /// </summary>
        public string LoadingText
		{
			get
			{
                return loadingTextView.Text;
			}

			set
			{
                loadingTextView.Text = value;
			}
		}
        #endregion



        public event EventHandler OnDidLoad;
        public event EventHandler OnBackButtonClicked;
        public event EventHandler OnDestroyed;

        public LoadingView(Context context)
            : base(context)
        {
            Initialize();
        }

        public LoadingView(Context context, IAttributeSet attrs)
             : base(context, attrs)
        {
            Initialize();
        }

        public LoadingView(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            var view = inflater.Inflate(Resource.Layout.textview_loading, this, true);
            loadingTextView = view.FindViewById<TextView>(Resource.Id.loading_text_view);
        }

        /// <summary>
        /// Set on the first attach and never cleared, so detaching and reattaching does not raise
        /// OnDidLoad again.
        /// </summary>
        private bool didLoad;

        protected override void OnAttachedToWindow()
        {
            // The base call runs first, so the view is fully attached before subscribers react to
            // OnDidLoad.
            base.OnAttachedToWindow();
            if (didLoad)
                return;
            didLoad = true;
            OnDidLoad?.Invoke(this, new EventArgs());
        }
    }
}
