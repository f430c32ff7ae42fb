#pragma warning disable 1591

namespace BLEApp.Droid {
	
	
	/// <summary>
	///  Auto-genertaed class that contains references to application resources that can be used in code.
	/// </summary>
	public partial class Resource {
		
		/// <summary>
		///  Contains all layout resources defined in the project.
		/// </summary>
		public class Layout {
			
			public const int abc_action_bar_title_item = 2131492864;
			
			public const int abc_action_bar_up_container = 2131492865;
			
			public const int abc_action_menu_item_layout = 2131492866;
			
			public const int abc_action_menu_layout = 2131492867;
			
			public const int abc_action_mode_bar = 2131492868;
			
			public const int abc_action_mode_close_item_material = 2131492869;
			
			public const int abc_activity_chooser_view = 2131492870;
			
			public const int abc_activity_chooser_view_list_item = 2131492871;
			
			public const int abc_alert_dialog_button_bar_material = 2131492872;
			
			public const int abc_alert_dialog_material = 2131492873;
			
			public const int abc_alert_dialog_title_material = 2131492874;
			
			public const int abc_dialog_title_material = 2131492875;
			
			public const int abc_expanded_menu_layout = 2131492876;
			
			public const int abc_list_menu_item_checkbox = 2131492877;
			
			public const int abc_list_menu_item_icon = 2131492878;
			
			public const int abc_list_menu_item_layout = 2131492879;
			
			public const int abc_list_menu_item_radio = 2131492880;
			
			public const int abc_popup_menu_header_item_layout = 2131492881;
			
			public const int abc_popup_menu_item_layout = 2131492882;
			
			public const int abc_screen_content_include = 2131492883;
			
			public const int abc_screen_simple = 2131492884;
			
			public const int abc_screen_simple_overlay_action_mode = 2131492885;
			
			public const int abc_screen_toolbar = 2131492886;
			
			public const int abc_search_dropdown_item_icons_2line = 2131492887;
			
			public const int abc_search_view = 2131492888;
			
			public const int abc_select_dialog_material = 2131492889;
			
			public const int AppSettingsActivity = 2131492890;
			
			public const int ArcConLayoutItem = 2131492891;
			
			public const int BrireliaFragment = 2131492892;
			
			public const int AskEMailDialog = 2131492893;
			
			public const int BoardPagerItem = 2131492894;
			
			public const int BrowserActivity = 2131492895;
			
			public const int CellularFragment = 2131492896;
			
			public const int ControlsFragment = 2131492897;
			
			public const int ControlsRecyclerItem = 2131492898;
			
			public const int ControlViewActivity = 2131492899;
			
			public const int DashboardFragment = 2131492900;
			
			public const int DashboardRecyclerGPRSItem = 2131492901;
			
			public const int DashboardRecyclerItem = 2131492902;
			
			public const int DatePickerLayout = 2131492903;
			
			public const int design_bottom_navigation_item = 2131492904;
			
			public const int design_bottom_sheet_dialog = 2131492905;
			
			public const int design_layout_snackbar = 2131492906;
			
			public const int design_layout_snackbar_include = 2131492907;
			
			public const int design_layout_tab_icon = 2131492908;
			
			public const int design_layout_tab_text = 2131492909;
			
			public const int design_menu_item_action_area = 2131492910;
			
			public const int design_navigation_item = 2131492911;
			
			public const int design_navigation_item_header = 2131492912;
			
			public const int design_navigation_item_separator = 2131492913;
			
			public const int design_navigation_item_subheader = 2131492914;
			
			public const int design_navigation_menu = 2131492915;
			
			public const int design_navigation_menu_item = 2131492916;
			
			public const int design_text_input_password_icon = 2131492917;
			
			public const int DevelopmentDialog = 2131492918;
			
			public const int DeviceInfoView = 2131492919;
			
			public const int DeviceListItem = 2131492920;
			
			public const int DeviceLoginAlertView = 2131492921;
			
			public const int DeviceSelectActivity = 2131492922;
			
			public const int DiagnosticView = 2131492923;
			
			public const int DrawerMenuView = 2131492924;
			
			public const int DrawerMenuViewItem = 2131492925;
			
