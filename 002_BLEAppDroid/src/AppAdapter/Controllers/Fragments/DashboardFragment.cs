/*
 * Drives a dashboard screen that pairs a horizontally snapping list of device node cards with a
 * swipeable pager of board images. It draws a border, a pointer line and a numbered label over the
 * board image at the pin of the card snapped to the centre. The host sets DeviceNodes and calls
 * UpdateAllBoards, UpdateCurrentBoard and UpdateCards. The fragment raises events back to the host
 * when the focused card, the primary board page or a diagnostic panel's node changes. Snap reports
 * from the nested snap helper and page changes from the nested pager adapter both lead to
 * GeneratePointerView, which removes the previous overlay before drawing a new one. A card button
 * opens one diagnostic panel stacked over the dashboard, and a status banner replaces the card
 * list whenever the board status is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Models.Boards;
using BLEApp.Droid.AppAdapter.Controllers.Activities;
using BLEApp.Droid.AppAdapter.Controllers.Adapters;
using BLEApp.Droid.AppAdapter.Utils;
using BLEApp.Droid.AppAdapter.Views;
using BLEApp.CrossPlatform.Resources;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    /// <summary>
    /// The global layout listener is used to draw the first overlay once a card has been laid out
    /// and snapped (see OnGlobalLayout).
    /// </summary>
    public class DashboardFragment : Android.Support.V4.App.Fragment, ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// Cards are addressed by position in the enumeration order of Values (via ElementAt), so
        /// position n is the n-th value in the dictionary, not the value stored under key n.
        /// </summary>
        Dictionary<int, IDeviceNodeViewItem> _deviceNodes;

        Android.Support.V7.Widget.RecyclerView recyclerView;
        LinearSnapHelperEx snapHelper;
        Android.Support.V7.Widget.RecyclerView.LayoutManager layoutManager;
        DashboardRecyclerViewAdapter adapter;
        RelativeLayout dashboardContainer;

        /// <summary>
        /// At most one diagnostic panel exists at a time. While this field is non-null,
        /// ShowDiagnosticView ignores new requests.
        /// </summary>
        DiagnosticView diagnosticView;
        FrameLayout diagnosticViewFrame;

        /// <summary>
        /// Set by UpdateAllBoards and handed to the pager adapter by UpdateBoards. Pager positions
        /// index into this list.
        /// </summary>
        List<BoardParams> boardsList;
        Android.Support.V4.View.ViewPager boardViewPager;
        Android.Support.Design.Widget.TabLayout dotsTabLayout;

        /// <summary>
        /// Overlay views currently drawn over the board image. GeneratePointerView detaches and
        /// nulls all three before drawing new ones.
        /// </summary>
        View _rectSlotBorder;
        View _slotPointer;
        TextView _slotTextView;

        /// <summary>
        /// Last status passed to UpdateExpansionStatusInfo, replayed by OnCreateView when the
        /// status widgets are recreated.
        /// </summary>
        BoardStatus _boardStatus;
        ImageView _imageBoardStatus;
        TextView _textBoardStatus;

        public event EventHandler<DeviceNodeSelection> OnDeviceNodeUpdated;
        public event EventHandler<DeviceNode> OnDiagnosticViewRequested;
        public event EventHandler<int> OnCardFocusReceived;
        public event EventHandler<int> OnNextBoardRequested;
        public event EventHandler OnFragmentShown;
        public event EventHandler OnFragmentHidden;

        public Dictionary<int, IDeviceNodeViewItem> DeviceNodes
        {
            get
            {
                return _deviceNodes;
            }
            set
            {
                // A null assignment is ignored, so the previous nodes and adapter stay in place.
                if (value is null)
                    return;
                
                _deviceNodes = value;
                // A new adapter is built on every assignment. Before the view exists it is only
                // stored, and OnCreateView attaches it later.
                InitDashboardRecyclerAdapter();
                if (!(recyclerView is null))
                {
                    recyclerView.SetAdapter(adapter);
                    // A one-pixel scroll sets the list moving, so the snap helper looks up the
                    // centred card again after the scroll settles and the overlay is redrawn for
                    // the new data.
                    recyclerView.SmoothScrollBy(1, 0);
                }
            }
        }

        void InitDashboardRecyclerAdapter()
        {
            // The host activity must be a HomeActivity, or the cast throws. If the fragment is not
            // attached yet, null descriptors are passed and OnAttach fills them in.
            adapter = new DashboardRecyclerViewAdapter(_deviceNodes, LocaleManager.Context, !(Activity is null) ? ((HomeActivity)Activity).NodeDescriptors : null);
            adapter.DiagnosticButtonClick += Handle_DiagnosticButtonClick;
            adapter.ViewButtonClick += Adapter_ViewButtonClick;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // Descriptors are filled in only when the adapter was built before attach and received
            // null.
            if (!(adapter is null) && adapter.Descriptors is null && !(Activity is null))
            {
                adapter.Descriptors = ((HomeActivity)Activity).NodeDescriptors;
            }
        }

        /// <summary>
        /// Each button carries its card's node position as a tag stored under the diagnosticBtn id
        /// key. This handler opens the extended status variant of the panel and, unlike the
        /// diagnostic button handler, does not raise OnDiagnosticViewRequested.
        /// </summary>
        void Adapter_ViewButtonClick(object sender, EventArgs e)
        {
            int pos = (int)((Button)sender).GetTag(BLEApp.Droid.Resource.Id.diagnosticBtn);
            var node = _deviceNodes.Values.ElementAt(pos);
            // The host's NodeDescriptors is indexed by the node's PinId.
            ShowDiagnosticView(node, ((HomeActivity)Activity).NodeDescriptors[node.Node.PinId], true);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(BLEApp.Droid.Resource.Layout.fragment_dashboard, container, false);
            boardViewPager = view.FindViewById<Android.Support.V4.View.ViewPager>(BLEApp.Droid.Resource.Id.boardImageViewPager);
            // Starting a drag clears the overlay immediately. The new page's overlay is drawn once
            // SetPrimaryItem reports the page.
            boardViewPager.PageScrollStateChanged += BoardViewPager_PageScrollStateChanged;
            dotsTabLayout = view.FindViewById<Android.Support.Design.Widget.TabLayout>(BLEApp.Droid.Resource.Id.tabLayout);
            // Passing true makes the dot indicator refresh whenever the pager adapter's data
            // changes.
            dotsTabLayout.SetupWithViewPager(boardViewPager, true);

            // The pager adapter starts with no boards. UpdateBoards below hands it the current
            // list.
            BoardViewPagerAdapter boardViewPagerAdapter = new BoardViewPagerAdapter(Activity);
            boardViewPagerAdapter.OnPrimaryViewChanged += BoardViewPagerAdapter_OnPrimaryViewChanged;
            boardViewPager.Adapter = boardViewPagerAdapter;

            dashboardContainer = view.FindViewById<RelativeLayout>(BLEApp.Droid.Resource.Id.dashboardContainer);

            recyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(BLEApp.Droid.Resource.Id.recyclerView);
            recyclerView.HasFixedSize = true;
            // Cards run horizontally, left to right.
            layoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);
            recyclerView.SetLayoutManager(layoutManager);

            // Setup a global layout listener for the first board slot card.  
            recyclerView.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            // The adapter is still null here if DeviceNodes has not been set. In that case the
            // setter attaches it later.
            recyclerView.SetAdapter(adapter);

            // The subclass reports every snap lookup through OnTargetSnapPosChanged.
            snapHelper = new LinearSnapHelperEx();
            snapHelper.OnTargetSnapPosChanged += SnapHelper_OnTargetSnapPosChanged;
            snapHelper.AttachToRecyclerView(recyclerView);

            _imageBoardStatus = view.FindViewById<ImageView>(BLEApp.Droid.Resource.Id.imageBoardStatus);
            _textBoardStatus = view.FindViewById<TextView>(BLEApp.Droid.Resource.Id.textBoardStatus);

            UpdateBoards();

            // The banner is restored for the board that was last primary. TypeUnknown is used when
            // that position is unset (-1) or beyond the current list.
            BoardType initialBoardType = BoardType.TypeUnknown;
            if(!(boardsList is null) && _lastBoardPosition >= 0 && _lastBoardPosition < boardsList.Count)
            {
                initialBoardType = boardsList[_lastBoardPosition].Board;
            }
            UpdateExpansionStatusInfo(initialBoardType, _boardStatus);


            return view;
        }

        /// <summary>
        /// Raised by the pager adapter when a different page becomes primary. The new position is
        /// reported to the host, and the card list is nudged so the overlay is redrawn against the
        /// new board image.
        /// </summary>
        void BoardViewPagerAdapter_OnPrimaryViewChanged(object sender, int position)
        {
            OnNextBoardRequested?.Invoke(this, position);
            if (!(recyclerView is null)) recyclerView.SmoothScrollBy(1, 0);
            // OnCreateView reads this position to pick the initial banner board type.
            _lastBoardPosition = position;
        }

        void BoardViewPager_PageScrollStateChanged(object sender, Android.Support.V4.View.ViewPager.PageScrollStateChangedEventArgs e)
        {
            // Setting the primary position to -1 blocks GeneratePointerView from drawing
            // mid-swipe. Because SetPrimaryItem compares against this position, it also makes
            // OnPrimaryViewChanged fire again even if the user lands back on the same page.
            if(e.State == Android.Support.V4.View.ViewPager.ScrollStateDragging)
            {
                ((BoardViewPagerAdapter)boardViewPager.Adapter).PrimaryViewPosition = -1;
                GeneratePointerView(-1);
            }
        }

        /// <summary>
        /// The panel and its frame belonged to the destroyed view hierarchy. Clearing them lets a
        /// fresh view open a new panel.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            diagnosticView = null;
            diagnosticViewFrame = null;
        }

        /// <summary>
        /// Keeps listening after each layout pass until the adapter is set and a snap view exists.
        /// It then draws the initial overlay and unregisters, so later layouts don't redraw through
        /// here.
        /// </summary>
        public void OnGlobalLayout()
        {
            if (!(adapter is null))
            {
                // FindSnapView in the subclass also raises OnTargetSnapPosChanged, so the overlay
                // is drawn and card focus reported before the line below redraws it.
                var view = snapHelper.FindSnapView(layoutManager);
                if (!(view is null))
                {
                    // Uses the same minus-one offset as the snap helper: adapter position 1 maps
                    // to node position 0.
                    GeneratePointerView(layoutManager.GetPosition(view) - 1);

                    recyclerView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
                }
            }
        }

        /// <summary>
        /// e is the node position (adapter position minus one), or -1 when nothing is snapped. The
        /// overlay is redrawn on every call. OnCardFocusReceived fires only when the position
        /// changes, and it carries the node's NodeIndex rather than the position. For example,
        /// snapping adapter position 3 gives e = 2, the third dictionary value.
        /// </summary>
        void SnapHelper_OnTargetSnapPosChanged(object sender, int e)
        {
            GeneratePointerView(e);

            if (!(_deviceNodes is null) && !(_deviceNodes.Values is null) && _deviceNodes.Values.Count > 0 && e > -1 && _lastTargetSnapPosition != e)
            {
                // UpdateCards later hands this position to the adapter as CurrentHoveredPosition.
                _lastTargetSnapPosition = e;

                OnCardFocusReceived?.Invoke(this, _deviceNodes.Values.ElementAt(e).Node.NodeIndex);
            }
        }

        /// <summary>
        /// Raises OnDiagnosticViewRequested with the clicked button, not this fragment, as sender.
        /// It then opens the base DiagnosticView without the extended status variants.
        /// </summary>
        void Handle_DiagnosticButtonClick(object sender, EventArgs e)
        {
            int pos = (int)((Button)sender).GetTag(BLEApp.Droid.Resource.Id.diagnosticBtn);
            var node = _deviceNodes.Values.ElementAt(pos);
            OnDiagnosticViewRequested?.Invoke(sender, node.Node);
            ShowDiagnosticView(node, ((HomeActivity)Activity).NodeDescriptors[node.Node.PinId], false);
        }

        /// <summary>
        /// A panel is built only when none is showing. With viewExtendedStatus, Ethernet and
        /// aggregate nodes get specialised views. Every other node type, and every call from the
        /// diagnostic button, gets the base DiagnosticView.
        /// </summary>
        void ShowDiagnosticView(IDeviceNodeViewItem node, DeviceNodeDescriptor nodeDescriptor, bool viewExtendedStatus)
        {
            if (diagnosticView is null)
            {
                if (viewExtendedStatus)
                {
                    switch (node.Node.NodeType)
                    {
                        case DeviceNodeType.DeviceNodeStatus_Ethernet:
                            diagnosticView = new EthernetStatusView(node, Activity, nodeDescriptor);
                            break;
                        case DeviceNodeType.DeviceNodeStatus_Aggregate:
                            diagnosticView = new BatteryStatusView(node, Activity, nodeDescriptor);
                            break;
                        default:
                            diagnosticView = new DiagnosticView(node, Activity, nodeDescriptor);
                            break;
                    }
                }
                else
                {
                    diagnosticView = new DiagnosticView(node, Activity, nodeDescriptor);
                }

                // The frame fills dashboardContainer, pinned to both its top and bottom.
                RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                lp.AddRule(LayoutRules.AlignParentTop, 1);
                lp.AddRule(LayoutRules.AlignParentBottom, 1);

                diagnosticViewFrame = new FrameLayout(Activity);
                // A clickable frame consumes touches, so the cards and board pager beneath it
                // don't react while the panel is open.
                diagnosticViewFrame.Clickable = true;
                diagnosticViewFrame.SetClipChildren(false);       // Allows for drop shadow to clip outside of parent
                diagnosticViewFrame.SetClipToPadding(false);       // Allows for drop shadow to clip outside of parent

                // Give the DiagnosticView extra bottom padding so that its contents
                // will not be blocked by the bottom Rab Bar.
                FrameLayout.LayoutParams diagLP = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                TypedValue tv = new TypedValue();
                // The theme's ActionBarSize value serves as the height of the bottom navigation
                // bar.
                Activity.Theme.ResolveAttribute(Android.Resource.Attribute.ActionBarSize, tv, true);

                // Get height of bottom Nav Bar
                int navBarHeight = TypedValue.ComplexToDimensionPixelSize(tv.Data, Resources.DisplayMetrics);
                float dp = Resources.DisplayMetrics.Density;
                // The margin is 20 dp in pixels. For example, density 2.0 gives 40 px on each
                // side, and if the bar resolves to 112 px the bottom margin is 152 px.
                int diagMargin = (int)(20 * dp);

                diagLP.SetMargins(diagMargin, diagMargin, diagMargin, navBarHeight + diagMargin);
                // Elevation reuses the margin value, so it scales with density and stays far above
                // the overlay views' one-dp elevation.
                diagnosticView.Elevation = diagMargin;

                // Node updates from the panel are re-raised with this fragment as sender.
                diagnosticView.OnDeviceNodeUpdated += DiagnosticView_OnDeviceNodeUpdated;

                diagnosticViewFrame.AddView(diagnosticView, diagLP);
                diagnosticViewFrame.Elevation = diagMargin;

                // Added after the existing children and with higher elevation, the frame covers
                // the cards, pager and overlay.
                dashboardContainer.AddView(diagnosticViewFrame, lp);

                // This handles the case when the diagnostic view is closed other than by returning to the observing tab (tab 1)
                diagnosticViewFrame.ChildViewRemoved += DiagnosticViewFrame_ChildViewRemoved;
            }
        }

        /// <summary>
        /// Clears any previous overlay. When the position maps to a pin on a board that has a
        /// coordinate table, it draws a border over the pin area, a 2 dp pointer line on the pin's
        /// stored side, and a round label with the pin number. Passing -1, or any out-of-range
        /// position, only clears. Geometry is converted from fractions of the drawable to container
        /// pixels through the ImageView's image matrix.
        /// </summary>
        void GeneratePointerView(int positionInList)
        {
            // Each view is detached from whatever parent currently holds it before the reference
            // is dropped.
            if (!(_rectSlotBorder is null))
            {
                ((ViewGroup)_rectSlotBorder.Parent).RemoveView(_rectSlotBorder);
                _rectSlotBorder = null;
            }
            if (!(_slotPointer is null))
            {
                ((ViewGroup)_slotPointer.Parent).RemoveView(_slotPointer);
                _slotPointer = null;
            }
            if (!(_slotTextView is null))
            {
                ((ViewGroup)_slotTextView.Parent).RemoveView(_slotTextView);
                _slotTextView = null;
            }

            // pinId is PinId minus one and indexes the coordinate tables. For example, PinId 3
            // reads entry 2, and the label shows 3 again.
            int pinId = -1;
            // This checks only the bounds. Dictionary enumeration order decides which node sits at
            // each position.
            if (positionInList >= 0 && positionInList < _deviceNodes.Count)
            {
                pinId = _deviceNodes.Values.ElementAt(positionInList).Node.PinId - 1;
            }
            

            if (!(boardViewPager is null))
            {
                ControllerImageHelper.PinCoordinate pinCoordinate = null;

                // CurrentView is the page last made primary, and it is null before any page has
                // been.
                View currentView = ((BoardViewPagerAdapter)boardViewPager.Adapter).CurrentView;
                ImageView imageView = currentView?.FindViewById<ImageView>(Resource.Id.boardImageView);
                // Drawing needs an image, a valid pin and a primary page inside boardsList. After
                // a drag sets the primary position to -1, nothing is drawn until a page settles.
                if (!(imageView is null) && pinId >= 0 && ((BoardViewPagerAdapter)boardViewPager.Adapter).PrimaryViewPosition >= 0 && ((BoardViewPagerAdapter)boardViewPager.Adapter).PrimaryViewPosition < boardsList.Count)
                {
                    // The primary page's board type picks the coordinate table. A pin past the end
                    // of the table yields null, so nothing is drawn.
                    switch (boardsList[((BoardViewPagerAdapter)boardViewPager.Adapter).PrimaryViewPosition].Board)
                    {
                        case BoardType.MainBoard:
                            pinCoordinate = pinId < ControllerImageHelper.mainBoardPinCoordinates.Length ? ControllerImageHelper.mainBoardPinCoordinates[pinId] : null;
                            break;
                        case BoardType.ExpansionSlotBoard:
                            pinCoordinate = pinId < ControllerImageHelper.expansionSlotBoardPinCoordinates.Length ? ControllerImageHelper.expansionSlotBoardPinCoordinates[pinId] : null;
                            break;
                        case BoardType.OutputBoard:
                            pinCoordinate = pinId < ControllerImageHelper.outputExpansionSlotBoardPinCoordinates.Length ? ControllerImageHelper.outputExpansionSlotBoardPinCoordinates[pinId] : null;
                            break;
                        // These board types have no table here, so no overlay appears on them.
                        case BoardType.TemperatureOutputBoard:
                        case BoardType.CurrentOutputBoard:
                        case BoardType.LoadShareBoard:
                            break;
                        default:
                            break;
                    }
                }

                if(!(pinCoordinate is null)) { 
                    // In the Android image matrix, indices 0 and 4 hold the x and y scale, and
                    // indices 2 and 5 hold the x and y translation.
                    float[] imageViewMatrix = new float[9];
                    imageView.ImageMatrix.GetValues(imageViewMatrix);

                    _rectSlotBorder = new View(Activity);
                    // Each pin gets its own id so the pointer and label can use AlignTop and Below
                    // rules relative to this border. The id is a layout resource id offset by
                    // pinId.
                    _rectSlotBorder.Id = Resource.Layout.expansion_slot_layout + pinId;
                    _rectSlotBorder.SetBackgroundResource(Resource.Color.cardview_light_background);

                    // Rectangle fields are fractions of the drawable. For example, a 400 px wide
                    // drawable scaled by 1.5 with a rectangle width of 0.1 gives a 60 px wide
                    // border.
                    RelativeLayout.LayoutParams rectParams = new RelativeLayout.LayoutParams(
                        (int)(imageView.Drawable.Bounds.Width() * imageViewMatrix[0] * pinCoordinate.rectangle.Width), 
                        (int)(imageView.Drawable.Bounds.Height() * imageViewMatrix[4] * pinCoordinate.rectangle.Height));

                    // Left is the image view's left margin plus the image translation plus the
                    // scaled rectangle left, minus 2 dp so the border sits just outside the pin
                    // area. Margin 16, translation 10, 400 × 1.5 × 0.25 = 150 and density 2 give
                    // 16 + 10 + 150 − 4 = 172. The cast requires the image view to sit in a
                    // LinearLayout.
                    int left = ((LinearLayout.LayoutParams)imageView.LayoutParameters).LeftMargin;
                    left += (int)imageViewMatrix[2];
                    left += (int)(imageView.Drawable.Bounds.Width() * imageViewMatrix[0] * pinCoordinate.rectangle.Left);
                    left -= (int)(2 * Resources.DisplayMetrics.Density);

                    // Top is computed the same way from the top margin, the y translation (index
                    // 5) and the y scale (index 4).
                    int top = ((LinearLayout.LayoutParams)imageView.LayoutParameters).TopMargin;
                    top += (int)imageViewMatrix[5];
                    top += (int)(imageView.Drawable.Bounds.Height() * imageViewMatrix[4] * pinCoordinate.rectangle.Top);
                    top -= (int)(2 * Resources.DisplayMetrics.Density);

                    // With no alignment rules, these margins place the border at absolute left and
                    // top offsets inside the RelativeLayout.
                    rectParams.SetMargins(left, top, 0, 0);

                    // One dp of elevation lifts the overlay views above siblings drawn without
                    // elevation.
                    _rectSlotBorder.Elevation = Resources.DisplayMetrics.Density;

                    dashboardContainer.AddView(_rectSlotBorder, rectParams);


                    _slotPointer = new View(Activity);
                    _slotPointer.Elevation = Resources.DisplayMetrics.Density;
                    _slotPointer.SetBackgroundColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Context, Resource.Color.appGold)));

                    _slotTextView = new TextView(Activity);
                    _slotTextView.Text = (pinId + 1).ToString();
                    _slotTextView.Gravity = GravityFlags.Center;
                    _slotTextView.SetTypeface(_slotTextView.Typeface, Android.Graphics.TypefaceStyle.Bold);
                    _slotTextView.Elevation = Resources.DisplayMetrics.Density;
                    _slotTextView.SetBackgroundResource(Resource.Drawable.circular_background_highlight);

                    // Each direction puts the pointer line on one side of the border and the label
                    // at the line's far end. pinCoordinate.pointerWidth is multiplied by density,
                    // so it is treated as a dp length.
                    switch (pinCoordinate.pinDirection)
                    {
                        case ControllerImageHelper.PinDirection.Left:
                            {
                                // A horizontal line pointerWidth dp long and 2 dp thick, ending at
                                // the border's left edge.
                                RelativeLayout.LayoutParams pointerLP = new RelativeLayout.LayoutParams((int)(Resources.DisplayMetrics.Density * 
                                                                                                              pinCoordinate.pointerWidth), (int)(Resources.DisplayMetrics.Density * 2));
                                pointerLP.AddRule(LayoutRules.AlignTop, _rectSlotBorder.Id);

                                // AlignTop measures this margin from the border's top. Half the
                                // scaled rectangle height therefore puts the line at the border's
                                // vertical centre.
                                int topMargin = (int)(pinCoordinate.rectangle.Height *
                                    imageView.Drawable.Bounds.Height() * imageViewMatrix[4] * 0.5f);

                                int leftMargin = left - (int)(Resources.DisplayMetrics.Density * 
                                                              pinCoordinate.pointerWidth);

                                pointerLP.SetMargins(leftMargin, topMargin, 0, 0);
                                dashboardContainer.AddView(_slotPointer, pointerLP);

                                // Slot label
                                RelativeLayout.LayoutParams slotLabelLP = new RelativeLayout.LayoutParams((int)(Resources.DisplayMetrics.Density * 24),
                                                                                                          (int)(Resources.DisplayMetrics.Density * 24));

                                slotLabelLP.AddRule(LayoutRules.AlignTop, _rectSlotBorder.Id);

                                // Raising the 24 dp label by 10 dp centres it roughly on the 2 dp
                                // line. Its left is set so the label ends where the line starts.
                                int slotLabelTopMargin = (int)((pinCoordinate.rectangle.Height *
                                                          imageView.Drawable.Bounds.Height() * imageViewMatrix[4] * 0.5f) - Resources.DisplayMetrics.Density * 10);
                                int slotLabelLeftMargin = leftMargin - (int)(Resources.DisplayMetrics.Density * 24);

                                slotLabelLP.SetMargins(slotLabelLeftMargin, slotLabelTopMargin, 0, 0);
                                dashboardContainer.AddView(_slotTextView, slotLabelLP);
                                break;
                            }
                        case ControllerImageHelper.PinDirection.Down:
                            {
                                // A vertical 2 dp line running from the border's bottom to the
                                // drawable's bottom edge, then pointerWidth dp further. For
                                // example, rectangle bottom 0.8 on a 300 px drawable at scale 1
                                // gives 60 px plus the extra.
                                RelativeLayout.LayoutParams pointerLP = new RelativeLayout.LayoutParams(
                                    (int)(Resources.DisplayMetrics.Density * 2),
                                    (int)(imageView.Drawable.Bounds.Height() * imageViewMatrix[4] *
                                          (1 - pinCoordinate.rectangle.Bottom)) +
                                    (int)(Resources.DisplayMetrics.Density * (pinCoordinate.pointerWidth)));
                                pointerLP.AddRule(LayoutRules.Below, _rectSlotBorder.Id);

                                // The line is centred horizontally on the border.
                                int leftMargin = left + (int)(pinCoordinate.rectangle.Width *
                                    imageView.Drawable.Bounds.Width() * imageViewMatrix[0] * 0.5f);

                                pointerLP.SetMargins(leftMargin, 0, 0, 0);
                                dashboardContainer.AddView(_slotPointer, pointerLP);

                                // Slot label
                                RelativeLayout.LayoutParams slotLabelLP = new RelativeLayout.LayoutParams((int)(Resources.DisplayMetrics.Density * 24),
                                                                                                          (int)(Resources.DisplayMetrics.Density * 24));

                                slotLabelLP.AddRule(LayoutRules.Below, _rectSlotBorder.Id);

                                // Shifting the label 12 dp left centres its 24 dp width on the
                                // line. A top margin equal to the line height places it just below
                                // the line's end.
                                int slotLabelLeftMargin = (int)(leftMargin - Resources.DisplayMetrics.Density * 12);
                                int slotLabelTopMargin = pointerLP.Height;

                                slotLabelLP.SetMargins(slotLabelLeftMargin, slotLabelTopMargin, 0, 0);
                                dashboardContainer.AddView(_slotTextView, slotLabelLP);
                                break;
                            }
                        case ControllerImageHelper.PinDirection.Right:
                            {
                                // The mirror of the left case: a horizontal line starting at the
                                // border's right edge.
                                RelativeLayout.LayoutParams pointerLP = new RelativeLayout.LayoutParams((int)(Resources.DisplayMetrics.Density * 
                                                                                                              pinCoordinate.pointerWidth), (int)(Resources.DisplayMetrics.Density * 2));
                                pointerLP.AddRule(LayoutRules.AlignTop, _rectSlotBorder.Id);

                                int topMargin = (int)(pinCoordinate.rectangle.Height *
                                    imageView.Drawable.Bounds.Height() * imageViewMatrix[4] * 0.5f);

                                // The border's right edge is its left plus its width.
                                int rightMargin = left + rectParams.Width;

                                pointerLP.SetMargins(rightMargin, topMargin, 0, 0);
                                dashboardContainer.AddView(_slotPointer, pointerLP);

                                // Slot label
                                RelativeLayout.LayoutParams slotLabelLP = new RelativeLayout.LayoutParams((int)(Resources.DisplayMetrics.Density * 24),
                                                                                                          (int)(Resources.DisplayMetrics.Density * 24));

                                slotLabelLP.AddRule(LayoutRules.AlignTop, _rectSlotBorder.Id);

                                var labelTop = (int)((pinCoordinate.rectangle.Height *
                                                      imageView.Drawable.Bounds.Height() * imageViewMatrix[4] * 0.5f) - Resources.DisplayMetrics.Density * 12);
                                // The label starts where the line ends, and it is raised 12 dp to
                                // centre it on the line.
                                var labelLeft = rightMargin + (int)(Resources.DisplayMetrics.Density * pinCoordinate.pointerWidth);

                                slotLabelLP.SetMargins(labelLeft, labelTop, 0, 0);
                                dashboardContainer.AddView(_slotTextView, slotLabelLP);
                                break;
                            }
                        case ControllerImageHelper.PinDirection.Up:
                            // The line height is 2 × pointerWidth dp, scaled by the image's y
                            // scale.
                            RelativeLayout.LayoutParams pointerUpLP = new RelativeLayout.LayoutParams((int)(Resources.DisplayMetrics.Density * 2),
                                                                                                      (int)(Resources.DisplayMetrics.Density * 2 * pinCoordinate.pointerWidth * imageViewMatrix[4]));
                            pointerUpLP.AddRule(LayoutRules.Below, _rectSlotBorder.Id);

                            int leftPointerUpMargin = left + (int)(rectParams.Width * 0.5f);
                            // Below the border with a negative margin of border height plus line
                            // height, the line's top ends up at the border's top minus the line
                            // height. The line therefore sits directly above the border.
                            int topPointerUpMargin = -((int)(rectParams.Height + 
                                                             (Resources.DisplayMetrics.Density * (2 * pinCoordinate.pointerWidth * imageViewMatrix[4]))));

                            pointerUpLP.SetMargins(leftPointerUpMargin, topPointerUpMargin, 0, 0);
                            dashboardContainer.AddView(_slotPointer, pointerUpLP);

                            // Slot label
                            RelativeLayout.LayoutParams slotLabelUpLP = new RelativeLayout.LayoutParams((int)(Resources.DisplayMetrics.Density * 24),
                                                                                                        (int)(Resources.DisplayMetrics.Density * 24));

                            slotLabelUpLP.AddRule(LayoutRules.Below, _rectSlotBorder.Id);

                            int labelLeftMargin2 = (int)(leftPointerUpMargin - Resources.DisplayMetrics.Density * 10);
                            // A further 24 dp up puts the label's bottom at the line's top,
                            // shifted 10 dp left.
                            int labelTopMargin = topPointerUpMargin - (int)(Resources.DisplayMetrics.Density * 24);

                            slotLabelUpLP.SetMargins(labelLeftMargin2, labelTopMargin, 0, 0);
                            dashboardContainer.AddView(_slotTextView, slotLabelUpLP);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fires for any child leaving the frame. Only removal of the current panel tears down the
        /// frame and clears both fields, after which ShowDiagnosticView can open a new panel.
        /// </summary>
        void DiagnosticViewFrame_ChildViewRemoved(object sender, ViewGroup.ChildViewRemovedEventArgs e)
        {
            if(e.Child == diagnosticView)
            {
                diagnosticView = null;
                ((ViewGroup)diagnosticViewFrame.Parent).RemoveView(diagnosticViewFrame);
                diagnosticViewFrame = null;
            }
        }

        void DiagnosticView_OnDeviceNodeUpdated(object sender, DeviceNodeSelection e)
        {
            OnDeviceNodeUpdated?.Invoke(this, e);
        }

        /// <summary>
        /// Hands the adapter the last snapped node position as CurrentHoveredPosition and rebinds
        /// every card, then refreshes an open panel.
        /// </summary>
        public void UpdateCards()
        {
            if (!(adapter is null))
            {
                adapter.CurrentHoveredPosition = _lastTargetSnapPosition;
                adapter.NotifyDataSetChanged();
            }
            if (!(diagnosticView is null))
            {
                diagnosticView.UpdateDeviceNode();
            }
        }

        /// <summary>
        /// Refreshes only an open diagnostic panel and leaves the cards as they are.
        /// </summary>
        public void UpdateDeviceNodeEvents(DeviceNode node)
        {
            if (!(diagnosticView is null))
            {
                diagnosticView.UpdateDeviceNode();
            }
        }

        /// <summary>
        /// Asks an open panel to close and scrolls the cards back to the first item. layoutManager
        /// is null before OnCreateView, so the scroll is skipped then.
        /// </summary>
        public void ResetDashboard()
        {
            if (!(diagnosticView is null))
            {
                diagnosticView.Close();
            }
            layoutManager?.ScrollToPosition(0);
        }

        /// <summary>
        /// Clears the overlay because it belonged to the previous board state. It is drawn again on
        /// the next snap report.
        /// </summary>
        public void UpdateCurrentBoard(BoardParams parameters)
        {
            GeneratePointerView(-1);
            UpdateExpansionStatusInfo(parameters.Board, parameters.Status);
        }

        /// <summary>
        /// Pushes boardsList into the pager adapter, which recreates its pages because
        /// GetItemPosition returns PositionNone. It then jumps to the first board without
        /// animation.
        /// </summary>
        void UpdateBoards()
        {
            if (!(boardViewPager is null) && !(boardViewPager.Adapter is null))
            {
                ((BoardViewPagerAdapter)boardViewPager.Adapter).BoardsList = boardsList;
                if(!(boardsList is null) && boardsList.Count > 0)
                {
                    boardViewPager.SetCurrentItem(0, false);
                }
            }
            if(!(recyclerView is null))
            {
                // The nudge lets the snap helper report again, so the overlay follows the new
                // board pages.
                recyclerView.SmoothScrollBy(1, 0);
            }
        }

        /// <summary>
        /// Safe to call before the view exists: the list is stored, and OnCreateView pushes it into
        /// the new pager.
        /// </summary>
        public void UpdateAllBoards(List<BoardParams> boards)
        {
            GeneratePointerView(-1);
            boardsList = boards;
            UpdateBoards();       
        }

        /// <summary>
        /// StatusUnknown shows the cards, and any other status hides them and shows the icon and
        /// text instead. If the widgets don't exist yet, only the status is stored, for
        /// OnCreateView to replay.
        /// </summary>
        private void UpdateExpansionStatusInfo(BoardType boardType, BoardStatus status)
        {
            if (!(recyclerView is null) && !(_imageBoardStatus is null) && !(_textBoardStatus is null))
            {
                if (status == BoardStatus.StatusUnknown)
                {
                    recyclerView.Visibility = ViewStates.Visible;
                    _imageBoardStatus.Visibility = ViewStates.Gone;
                    _textBoardStatus.Visibility = ViewStates.Gone;
                }
                else
                {
                    recyclerView.Visibility = ViewStates.Gone;
                    _imageBoardStatus.Visibility = ViewStates.Visible;
                    _textBoardStatus.Visibility = ViewStates.Visible;     
                }
                
                // A status with no case keeps whatever icon and text the banner already had, but
                // the banner stays visible.
                switch (status)
                {
                    case BoardStatus.Normal:
                        _imageBoardStatus.SetImageResource(Resource.Drawable.check_filled_green);
                        _textBoardStatus.Text = GetString(Resource.String.board_normal);
                        _textBoardStatus.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Context, Resource.Color.DimGray)));
                        break;
                    case BoardStatus.BoardMissing:
                        _imageBoardStatus.SetImageResource(Resource.Drawable.warning_functional_yellow);
                        _textBoardStatus.Text = GetString(Resource.String.missing_board);
                        _textBoardStatus.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Context, Resource.Color.DimGoldenrod)));

                        break;
                    case BoardStatus.BoardUnconfigured:
                        _imageBoardStatus.SetImageResource(Resource.Drawable.check_filled_green);
                        // The unconfigured text is prefixed with the board type name, which is
                        // empty for MainBoard and for types without a case.
                        _textBoardStatus.Text = GetBoardTypeName(boardType) + " " + GetString(Resource.String.board_unconfigured);
                        _textBoardStatus.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Context, Resource.Color.DimGoldenrod)));
                        break;

                    default: 
                        break;
                }
            }

            _boardStatus = status;
        }

        /// <summary>
        /// Returns an empty string for MainBoard and for any type that has no case.
        /// </summary>
        private string GetBoardTypeName(BoardType boardType)
        {
            string boardTypeText = "";
            switch (boardType)
            {
                case BoardType.ExpansionSlotBoard:
                    boardTypeText = GetString(Resource.String.expansion_slot_board);
                    break;

                case BoardType.OutputBoard:
                    boardTypeText = GetString(Resource.String.output_slot_board);
                    break;

                case BoardType.MainBoard:
                    break;

                case BoardType.TemperatureOutputBoard:
                    boardTypeText = GetString(Resource.String.temperature_output_slot_board);
                    break;

                case BoardType.CurrentOutputBoard:
                    boardTypeText = GetString(Resource.String.current_output_slot_board);
                    break;

                case BoardType.LoadShareBoard:
                    boardTypeText = GetString(Resource.String.load_share_slot_board);
                    break;

                default: break;
            }

            return boardTypeText;
        }

        /// <summary>
        /// Every assignment raises OnFragmentShown or OnFragmentHidden, even when the value does
        /// not change.
        /// </summary>
        public override bool UserVisibleHint
        {
            get => base.UserVisibleHint;
            set
            {
                base.UserVisibleHint = value;
                if (value)
                {
                    OnFragmentShown?.Invoke(this, new EventArgs());
                }
                else
                {
                    OnFragmentHidden?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// -1 until a page first becomes primary. OnCreateView uses it to choose the initial banner
        /// board type.
        /// </summary>
        int _lastBoardPosition = -1;
        /// <summary>
        /// -1 until a card is focused. SnapHelper_OnTargetSnapPosChanged compares against it to
        /// suppress repeated focus events.
        /// </summary>
        int _lastTargetSnapPosition = -1;

        /// <summary>
        /// Extends the snap helper so each FindSnapView call reports the snapped card's position
        /// minus one, or -1 when no card is snapped. It also moves the hovered state of the card's
        /// editBtn from the previous snap view to the new one. FindSnapView is called by the base
        /// snapping logic and by OnGlobalLayout, so the same position can be reported more than
        /// once.
        /// </summary>
        private class LinearSnapHelperEx : LinearSnapHelper
        {
            public event EventHandler<int> OnTargetSnapPosChanged;

            /// <summary>
            /// The card view returned by the previous lookup, whose button is un-hovered when the
            /// snap moves.
            /// </summary>
            View prevSnapView = null;

            public override View FindSnapView(RecyclerView.LayoutManager layoutManager)
            {
                // Get the view that is in the center and prevents rolling any more to the right
                View view = base.FindSnapView(layoutManager);

                if (!(view is null))
                {

                    // Make hovered button appear gold
                    var btn = view.FindViewById<Button>(Resource.Id.editBtn);
                    if (!(btn is null))
                    {
                        btn.Hovered = true;
                    }

                    int newTargetSnapPos = layoutManager.GetPosition(view);


                    // Subtracting one turns the adapter position into a node position. Adapter
                    // position 0 gives -1, which the fragment treats as no node.
                    OnTargetSnapPosChanged?.Invoke(this, newTargetSnapPos - 1);
                }
                else
                {
                    OnTargetSnapPosChanged?.Invoke(this, -1);
                }

                // The old card is un-hovered only when the snap view actually changed.
                if (!(prevSnapView is null) && prevSnapView != view)
                {
                    // Make prev button appear grayish
                    var btn = prevSnapView.FindViewById<Button>(Resource.Id.editBtn);
                    if (!(btn is null))
                    {
                        btn.Hovered = false;
                    }

                }

                prevSnapView = view;

                return view;
            }
        }

        /// <summary>
        /// Each page is an inflated image layout that shows the picture for one board type. The
        /// page made primary becomes CurrentView, which GeneratePointerView uses to place the
        /// overlay.
        /// </summary>
        private class BoardViewPagerAdapter : Android.Support.V4.View.PagerAdapter
        {
            private Context _context;
            private LayoutInflater _layoutInflater;
            private View _currentView;
            List<BoardParams> boardsList;

            public EventHandler<int> OnPrimaryViewChanged;

            public List<BoardParams> BoardsList
            {
                get => boardsList;
                set
                {
                    boardsList = value;
                    // Setting the list notifies the pager, which reloads all pages.
                    NotifyDataSetChanged();
                }
            }

            public View CurrentView => _currentView;
            public int PrimaryViewPosition
            {
                get
                {
                    return _primaryViewPosition;
                }
                set
                {
                    _primaryViewPosition = value;
                }
            }
            /// <summary>
            /// -1 until the pager first sets a primary item, and again after each drag start.
            /// </summary>
            private int _primaryViewPosition = -1;

            public BoardViewPagerAdapter(Context context)
            {
                _context = context;
                _layoutInflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            public override int Count => boardsList is null ? 0 : boardsList.Count;

            public override bool IsViewFromObject(View view, Java.Lang.Object @object)
            {
                // The page object is the inflated view itself. The cast requires its root to be a
                // LinearLayout.
                return view == ((LinearLayout)@object);
            }

            public override int GetItemPosition(Java.Lang.Object @object)
            {
                // PositionNone makes the pager destroy and recreate every page on
                // NotifyDataSetChanged, so pages always match the current list.
                return PositionNone;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                View view = _layoutInflater.Inflate(BLEApp.Droid.Resource.Layout.image_view_layout, container, false);

                ImageView imageView = view.FindViewById<ImageView>(Resource.Id.boardImageView);

                // Board types without a case keep the layout's default image.
                switch (boardsList[position].Board)
                {
                    case BoardType.MainBoard:
                        imageView.SetImageResource(Resource.Drawable.dcm501_img);
                        break;
                    case BoardType.ExpansionSlotBoard:
                        imageView.SetImageResource(Resource.Drawable.expansion_slot_img);
                        break;
                    case BoardType.OutputBoard:
                        imageView.SetImageResource(Resource.Drawable.output_slot_img);
                        break;
                    case BoardType.TemperatureOutputBoard:
                        imageView.SetImageResource(Resource.Drawable.temperature_slot_img);
                        break;
                    case BoardType.CurrentOutputBoard:
                        imageView.SetImageResource(Resource.Drawable.current_slot_img);
                        break;
                    case BoardType.LoadShareBoard:
                        imageView.SetImageResource(Resource.Drawable.load_share_slot_img);
                        break;
                    default: break;
                }

                container.AddView(view);
                return view;
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
            {
                container.RemoveView((LinearLayout)@object);
            }

            /// <summary>
            /// The pager calls this many times during layout and scrolling. The event fires only
            /// when the page object or the position differs from the stored one. For example, after
            /// a drag sets the position to -1, settling on page 2 fires with 2 even if page 2 was
            /// already primary.
            /// </summary>
            public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
            {
                if(_currentView != ((View)@object) || position != _primaryViewPosition)
                {
                    _currentView = (View)@object;
                    _primaryViewPosition = position;
                    OnPrimaryViewChanged?.Invoke(this, position);
                }
            }
        }
    }
}
