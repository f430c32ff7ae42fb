/*
 * Shows a scrollable list of device events in a RecyclerView and passes user actions outward as
 * events instead of acting on them. A controller supplies the list through Events, sets
 * OrderAscending and IsLoading, and calls UpdateEvents after changing the list's contents. The
 * fragment raises header-click events, shown and hidden events, and a request for more data when
 * the user scrolls to the bottom. Properties may be set before or after OnCreateView, so each one
 * checks whether its view exists, and OnCreateView attaches any list supplied earlier.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.Droid.AppAdapter.Controllers.Adapters;
using BLEApp.Droid.AppAdapter.Utils;
using FragmentListItem = Android.Support.V4.App.Fragment;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class EventsFragment : FragmentListItem
    {
        /// <summary>
        /// Backing value for IsLoading; it is stored even while the progress bar does not exist
        /// yet.
        /// </summary>
        bool _isLoading;

        #region Properties

        /// <summary>
        /// Last non-null list given to Events; OnCreateView builds the adapter from it when the
        /// list arrived before the view existed.
        /// </summary>
        IList<CrossPlatform.View.Models.DeviceNodeEventViewItem> _events;

        RecyclerView eventsListView;
        LinearLayoutManager layoutManager;
        EventsRecyclerAdapter adapter;

        ProgressBar _loadingProgressBar;
        /// <summary>
        /// Created once and kept, so a recreated view is given this same listener instead of a new
        /// one.
        /// </summary>
        ScrollListener _scrollListener;

        TextView _dateTimeHeader;

        public event EventHandler OnDateTimeHeaderClicked;
        public event EventHandler OnEventHeaderClicked;
        public event EventHandler OnStatusHeaderClicked;
        public event EventHandler OnEventsListUpdateRequested;
        public event EventHandler OnFragmentShown;
        public event EventHandler OnFragmentHidden;

        #endregion

        #region Root View methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public IList<DeviceNodeEventViewItem> Events
        {
            get
            {
                return _events;
            }
            set
            {
                // A null list is ignored, so the previous list and adapter stay in place.
                if (value is null)
                    return;

                _events = value;

                // Before OnCreateView the list is only stored for OnCreateView to pick up. Once
                // the view exists, the first list creates and attaches the adapter, and later
                // lists are handed to that same adapter.
                if (eventsListView != null)
                {
                    if (adapter is null)
                    {
                        adapter = new EventsRecyclerAdapter(_events, Activity);
                        eventsListView.SetAdapter(adapter);
                    }
                    else adapter.Events = _events;
                }
            }
        }

        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                // Raises OnFragmentShown or OnFragmentHidden on every set, including when the hint
                // is set to its current value.
                base.UserVisibleHint = value;
                if (value)
                    OnFragmentShown?.Invoke(this, new EventArgs());
                else OnFragmentHidden?.Invoke(this, new EventArgs());
            }
        }

        bool _orderAscending;
        public bool OrderAscending
        {
            get
            {
                return _orderAscending;
            }
            set
            {
                // The header shows the order as localized text; without a view only the flag
                // changes.
                _orderAscending = value;
                if (_dateTimeHeader != null)
                    _dateTimeHeader.Text = (_orderAscending == true ? LocaleManager.Context.GetString(Resource.String.DateTimeColumnAsc) : LocaleManager.Context.GetString(Resource.String.DateTimeColumnDesc));
            }
        }

        public void UpdateEvents()
        {
            if (_loadingProgressBar != null)
            {
                var visibility = _loadingProgressBar.Visibility;
            }

            // Makes the attached adapter rebind all rows; does nothing before both the view and an
            // adapter exist.
            if (eventsListView != null && eventsListView.GetAdapter() != null)
                ((EventsRecyclerAdapter)eventsListView.GetAdapter()).NotifyDataSetChanged();
        }

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            var view = inflater.Inflate(Resource.Layout.EventsLayout, container, false);

            // Add click handlers for the list header
            _dateTimeHeader = view.FindViewById<TextView>(Resource.Id.DateTimeOrder);
            _dateTimeHeader.Click += DateTimeHeader_Click;

            var eventHeader = view.FindViewById<TextView>(Resource.Id.EventOrder);
            eventHeader.Click += EventHeader_Click;

            var statusHeader = view.FindViewById<TextView>(Resource.Id.StatusOrder);
            statusHeader.Click += StatusHeader_Click;


            _loadingProgressBar = view.FindViewById<ProgressBar>(Resource.Id.EvetnsProgressBar);
            eventsListView = view.FindViewById<RecyclerView>(Resource.Id.EventsListView);
            layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            // If Events was set before the view was built, the adapter is created here; otherwise
            // adapter stays null until Events is set, and SetAdapter is given null.
            if (adapter == null && _events != null)
            {
                adapter = new EventsRecyclerAdapter(_events, Activity);
            }
            eventsListView.SetAdapter(adapter);
            eventsListView.HasFixedSize = true;
            layoutManager.AutoMeasureEnabled = false;
            eventsListView.SetLayoutManager(layoutManager);
            // The listener is added to each newly inflated RecyclerView, so load-more requests
            // keep working after the view is recreated.
            if (_scrollListener is null)
                _scrollListener = new ScrollListener(this);
            eventsListView.AddOnScrollListener(_scrollListener);
            return view;
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;

                // Visible shows the progress bar and Gone removes it from the layout so it takes
                // no space.
                if (_isLoading)
                {
                    if (_loadingProgressBar != null)
                        _loadingProgressBar.Visibility = ViewStates.Visible;
                }
                else
                {
                    if (_loadingProgressBar != null)
                        _loadingProgressBar.Visibility = ViewStates.Gone;
                }
            }
        }

        private void EventsListView_OnScrollStateChanged(int scrollState)
        {
            // More data is requested only when scrolling has stopped and the last row is on
            // screen. Example: with 20 items and last visible position 19, 19 >= 19 raises the
            // request. With an empty list the layout manager reports -1 and ItemCount - 1 is also
            // -1, so the request is raised too.
            if ((scrollState == RecyclerView.ScrollStateIdle) && (layoutManager.FindLastVisibleItemPosition() >= (layoutManager.ItemCount - 1)))
            {
                OnEventsListUpdateRequested?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// The three header handlers pass on the clicked TextView as sender, not the fragment.
        /// </summary>
        private void DateTimeHeader_Click(object sender, EventArgs e)
        {
            OnDateTimeHeaderClicked?.Invoke(sender, e);
        }

        private void EventHeader_Click(object sender, EventArgs e)
        {
            OnEventHeaderClicked?.Invoke(sender, e);
        }

        private void StatusHeader_Click(object sender, EventArgs e)
        {
            OnStatusHeaderClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Bridges RecyclerView scroll callbacks to the fragment; being nested, it can call the
        /// fragment's private handler.
        /// </summary>
        class ScrollListener : RecyclerView.OnScrollListener
        {
            EventsFragment _eventsFragment;
            public ScrollListener(EventsFragment fragment)
            {
                _eventsFragment = fragment;
            }

            public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
                _eventsFragment.EventsListView_OnScrollStateChanged(newState);
            }
        }
    }
}