			public const int EthernetFragment = 2131492926;
			
			public const int EthernetStatusDialogLayout = 2131492927;
			
			public const int EventsFragment = 2131492928;
			
			public const int EventsListHeader = 2131492929;
			
			public const int EventsListItem = 2131492930;
			
			public const int FingerprintViewLayout = 2131492931;
			
			public const int FirmwareUpdateActivity = 2131492932;
			
			public const int FloatingContainerLayout = 2131492933;
			
			public const int GPSLocationActivity = 2131492934;
			
			public const int HomeActivity = 2131492935;
			
			public const int LoadingView = 2131492936;
			
			public const int LoginActivity = 2131492937;
			
			public const int LoginDeviceActivity = 2131492938;
			
			public const int ManualFWUpdateActivity = 2131492939;
			
			public const int mr_chooser_dialog = 2131492940;
			
			public const int mr_chooser_list_item = 2131492941;
			
			public const int mr_controller_material_dialog_b = 2131492942;
			
			public const int mr_controller_volume_item = 2131492943;
			
			public const int mr_playback_control = 2131492944;
			
			public const int mr_volume_control = 2131492945;
			
			public const int NetworkConfigurationActivity = 2131492946;
			
			public const int NetworkTestingActivity = 2131492947;
			
			public const int notification_action = 2131492948;
			
			public const int notification_action_tombstone = 2131492949;
			
			public const int notification_media_action = 2131492950;
			
			public const int notification_media_cancel_action = 2131492951;
			
			public const int notification_template_big_media = 2131492952;
			
			public const int notification_template_big_media_custom = 2131492953;
			
			public const int notification_template_big_media_narrow = 2131492954;
			
			public const int notification_template_big_media_narrow_custom = 2131492955;
			
			public const int notification_template_custom_big = 2131492956;
			
			public const int notification_template_icon_group = 2131492957;
			
			public const int notification_template_lines_media = 2131492958;
			
			public const int notification_template_media = 2131492959;
			
			public const int notification_template_media_custom = 2131492960;
			
			public const int notification_template_part_chronometer = 2131492961;
			
			public const int notification_template_part_time = 2131492962;
			
			public const int NumberPickerDialog = 2131492963;
			
			public const int PanicAlarmActivity = 2131492964;
			
			public const int PanicAlarmButtonFragment = 2131492965;
			
			public const int PanicAlarmOutputFragment = 2131492966;
			
			public const int ProfileSelectorActivity = 2131492967;
			
			public const int ProgressAlertDialog = 2131492968;
			
			public const int PuttyLogRecyclerItem = 2131492969;
			
			public const int PuttyLogsActivity = 2131492970;
			
			public const int PuttyLogSelectDialog = 2131492971;
			
			public const int QRGActivity = 2131492972;
			
			public const int ReleaseNotesActivity = 2131492973;
			
			public const int SearchBar = 2131492974;
			
			public const int select_dialog_item_material = 2131492975;
			
			public const int select_dialog_multichoice_material = 2131492976;
			
			public const int select_dialog_singlechoice_material = 2131492977;
			
			public const int SettingsActivityView = 2131492978;
			
			public const int SettingsFragment = 2131492979;
			
			public const int SplashActivity = 2131492980;
			
			public const int support_simple_spinner_dropdown_item = 2131492981;
			
			public const int SystemConfigurationActivity = 2131492982;
			
			public const int JalvemexDataMatrixCodeOverlay = 2131492983;
			
			public const int TestingRecyclerItem = 2131492984;
			
			public const int TimeZoneActivity = 2131492985;
			
			public const int TimeZoneListItem = 2131492986;
			
			public const int tooltip = 2131492987;
			
			public const int UpdatesRecyclerItem = 2131492988;
			
			public const int WiFiFragment = 2131492989;
			
			public const int zxingscanneractivitylayout = 2131492990;
			
			public const int zxingscannerfragmentlayout = 2131492991;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Mipmap {
			
			// aapt resource value: 0x7f0d0001
			public const int Icon = 2131558401;
			
			// aapt resource value: 0x7f0d0000
			public const int ic_fp_40px = 2131558400;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
	}
}
#pragma warning restore 1591
