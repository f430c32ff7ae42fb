/*
 * Binds a dictionary of device node view items to a RecyclerView and pads the list with one
 * invisible spacer cell at each end, so item i sits at adapter position i + 1. GetItemViewType
 * picks a row kind from the node type, OnCreateViewHolder inflates one of two layouts for that
 * kind, and OnBindViewHolder sizes the cell and calls the matching Bind method on the nested
 * ViewHolder, passing the descriptor looked up by the node's PinId. Ordinal rows are filled
 * through the ViewHolder's Type setter, which picks labels and colors per node type and then
 * outlines the node ID with the status color. Clicks on the diagnostic and view buttons are
 * re-raised as adapter events; the diagnostic one is raised only for the row marked by
 * CurrentHoveredPosition.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Resources;
using BLEApp.Droid.AppAdapter.Utils;
using BLEApp.CrossPlatform.View.Interfaces;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using System;
using System.Collections.Generic;
using System.Linq;
using BLEApp.CrossPlatform.Helper;
using BLEApp.CrossPlatform.View.Models;

namespace BLEApp.Droid.AppAdapter.Controllers.Adapters
{
	public class DashboardRecyclerViewAdapter : RecyclerView.Adapter
	{
		/// <summary>
		/// Item index (0-based, spacers not counted) whose diagnostic button is marked hovered; -1
		/// marks no row. Setting it does not notify the adapter, so the change shows only when rows
		/// are next bound.
		/// </summary>
		private int _currentHoveredPosition = -1;
		public int CurrentHoveredPosition
		{
			get
			{
				return _currentHoveredPosition;
			}
			set
			{
				_currentHoveredPosition = value;
			}
		}
		/// <summary>
		/// The caller's dictionary is kept as given, and rows follow the order in which ElementAt
		/// walks _items.Values, not the keys.
		/// </summary>
		private readonly Dictionary<int, IDeviceNodeViewItem> _items;
		private Context _context;
		/// <summary>
		/// Keyed by the node's PinId. OnBindViewHolder reads it for every ordinal, GPRS and dual
		/// row.
		/// </summary>
		private Dictionary<int, DeviceNodeDescriptor> _descriptors;
		/// <summary>
		/// Replacing the descriptors calls NotifyDataSetChanged so that every visible row is
		/// rebound with the new names, IDs and images.
		/// </summary>
		public Dictionary<int, DeviceNodeDescriptor> Descriptors
		{
			get { return _descriptors; }
			set
			{
				_descriptors = value;
				NotifyDataSetChanged();
			}
		}
		public DashboardRecyclerViewAdapter(Dictionary<int, IDeviceNodeViewItem> items, Context context, Dictionary<int, DeviceNodeDescriptor> descriptors)
		{
			_items = items;
			_context = context;
			_descriptors = descriptors;
		}

		public event EventHandler DiagnosticButtonClick;
		public event EventHandler ViewButtonClick;

		/// <summary>
		/// A null dictionary yields a fresh default descriptor. Otherwise the dictionary indexer is
		/// used, and it throws KeyNotFoundException when no entry has this PinId.
		/// </summary>
		private DeviceNodeDescriptor GetDeviceNodeDescriptorByKey(int key)
		{
			if (_descriptors == null)
				return new DeviceNodeDescriptor();
			return _descriptors[key];
		}
		/// <summary>
		/// The two extra positions are the leading and trailing spacers, so 3 items give 5
		/// positions and positions 0 and 4 are spacers. A null item dictionary gives 0 positions
		/// and no spacers.
		/// </summary>
		public override int ItemCount
		{
			get
			{
				if (_items == null)
					return 0;
				return _items.Count + 2;
			}
		}

		/// <summary>
		/// Spacers are handled first and return early. For real rows the item is read at position -
		/// 1 and bound with the method that matches the holder's itemType. That itemType comes from
		/// GetItemViewType, so the holder already has the views that method needs.
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// A recycled holder may have been a spacer, which was made invisible and given a
			// different width, so both are reset on every bind.
			holder.ItemView.Visibility = ViewStates.Visible;
			var layoutParams = holder.ItemView.LayoutParameters;
			// Real cells are 200 density-independent pixels wide. At a density of 2.0 that is 400
			// px.
			layoutParams.Width = (int)(200 * _context.Resources.DisplayMetrics.Density);
			holder.ItemView.LayoutParameters = layoutParams;
			// The first and last positions are spacers, a quarter of the screen width and
			// invisible. On a 1080 px wide screen that is 270 px.
			if (position == 0 || position == (ItemCount - 1))
			{
				layoutParams.Width = (int)(_context.Resources.DisplayMetrics.WidthPixels * 0.25);
				holder.ItemView.LayoutParameters = layoutParams;
				holder.ItemView.Visibility = ViewStates.Invisible;
				return;
			}

			if (_items != null)
			{
				// Shifts by one to skip the leading spacer, so position 1 shows the first value in
				// _items.
				var viewItem = _items.Values.ElementAt(position - 1);
				if (((ViewHolder)holder).itemType == ItemType.Item_Ordinal)
				{
					((ViewHolder)holder).BindOrdinalDeviceNode(viewItem, GetDeviceNodeDescriptorByKey(viewItem.Node.PinId));
				}
				else if (((ViewHolder)holder).itemType == ItemType.Item_GPRS)
				{
					((ViewHolder)holder).BindGprsDeviceNode(viewItem, GetDeviceNodeDescriptorByKey(viewItem.Node.PinId));
				}
				else if (((ViewHolder)holder).itemType == ItemType.Item_Dual)
				{
					((ViewHolder)holder).BindDualDeviceNode(viewItem, GetDeviceNodeDescriptorByKey(viewItem.Node.PinId));
				}
			}
		
			// Only ordinal layouts have the diagnostic and view buttons. Both buttons are tagged
			// with the item index so event handlers can find the row. Each handler is removed
			// before it is added, so a recycled holder that is bound again still raises one click
			// event, not several.
			if (((ViewHolder)holder).itemType == ItemType.Item_Ordinal)
			{
				// The diagnostic button's Hovered flag is set only for the row at
				// CurrentHoveredPosition, and DiagnosticButton_Click checks that flag.
				if (position - 1 != _currentHoveredPosition)
					((ViewHolder)holder).diagnosticButton.Hovered = false;
				else
					((ViewHolder)holder).diagnosticButton.Hovered = true;
				((ViewHolder)holder).diagnosticButton.SetTag(Resource.Id.TAG_KEY, (position - 1));
				((ViewHolder)holder).diagnosticButton.Click -= DiagnosticButton_Click;
				((ViewHolder)holder).diagnosticButton.Click += DiagnosticButton_Click;

				((ViewHolder)holder).viewButton.SetTag(Resource.Id.TAG_KEY, (position - 1));
				((ViewHolder)holder).viewButton.Click -= ViewButton_Click;
				((ViewHolder)holder).viewButton.Click += ViewButton_Click;

			}
		}

		/// <summary>
		/// Passes the clicked button on as sender, so subscribers can read the item index from its
		/// TAG_KEY tag.
		/// </summary>
		private void ViewButton_Click(object sender, EventArgs e)
		{
			ViewButtonClick?.Invoke(sender, e);
		}

		/// <summary>
		/// Clicks on a diagnostic button that was not marked hovered when its row was last bound
		/// are dropped.
		/// </summary>
		private void DiagnosticButton_Click(object sender, EventArgs e)
		{
			if (((Button)sender).Hovered)
				DiagnosticButtonClick?.Invoke(sender, e);
		}

		/// <summary>
		/// View type 0 (Item_Ordinal, which includes spacers) inflates listitem_dashboard_status.
		/// Types 1 and 2 (GPRS and dual) share listitem_dashboard_status_type3, and the ViewHolder
		/// then looks up views by that type.
		/// </summary>
		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			View itemView;

			if (viewType == 0)
			{
				itemView = LayoutInflater.From(_context).Inflate(Resource.Layout.listitem_dashboard_status, parent, false);
			}
			else
			{
				itemView = LayoutInflater.From(_context).Inflate(Resource.Layout.listitem_dashboard_status_type3, parent, false);
			}

			ViewHolder vh = new ViewHolder(itemView, _context, (ItemType)viewType);
			return vh;
		}

		/// <summary>
		/// Spacers report Item_Ordinal, so they reuse the ordinal layout. A real row is GPRS or
		/// dual only for GPRSRedPort and DualPort node types; every other node type is ordinal.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			if (position == 0 || position == (ItemCount - 1))
			{
				return (int)ItemType.Item_Ordinal;
			}

			if (_items != null)
			{
				var viewItem = _items.Values.ElementAt(position - 1);
				if (viewItem.Node.NodeType == DeviceNodeType.GPRSRedPort)
					return (int)ItemType.Item_GPRS;
				else if (viewItem.Node.NodeType == DeviceNodeType.DualPort)
					return (int)ItemType.Item_Dual;
				return (int)ItemType.Item_Ordinal;
			}
			return (int)ItemType.Item_Ordinal;
		}

		/// <summary>
		/// The int values 0, 1 and 2 are used as RecyclerView view types. OnCreateViewHolder tests
		/// for 0, so Item_Ordinal must stay first.
		/// </summary>
		public enum ItemType
		{
			Item_Ordinal,
			Item_GPRS,
			Item_Dual
		}

		/// <summary>
		/// Holds the looked-up child views of one row. Which fields are set depends on the ItemType
		/// given to the constructor; the others stay null, so only the Bind method that matches
		/// itemType may be called on a holder.
		/// </summary>
		public class ViewHolder : RecyclerView.ViewHolder
		{
			private Context _context;
			/// <summary>
			/// Read by OnBindViewHolder to choose the Bind method and whether to wire the buttons.
			/// </summary>
			public ItemType itemType;
			/// <summary>
			/// The item last bound. The Type setter reads its Node and Status to fill the status
			/// views.
			/// </summary>
			private IDeviceNodeViewItem _deviceNode;
			private DeviceNodeType _type;
			public TextView typeTextView;
			public TextView statusTextView;
			public Button diagnosticButton;
			private LinearLayout tempLayout;
			private TextView tempLabelTextView;
			private TextView tempValueTextView;
			private TextView nodeIDTextView;
			private TextView nodeNameTextView;
			private ImageView imageView;
			public Button viewButton;
			private TextView _item1NameTextView;
			private TextView _item1ValueTextView;
			private TextView _item2NameTextView;
			private TextView _item2ValueTextView;
			private TextView _item3NameTextView;
			private TextView _item3ValueTextView;

			/// <summary>
			/// typeTextView is looked up for every kind. Ordinal layouts get the status, buttons,
			/// value row, ID, name and image views, and GPRS or dual layouts get the three
			/// name/value pairs.
			/// </summary>
			public ViewHolder(View v, Context context, ItemType viewType) : base(v)
			{
				_context = context;
				itemType = viewType;
				typeTextView = v.FindViewById<TextView>(Resource.Id.typeTextView);
				if (viewType == ItemType.Item_Ordinal)
				{
					statusTextView = v.FindViewById<TextView>(Resource.Id.statusTextView);
					diagnosticButton = v.FindViewById<Button>(Resource.Id.diagnosticButton);

					tempLayout = v.FindViewById<LinearLayout>(Resource.Id.tempLayout);
					tempLabelTextView = v.FindViewById<TextView>(Resource.Id.tempLabelTextView);
					tempValueTextView = v.FindViewById<TextView>(Resource.Id.tempValueTextView);
					viewButton = v.FindViewById<Button>(Resource.Id.viewButton);
					{
						nodeIDTextView = v.FindViewById<TextView>(Resource.Id.nodeIDTextView);
						nodeNameTextView = v.FindViewById<TextView>(Resource.Id.nodeNameTextView);
						imageView = v.FindViewById<ImageView>(Resource.Id.imageView);
					}
				}
				else if (viewType == ItemType.Item_GPRS || viewType == ItemType.Item_Dual)
				{
					_item1NameTextView = v.FindViewById<TextView>(Resource.Id.item1NameTextView);
					_item1ValueTextView = v.FindViewById<TextView>(Resource.Id.item1ValueTextView);
					_item2NameTextView = v.FindViewById<TextView>(Resource.Id.item2NameTextView);
					_item2ValueTextView = v.FindViewById<TextView>(Resource.Id.item2ValueTextView);
					_item3NameTextView = v.FindViewById<TextView>(Resource.Id.item3NameTextView);
					_item3ValueTextView = v.FindViewById<TextView>(Resource.Id.item3ValueTextView);
				}
			}
			/// <summary>
			/// _deviceNode must be assigned before Type is set, because the Type setter reads it to
			/// fill the status views. The ID, name and image come from the descriptor, not from the
			/// node.
			/// </summary>
			public void BindOrdinalDeviceNode(IDeviceNodeViewItem node, DeviceNodeDescriptor descriptor)
			{
				_deviceNode = node;
				Type = _deviceNode.Node.NodeType;
				nodeIDTextView.Text = descriptor.Id.ToString();
				nodeNameTextView.Text = descriptor.Name;
				// Maps the descriptor's image name to a drawable; "ic_input_2pin" uses ic_input.
				// Any unlisted name, including null, shows ic_tamper.
				switch (descriptor.Image)
				{
					case "ic_card":
						imageView.SetImageResource(Resource.Drawable.ic_card);
						break;
					case "ic_input_2pin":
						imageView.SetImageResource(Resource.Drawable.ic_input);
						break;
					case "ic_module":
						imageView.SetImageResource(Resource.Drawable.ic_module);
						break;
					case "ic_output_3pin":
						imageView.SetImageResource(Resource.Drawable.ic_output_3pin);
						break;
					case "ic_output_1pin":
						imageView.SetImageResource(Resource.Drawable.ic_output_1pin);
						break;
					case "ic_port":
						imageView.SetImageResource(Resource.Drawable.ic_port);
						break;
					case "ic_sensor":
						imageView.SetImageResource(Resource.Drawable.ic_sensor);
						break;
					case "ic_tamper":
						imageView.SetImageResource(Resource.Drawable.ic_tamper);
						break;
					default:
						imageView.SetImageResource(Resource.Drawable.ic_tamper);
						break;
				}
			}

			/// <summary>
			/// The three rows show different fields for each GPRSSettingsType of the item. The
			/// header is always the GPRS settings name.
			/// </summary>
			public void BindGprsDeviceNode(IDeviceNodeViewItem node, DeviceNodeDescriptor descriptor)
			{
				_deviceNode = node;
				typeTextView.Text = _context.GetString(Resource.String.GPRS_Settings_Name);
				// The third pair is made visible again first, because a holder reused from a
				// DialInfo row had it hidden.
				_item3NameTextView.Visibility = ViewStates.Visible;
				_item3ValueTextView.Visibility = ViewStates.Visible;
				switch (node.GPRSSettingsType)
				{
					case GPRSSettignsType.SimInfo:
						_item1NameTextView.Text = _context.GetString(Resource.String.GPRS_Sim_Name);
						// Missing SIM shows in dark gray and any other SIM type in the app color;
						// the enum name itself is shown as the value.
						if (node.Node.SimType == GprsActiveSimType.NoSim)
							_item1ValueTextView.SetTextColor(MakeColor(Resource.Color.background_dark_gray));
						else
							_item1ValueTextView.SetTextColor(MakeColor(Resource.Color.background_medium_bleAppColor));
						_item1ValueTextView.Text = node.Node.SimType.ToString();

						_item2NameTextView.Text = _context.GetString(Resource.String.GPRS_Operator_Name);
						// Strips surrounding double quotes, so "\"Op\"" shows as Op.
						_item2ValueTextView.Text = node.Node.NetworkOperatorName.TrimStart('\"').TrimEnd('\"');

						_item3NameTextView.Text = _context.GetString(Resource.String.GPRS_Type_Name);
						// GPRSHelper converts the raw generation value. A result with no case
						// leaves the third value's previous text in place.
						switch (GPRSHelper.GetNetworkGeneration(node.Node.CellularNetGeneration))
						{
							case NetworkGeneration.NoSim:
								_item3ValueTextView.Text = "no sim";
								break;
							case NetworkGeneration.NetworkGeneration2G:
								_item3ValueTextView.Text = "2G";
								break;
							case NetworkGeneration.NetworkGeneration3G:
								_item3ValueTextView.Text = "3G";
								break;
							case NetworkGeneration.NetworkGenerationEdge:
								_item3ValueTextView.Text = "Edge";
								break;
							case NetworkGeneration.NetworkGeneration4G:
								_item3ValueTextView.Text = "4G";
								break;
							case NetworkGeneration.NetworkGenerationLte:
								_item3ValueTextView.Text = "LTE";
								break;
						}
						break;
					case GPRSSettignsType.ModemInfo:
						_item1NameTextView.Text = _context.GetString(Resource.String.GPRS_Modem_Name);
						_item1ValueTextView.Text = node.Node.ModemModel;
						_item2NameTextView.Text = _context.GetString(Resource.String.GPRS_Fw_Ver_Name);
						_item2ValueTextView.Text = node.Node.ModemFWVersion;
						_item3NameTextView.Text = _context.GetString(Resource.String.GPRS_Status_Name);
						// Failure codes default to dark gray; only Ok switches to the app color. A
						// code with no case keeps the old text.
						_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_dark_gray));
						switch (node.Node.ModemFailureCode)
						{
							case GprsPortKnownFailureCode.Ok:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_OK);
								_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_medium_bleAppColor));
								break;
							case GprsPortKnownFailureCode.SimNotInserted:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_SIM_NOT_INSERTED);
								break;
							case GprsPortKnownFailureCode.PinRequired:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_PIN_REQUIRED);
								break;
							case GprsPortKnownFailureCode.ModemModelNotSupported:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_MODEM_NOT_SUPPORTED);
								break;
							case GprsPortKnownFailureCode.SignalIsTooWeak:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_SIGNAL_WEAK);
								break;
							case GprsPortKnownFailureCode.SimLocked:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_SIM_LOCKED);
								break;
							case GprsPortKnownFailureCode.NetworkStatusUnknown:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_NETWORK_STATUS_UNKNOWN);
								break;
							case GprsPortKnownFailureCode.NetworkRegistrationDenied:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_NETWORK_REGISTRAION_DENIED);
								break;
							case GprsPortKnownFailureCode.ExceededNetworkTimeout:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_EXCEEDED_NETWORK_TIMEOUT);
								break;
							case GprsPortKnownFailureCode.ApnToProviderNotSet:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_APN_TO_PROVIDER_NOT_SET);
								break;
							case GprsPortKnownFailureCode.DeviceBusyOrNotResponding:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_DEVIVE_BUSY);
								break;
							case GprsPortKnownFailureCode.SimIsBroken:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_SIM_IS_BROKEN);
								break;
							case GprsPortKnownFailureCode.TemporaryHardwareProblem:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_TEMP_PROBLEM);
								break;
							case GprsPortKnownFailureCode.QuietIoBlockPin:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_QUIET_IO_BLOCK_PIN);
								break;
							case GprsPortKnownFailureCode.Unknown:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_FAILURE_UNKNOWN);
								break;
						}
						break;
					case GPRSSettignsType.NetInfoTcp:
						_item1NameTextView.Text = _context.GetString(Resource.String.GPRS_IP_Name);
						_item1ValueTextView.Text = node.Node.ModemLocalIPAddress;
						_item2NameTextView.Text = _context.GetString(Resource.String.GPRS_Port_Name);
						_item2ValueTextView.Text = node.Node.ModemPort.ToString();
						_item3NameTextView.Text = _context.GetString(Resource.String.GPRS_GprsState_Name);
						// Socket states default to medium blue. Connected and None switch to dark
						// gray, and ConnectedRetry switches to the app color.
						_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_medium_blue));
						switch (node.Node.ModemSocketStatus)
						{
							case GprsSocketStatus.Connected:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_CONNECTED);
								_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_dark_gray));
								break;
							case GprsSocketStatus.ConnectedRetry:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_CONNECTED_RETRY);
								_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_medium_bleAppColor));
								break;
							case GprsSocketStatus.Connecting:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_CONNECTING);
								break;
							case GprsSocketStatus.ConnectingRetry:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_CONNECTING_RETRY);
								break;
							case GprsSocketStatus.UnpluggingModem:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_UNPLUGGING_MODEM);
								break;
							case GprsSocketStatus.SearchNetwork:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_SEARCH_NETWORK);
								break;
							case GprsSocketStatus.PluginModem:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_PLUGIN_MODEM);
								break;
							case GprsSocketStatus.CheckModemStatus:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_CHECK_MODEM_STATUS);
								break;
							case GprsSocketStatus.None:
								_item3ValueTextView.Text = _context.GetString(Resource.String.GPRS_SOCKET_STATUS_NONE);
								_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_dark_gray));
								break;
						}
						break;
					// Dial info uses only two pairs, so the third pair is hidden.
					// BindGprsDeviceNode makes it visible again on the next bind.
					case GPRSSettignsType.DialInfo:
						_item1NameTextView.Text = _context.GetString(Resource.String.GPRS_DialStatus_Name);
						_item1ValueTextView.Text = MakeWirelessConnectionStatusString(node.Node.WirelessStatus);
						_item2NameTextView.Text = _context.GetString(Resource.String.GPRS_WIfiSSID_Name);
						_item2ValueTextView.Text = node.Node.WifiVersion;
						_item3NameTextView.Visibility = ViewStates.Invisible;
						_item3ValueTextView.Visibility = ViewStates.Invisible;
						break;
				}

			}

			/// <summary>
			/// Connected, Connecting and NoSsidFound get their own strings, and every other status
			/// reads as disconnected.
			/// </summary>
			string MakeWirelessConnectionStatusString(WirelessConnectionStatus status)
			{
				switch (status)
				{
					case WirelessConnectionStatus.Connected:
						return _context.GetString(Resource.String.GPRS_WIRELESS_STATUS_CONNECTED);
					case WirelessConnectionStatus.Connecting:
						return _context.GetString(Resource.String.GPRS_WIRELESS_STATUS_CONNECTING);
					case WirelessConnectionStatus.NoSsidFound:
						return _context.GetString(Resource.String.GPRS_WIRELESS_STATUS_NO_WIFI_FIND);
					default:
						return _context.GetString(Resource.String.GPRS_WIRELESS_STATUS_DISCONNECTED);
				}
			}

			/// <summary>
			/// The row labels depend on the item's DualSettingsType, but the values come from the
			/// shared S1000Controller instance rather than from the node. Every dual row therefore
			/// shows the same Ethernet port 2 status.
			/// </summary>
			public void BindDualDeviceNode(IDeviceNodeViewItem node, DeviceNodeDescriptor descriptor)
			{
				_deviceNode = node;
				typeTextView.Text = _context.GetString(Resource.String.Dual_Port_Name);
				switch (node.DualSettingsType)
				{
					case DualSettignsType.Lan1Info:
						_item1NameTextView.Text = _context.GetString(Resource.String.Dual_StaticIP_Name);
						_item2NameTextView.Text = _context.GetString(Resource.String.Dual_Mask_Name);
						_item3NameTextView.Text = _context.GetString(Resource.String.Dual_GateWay_Name);
						break;
					case DualSettignsType.Lan2Info:
						_item1NameTextView.Text = _context.GetString(Resource.String.Dual_MAC_Name);
						_item2NameTextView.Text = _context.GetString(Resource.String.Dual_LAN_Name);
						_item3NameTextView.Text = _context.GetString(Resource.String.Dual_Cable_Name);
						break;
					case DualSettignsType.DNSInfo:
						_item1NameTextView.Text = _context.GetString(Resource.String.Dual_DNS1_Name);
						_item2NameTextView.Text = _context.GetString(Resource.String.Dual_DNS2_Name);
						_item3NameTextView.Text = _context.GetString(Resource.String.Dual_DNS3_Name);
						break;
				}
				// When no port status is available, only the labels change and the value views
				// keep whatever text and color they had before.
				var ethernetPort = S1000Controller.Instance.EthernetPort2Status;
				if (ethernetPort != null)
				{
					switch (node.DualSettingsType)
					{
						case DualSettignsType.Lan1Info:
							// The null-conditional ToString gives null text, which shows as empty,
							// for any address that is not set.
							_item1ValueTextView.Text = ethernetPort.IPAddress?.ToString();
							_item2ValueTextView.Text = ethernetPort.Mask?.ToString();
							_item3ValueTextView.Text = ethernetPort.DefaultGateway?.ToString();
							break;
						case DualSettignsType.Lan2Info:
							_item1ValueTextView.Text = ethernetPort.MACAddress;
							// LAN enabled shows the open label in the app color and disabled shows
							// the close label in gray. Cable connected shows amber and
							// disconnected dark orange.
							if (ethernetPort.EthernetEnabled)
							{
								_item2ValueTextView.Text = _context.GetString(Resource.String.Dual_LanState_OpenValue);
								_item2ValueTextView.SetTextColor(MakeColor(Resource.Color.background_medium_bleAppColor));
							}
							else
							{
								_item2ValueTextView.Text = _context.GetString(Resource.String.Dual_LanState_CloseValue);
								_item2ValueTextView.SetTextColor(MakeColor(Resource.Color.background_gray));
							}
							if (ethernetPort.EthernetCableStatus)
							{
								_item3ValueTextView.Text = _context.GetString(Resource.String.Dual_CableState_ConnectedValue);
								_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_amber));
							}
							else
							{
								_item3ValueTextView.Text = _context.GetString(Resource.String.Dual_CableState_DisconnectedValue);
								_item3ValueTextView.SetTextColor(MakeColor(Resource.Color.background_dark_orange));
							}
							break;
						case DualSettignsType.DNSInfo:
							_item1ValueTextView.Text = ethernetPort.DomainNameServer1?.ToString();
							_item2ValueTextView.Text = ethernetPort.DomainNameServer2?.ToString();
							_item3ValueTextView.Text = ethernetPort.DomainNameServer3?.ToString();
							break;
					}
				}


			}
			/// <summary>
			/// Setting the type redraws the whole ordinal row from _deviceNode, so it must follow
			/// the _deviceNode assignment. Each branch sets the type label and, where its state
			/// matches a case, the status text and color. The ID outline then takes the status
			/// color.
			/// </summary>
			public DeviceNodeType Type
			{
				get
				{
					return _type;
				}
				set
				{
					_type = value;
					// Clears what earlier binds of a recycled holder may have shown. A state with
					// no case below leaves the status text empty and keeps the previous text
					// color.
					viewButton.Visibility = ViewStates.Gone;
					tempLayout.Visibility = ViewStates.Gone;
					statusTextView.Text = "";
					switch (_type)
					{
						case DeviceNodeType.Input:
							{
								typeTextView.Text = _deviceNode.Node.Name;
								tempLayout.Visibility = ViewStates.Visible;
								tempLabelTextView.Text = _context.GetString(Resource.String.R_value);
								// Resistance is divided by 1000 as a float, so 4700 shows as "4.7K
								// ohm".
								tempValueTextView.Text = ((float)_deviceNode.Node.inputResistance / 1000).ToString() + "K ohm";

								string resStatus;
								Color resColor;
								// The helper returns both the status text and its color through
								// out parameters, using the context for strings.
								InputControlHelper.MakeInputStatusText(_deviceNode.Status.InputStatus.Status, out resStatus, out resColor, _context);
								statusTextView.Text = resStatus;
								statusTextView.SetTextColor(resColor);
							}
							break;
						case DeviceNodeType.Output:
							{
								typeTextView.Text = _deviceNode.Node.Name;
								// Only Off and On are shown. Off uses the app color and On uses
								// light blue.
								switch (_deviceNode.Node.OutputStatus)
								{
									case OutputNodeStatus.Off:

										statusTextView.Text = _context.GetString(Resource.String.OType_OFF_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_bleAppColor));
										break;
									case OutputNodeStatus.On:

										statusTextView.Text = _context.GetString(Resource.String.OType_ON_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_lightblue));
										break;
								}
							}
							break;
						case DeviceNodeType.Temperature:
						case DeviceNodeType.W421ExtTemperature:
						case DeviceNodeType.NorrimexHubTemperature:
							{

								typeTextView.Text = _context.GetString(Resource.String.TSensor_label);
								tempLayout.Visibility = ViewStates.Visible;
								tempLabelTextView.Text = _context.GetString(Resource.String.T_value);
								// Temperature is divided by 1000, so 23500 shows as "23.5 °C". All
								// three temperature node types share this branch.
								tempValueTextView.Text = ((float)_deviceNode.Status.SensorStatus.Temperature / 1000).ToString() + " °C";
								switch (_deviceNode.Status.SensorStatus.SensorStatus)
								{
									case SensorState.Normal:

										statusTextView.Text = _context.GetString(Resource.String.TSensor_Norm_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_green));
										break;
									case SensorState.Alarm:

										statusTextView.Text = _context.GetString(Resource.String.TSensor_alm_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_red));
										break;
									case SensorState.NoResponse:
										// With no sensor response, the reading is replaced by "-"
										// so a stale value is not shown.
										tempValueTextView.Text = "-";
										statusTextView.Text = _context.GetString(Resource.String.TSensor_NoRes_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_red));
										break;
								}
							}
							break;
						case DeviceNodeType.TestModule:
						// Test modules and ports share the port label. Broken shows in yellow and
						// OK in blue.
						case DeviceNodeType.Port:
							{
								typeTextView.Text = _context.GetString(Resource.String.Port_label);
								switch (_deviceNode.Status.PortStatus)
								{
									case PortState.Broken:

										statusTextView.Text = _context.GetString(Resource.String.Port_Broken_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_yellow));
										break;
									case PortState.OK:

										statusTextView.Text = _context.GetString(Resource.String.Port_OK_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_blue));
										break;
								}
							}
							break;
						case DeviceNodeType.Modem3GPort:
							{
								typeTextView.Text = _context.GetString(Resource.String.Port_label);
								// This type shows the view button and reports the Ethernet link
								// with the same connected and disconnected strings and colors as
								// the dual port's cable state.
								viewButton.Visibility = ViewStates.Visible;
								var linkStatus = _deviceNode.Status.EthernetPortStatus.Status;
								switch (linkStatus)
								{
									case EthernetPortState.Failure:

										statusTextView.Text = _context.GetString(Resource.String.Dual_CableState_DisconnectedValue);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_dark_orange));
										break;
									case EthernetPortState.Success:

										statusTextView.Text = _context.GetString(Resource.String.Dual_CableState_ConnectedValue);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_amber));
										break;
								}
							}
							break;
						case DeviceNodeType.W421:
							{
								typeTextView.Text = _context.GetString(Resource.String.Module_label);
								switch (_deviceNode.Status.ModuleStatus)
								{
									case ModuleState.Broken:

										statusTextView.Text = _context.GetString(Resource.String.Module_Broken_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_orange));
										break;
									case ModuleState.OK:

										statusTextView.Text = _context.GetString(Resource.String.Module_OK_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_blue));
										break;
								}
							}
							break;
						case DeviceNodeType.Battery:
							{
								typeTextView.Text = _context.GetString(Resource.String.Battery_label);
								// Only CardState.Ok has a case, so any other card state leaves the
								// status empty.
								switch (_deviceNode.Status.CardStatus)
								{
									case CardState.Ok:

										statusTextView.Text = _context.GetString(Resource.String.Card_OK_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_green));
										break;
								}
							}
							break;
						case DeviceNodeType.Tamper:
							typeTextView.Text = _context.GetString(Resource.String.Tamper_label);
							switch (_deviceNode.Status.TamperStatus)
							{
								case TamperState.Closed:

									statusTextView.Text = _context.GetString(Resource.String.Tamper_closed_label);
									statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_red));
									break;
								case TamperState.Open:

									statusTextView.Text = _context.GetString(Resource.String.Tamper_open_label);
									statusTextView.SetTextColor(MakeColor(Resource.Color.background_dark_red));
									break;
							}
							break;
						case DeviceNodeType.Battery232:
							{
								typeTextView.Text = _context.GetString(Resource.String.Battery_label);
								tempLayout.Visibility = ViewStates.Visible;
								tempLabelTextView.Text = _context.GetString(Resource.String.U_value);
								// Voltage is divided by 1000 and rounded to two decimals, so 13800
								// shows as "13.8 V".
								tempValueTextView.Text = Math.Round((float)_deviceNode.Status.PowerStatus.Voltage / 1000, 2).ToString() + " V";
								switch (_deviceNode.Status.PowerStatus.PowerStatus)
								{
									case PowerState.Normal:

										statusTextView.Text = _context.GetString(Resource.String.Battery_norm_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_green));
										break;
									case PowerState.NormalESRecharge:

										statusTextView.Text = _context.GetString(Resource.String.Battery_RN_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_yellow));
										break;
									case PowerState.Low:

										statusTextView.Text = _context.GetString(Resource.String.Battery_Low_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_blue));
										break;
								}
							}
							break;
						case DeviceNodeType.BatteryES232:
							{
								typeTextView.Text = _context.GetString(Resource.String.Battery_label);
								// This battery type shows no value row but does show the view
								// button.
								tempLayout.Visibility = ViewStates.Gone;
								tempLabelTextView.Text = "";
								tempValueTextView.Text = "";
								viewButton.Visibility = ViewStates.Visible;
								// If either the battery or the charger reports not OK, the row
								// shows broken in blue, whatever the charge flag says.
								if (!_deviceNode.Node.batteryOkStatus || !_deviceNode.Node.batteryChargerOkStatus)
								{
									statusTextView.Text = _context.GetString(Resource.String.Battery_broken_label);
									statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_blue));
								}
								else
								{
									statusTextView.SetTextColor(MakeColor(Resource.Color.background_medium_green));
									// With both OK, the text is green. Charging with a level under
									// 100 shows charging, no charge flag shows ready, and a set
									// flag at 100 or above shows fully charged.
									if (_deviceNode.Node.batteryChargeFlag && _deviceNode.Node.batteryLevel < 100)
										statusTextView.Text = _context.GetString(Resource.String.Battery_Charging_label);
									else if (!_deviceNode.Node.batteryChargeFlag)
										statusTextView.Text = _context.GetString(Resource.String.Battery_Ready_label);
									else
										statusTextView.Text = _context.GetString(Resource.String.Battery_FullyCharged_label);
								}
							}
							break;
						case DeviceNodeType.EXC2:
							{
								typeTextView.Text = _context.GetString(Resource.String.Expansion_Slot_label);

								// Disconnected shows dark orange. Connected shows amber and also
								// uses the value row to name the attached expansion type.
								switch (_deviceNode.Status.ExpansionStatus.ExpansionStatus)
								{
									case ExpansionState.Disconnected:

										statusTextView.Text = _context.GetString(Resource.String.Expansion_DISC_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_dark_orange));
										break;

									case ExpansionState.Connected:
										statusTextView.Text = _context.GetString(Resource.String.Expansion_CONN_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_amber));
										tempLayout.Visibility = ViewStates.Visible;
										tempLabelTextView.Text = _context.GetString(Resource.String.E_value);
										// An expansion type with no case shows an empty value.
										switch (_deviceNode.Status.ExpansionStatus.ConnectedTo)
										{
											case ExpansionType.ETR3539:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3539_value);
												break;

											case ExpansionType.ETR3546:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3546_value);
												break;
											case ExpansionType.ETR3555:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3555_value);
												break;
											case ExpansionType.ETR3588:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3588_value);
												break;
											case ExpansionType.XPPooler:
												tempValueTextView.Text = _context.GetString(Resource.String.XPPooler_value);
												break;
											case ExpansionType.ModemIridium:
												tempValueTextView.Text = _context.GetString(Resource.String.modem_Iridium_value);
												break;
											default:
												tempValueTextView.Text = "";
												break;
										}
										break;
								}
							}
							break;
						case DeviceNodeType.RedPort:
							{
								typeTextView.Text = _context.GetString(Resource.String.Red_Port_label);

								// Same expansion display as EXC2, under the red port label.
								switch (_deviceNode.Status.ExpansionStatus.ExpansionStatus)
								{
									case ExpansionState.Disconnected:

										statusTextView.Text = _context.GetString(Resource.String.Expansion_DISC_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_dark_orange));
										break;

									case ExpansionState.Connected:
										statusTextView.Text = _context.GetString(Resource.String.Expansion_CONN_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_amber));
										tempLayout.Visibility = ViewStates.Visible;
										tempLabelTextView.Text = _context.GetString(Resource.String.E_value);
										switch (_deviceNode.Status.ExpansionStatus.ConnectedTo)
										{
											case ExpansionType.ETR3539:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3539_value);
												break;

											case ExpansionType.ETR3546:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3546_value);
												break;
											case ExpansionType.ETR3555:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3555_value);
												break;
											case ExpansionType.ETR3588:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3588_value);
												break;
											case ExpansionType.XPPooler:
												tempValueTextView.Text = _context.GetString(Resource.String.XPPooler_value);
												break;
											case ExpansionType.ModemIridium:
												tempValueTextView.Text = _context.GetString(Resource.String.modem_Iridium_value);
												break;
											default:
												tempValueTextView.Text = "";
												break;
										}
										break;
								}
							}
							break;
						case DeviceNodeType.DualPort:
							{
								typeTextView.Text = _context.GetString(Resource.String.Dual_Port_Name);

								// Same expansion display as EXC2, under the dual port name.
								switch (_deviceNode.Status.ExpansionStatus.ExpansionStatus)
								{
									case ExpansionState.Disconnected:

										statusTextView.Text = _context.GetString(Resource.String.Expansion_DISC_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_dark_orange));
										break;

									case ExpansionState.Connected:
										statusTextView.Text = _context.GetString(Resource.String.Expansion_CONN_label);
										statusTextView.SetTextColor(MakeColor(Resource.Color.background_amber));
										tempLayout.Visibility = ViewStates.Visible;
										tempLabelTextView.Text = _context.GetString(Resource.String.E_value);
										switch (_deviceNode.Status.ExpansionStatus.ConnectedTo)
										{
											case ExpansionType.ETR3539:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3539_value);
												break;

											case ExpansionType.ETR3546:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3546_value);
												break;
											case ExpansionType.ETR3555:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3555_value);
												break;
											case ExpansionType.ETR3588:
												tempValueTextView.Text = _context.GetString(Resource.String.ETR3588_value);
												break;
											case ExpansionType.XPPooler:
												tempValueTextView.Text = _context.GetString(Resource.String.XPPooler_value);
												break;
											case ExpansionType.ModemIridium:
												tempValueTextView.Text = _context.GetString(Resource.String.modem_Iridium_value);
												break;
											default:
												tempValueTextView.Text = "";
												break;
										}
										break;
								}
							}

							break;
						case DeviceNodeType.BCMLCU:
							typeTextView.Text = _context.GetString(Resource.String.IO_Cell_label);
							// Disarm, day and night modes each get their own label and color. Any
							// other area state leaves the status empty.
							switch (_deviceNode.Status.AreaStatus.AreaStatus)
							{
								case AreaState.Disarm:
									statusTextView.Text = _context.GetString(Resource.String.Cell_DISARM_label);
									statusTextView.SetTextColor(MakeColor(Resource.Color.background_lightgray));
									break;
								case AreaState.DayMode:
									statusTextView.Text = _context.GetString(Resource.String.Cell_DAYARM_label);
									statusTextView.SetTextColor(MakeColor(Resource.Color.background_lightgreen));
									break;
								case AreaState.NightMode:
									statusTextView.Text = _context.GetString(Resource.String.Cell_NIGHTARM_label);
									statusTextView.SetTextColor(MakeColor(Resource.Color.background_mint));
									break;
							}
							break;
					}

					// Builds a new drawable from the background's constant state and mutates it,
					// so the stroke change below applies only to this row and not to other views
					// that share the same background.
					var viewBackground = ((GradientDrawable)nodeIDTextView.Background.GetConstantState().NewDrawable().Mutate());
					// The stroke is 2 density-independent pixels, 4 px at a density of 2.0, and
					// takes the status text color chosen above.
					viewBackground.SetStroke((int)(2 * _context.Resources.DisplayMetrics.Density), new Color(statusTextView.CurrentTextColor));
					nodeIDTextView.Background = viewBackground;
				}
			}
			/// <summary>
			/// Resolves a color resource ID against the holder's context, which handles the API
			/// differences of resource color lookup.
			/// </summary>
			protected Color MakeColor(int colorId)
			{
				return new Color(ContextCompat.GetColor(_context, colorId));
			}
		}
	}
}
