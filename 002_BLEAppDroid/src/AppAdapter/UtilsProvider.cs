/*
 * Supplies the Android side of the shared IUtils contract through one shared instance: timers,
 * embedded resource text, localized UI strings, logical-ID labels and file access under the app's
 * Personal folder. Localized strings are resolved in two stages: first through a key-to-resource
 * dictionary filled once when the instance is built, then through a large switch, both read
 * through LocaleManager.Context. The file helpers share one path rule: an empty or null folder
 * name means the Personal folder root, otherwise the folder is combined beneath it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Android.Net;
using Android.Content;

using BLEApp.CrossPlatform.Model.Device;
using BLEApp.Droid.AppAdapter.Utils;

using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Application.Models;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Services.HTTP;
using Mobile.Common.HTTP;
using Mobile.Common.Utils;

namespace BLEApp.Droid.AppAdapter
{
    public class UtilsProvider :IUtils
	{
        /// <summary>
        /// Keys resolved before the switch in GetLocalizedString; filled only by the constructor.
        /// Dictionary.Add throws on a repeated key, so adding the same LocalizedStringKey twice
        /// would make building the static instance fail and leave Instance unusable.
        /// </summary>
        private Dictionary<LocalizedStringKey, int> _keyToResourceIdMap = new Dictionary<LocalizedStringKey, int>();

        //singleton pattern implementation gleaned from https://msdn.microsoft.com/en-us/library/ff650316.aspx
        private static readonly UtilsProvider instance = new UtilsProvider();

		/// <summary>
		/// Runs once, from the static field initializer, so the dictionary is complete before any
		/// caller can reach Instance.
		/// </summary>
		private UtilsProvider()
        {
            AddNetworkTestsStrings();
        }

		/// <summary>
		/// Every caller shares this one object and its dictionary; after construction the
		/// dictionary is only read.
		/// </summary>
		public static UtilsProvider Instance
		{
			get
			{
				return instance;
			}
		}

        /// <summary>
        /// Each call returns a new timer; nothing here keeps or shares it.
        /// </summary>
        public ITimer CreateTimer()
        {
            return new DroidTimer();
        }

        /// <summary>
        /// The interval is passed to the DroidTimer constructor unchanged.
        /// </summary>
        public ITimer CreateTimer(double intervalMilliseconds)
        {
            return new DroidTimer(intervalMilliseconds);
        }

        /// <summary>
        /// Looks the name up in the assembly that defines ResourceLoader; use the overload below to
        /// read from another assembly.
        /// </summary>
        public string GetEmbeddedResourceString(string name)
        {
            return GetEmbeddedResourceStringFromAssembly(Assembly.GetAssembly(typeof(ResourceLoader)), name);
        }

        /// <summary>
        /// Same lookup as above against a caller-chosen assembly; failures come back as an empty
        /// string, not an exception.
        /// </summary>
        public string GetEmbeddedResourceString(System.Reflection.Assembly assembly, string name)
        {
            return GetEmbeddedResourceStringFromAssembly(assembly, name);
        }
		
        /// <summary>
        /// Returns string.Empty for a key that is neither in the dictionary nor handled by the
        /// switch, so an unmapped key shows as blank text rather than failing.
        /// </summary>
        public string GetLocalizedString(LocalizedStringKey key)
        {
            string retVal = string.Empty;
            // Every lookup below goes through this context, including the dictionary path.
            var context = LocaleManager.Context;        

            // A dictionary hit returns at once, so it wins over any switch case for the same key.
            // Example: TITLE_NODE_LIST is found here and yields the BottomNavigationList2 string
            // without reaching the switch.
            if (this._keyToResourceIdMap.ContainsKey(key))
            {
                    retVal = context.GetString(this._keyToResourceIdMap[key]);
                    return retVal;
            }

            // Each case reads one string resource and breaks; keys without a case leave retVal
            // empty. Example: EMPTY_COMMAND is not in the dictionary, lands here and returns the
            // empty_command_button_label text.
            switch(key)            
            {
                // Case order does not matter, because C# rejects a repeated case label at compile
                // time, so each key has at most one case.
                case LocalizedStringKey.EMPTY_COMMAND:
                    retVal = context.GetString(Resource.String.empty_command_button_label);
                    break;
                case LocalizedStringKey.MESH_ID_BOUNDARY_VIOLATION:
                    retVal = context.GetString(Resource.String.mesh_id_boundary_violation);
                    break;
                case LocalizedStringKey.HELP_TITLE:
                    retVal = context.GetString(Resource.String.alert_help_title);
                    break;
                case LocalizedStringKey.NO_INFO_VIEW_DATA:
                    retVal = context.GetString(Resource.String.no_info_view_data);
                    break;
                    case LocalizedStringKey.NO_MAP_DATA:
                        retVal = context.GetString(Resource.String.no_map_data);
                    break;
                case LocalizedStringKey.NO_FLOOR_PLAN_DATA:
                    retVal = context.GetString(Resource.String.no_floorplan_data);
                    break;
                case LocalizedStringKey.NO_EVENT_LOG_DATA:
                    retVal = context.GetString(Resource.String.no_eventlog_data);
                    break;
                case LocalizedStringKey.NO_DEVICES_MATCHING_FILTER_TEXT:
                    retVal = context.GetString(Resource.String.no_devices_matching_filter);
                    break;
                case LocalizedStringKey.NO_CONNECTIONS_MATCHING_FILTER_TEXT:
                    retVal = context.GetString(Resource.String.no_connections_matching_filter);
                    break;
                case LocalizedStringKey.NO_NODES_FOUND_TEXT:
                    retVal = context.GetString(Resource.String.no_nodes_found_text);
                    break;
                // This key and NOT_APPLICABLE further down both resolve to the not_applicable
                // resource, so changing that resource changes both texts.
                case LocalizedStringKey.DEVICE_INFO_VIEWER_NOT_APPLICABLE_TEXT:
                    retVal = context.GetString(Resource.String.not_applicable);
                    break;
                // These resources use a different naming style (ZoneCommands, ListCommands); the
                // resource name, not the key, must match the generated Resource.String member.
                case LocalizedStringKey.ZONE_COMMANDS:
                    retVal = context.GetString(Resource.String.ZoneCommands);
                    break;
                case LocalizedStringKey.LIST_COMMANDS:
                    retVal = context.GetString(Resource.String.ListCommands);
                    break;
                case LocalizedStringKey.ERASE_DEVICE:
                    retVal = context.GetString(Resource.String.dialog_erase_device_title);
                    break;
                case LocalizedStringKey.ADD_DEVICE_BUTTON:
                    retVal = context.GetString(Resource.String.add_device_tab_button);
                    break;

                case LocalizedStringKey.UPDATE_DEVICE_BUTTON:
                    retVal = context.GetString(Resource.String.update_device_button);
                    break;

                case LocalizedStringKey.DELETE_DEVICE_BUTTON:
                    retVal = context.GetString(Resource.String.delete_device_button);
                    break;

                case LocalizedStringKey.ERASE_DEVICE_BUTTON:
                    retVal = context.GetString(Resource.String.erase_device_button);
                    break;

                case LocalizedStringKey.SETTINGS_SAVE_BUTTON:
                    retVal = context.GetString(Resource.String.settings_save_button);
                    break;

                case LocalizedStringKey.UNADOPT_ALL_DEVICES:
                    retVal = context.GetString(Resource.String.setting_title_unadopt_all_devices);
                    break;

                case LocalizedStringKey.ADVANCED_LABEL_BUTTON:
                    retVal = context.GetString(Resource.String.advanced_label_button);
                    break;

                case LocalizedStringKey.SETTINGS_UNADOPT_ALL_DEVICES_QUESTION:
                    retVal = context.GetString(Resource.String.settings_unadopt_all_devices_question);
                    break;

                case LocalizedStringKey.CLEAR_ALL_PENDING_COMMANDS:
                    retVal = context.GetString(Resource.String.clear_all_pending_commands_button);
                    break;

                case LocalizedStringKey.CLEARING_PENDING_COMMANDS_STATUS_TEXT:
                    retVal = context.GetString(Resource.String.clearing_pending_commands_status_text);
                    break;

                case LocalizedStringKey.ERASING_DEVICE_STATUS_TEXT:
                    retVal = context.GetString(Resource.String.erasing_device_status_text);
                    break;

                // Status texts are returned exactly as stored; no arguments are supplied here, so
                // any placeholders in them are left for the caller to fill.
                case LocalizedStringKey.STOREFORWARD_DURATION_STATUS_TEXT:
                    retVal = context.GetString(Resource.String.storeforward_duration_status_text);
                    break;

                case LocalizedStringKey.ACTIVE_QUEUE_SIZE_STATUS_TEXT:
                    retVal = context.GetString(Resource.String.active_queue_size_status_text);
                    break;
                case LocalizedStringKey.GATEWAY_CONFIGURE_BUTTON:
                    retVal = context.GetString(Resource.String.configure_gateway_button);
                    break;

                // Gateway and network settings buttons: each GET and CONFIGURE key reads its own
                // button label resource.
                case LocalizedStringKey.GET_GATEWAY_SETTING:
                    retVal = context.GetString(Resource.String.get_gateway_setting_button);
                    break;

                case LocalizedStringKey.GET_NETWORK_SETTING:
                    retVal = context.GetString(Resource.String.get_network_settings_button);
                    break;

                case LocalizedStringKey.CONFIGURE_NETWORK:
                    retVal = context.GetString(Resource.String.configure_network_button);
                    break;

                case LocalizedStringKey.SET_STOREFORWARD_DURATION_BUTTON:
                    retVal = context.GetString(Resource.String.set_storeforward_duration_button);
                    break;

                case LocalizedStringKey.GET_STOREFORWARD_DURATION_BUTTON:
                    retVal = context.GetString(Resource.String.get_storeforward_duration_button);
                    break;

                case LocalizedStringKey.SET_ACTIVE_QUEUE_SIZE_BUTTON:
                    retVal = context.GetString(Resource.String.set_active_queue_size_button);
                    break;

                case LocalizedStringKey.GET_ACTIVE_QUEUE_SIZE_BUTTON:
                    retVal = context.GetString(Resource.String.get_active_queue_size_button);
                    break;
                case LocalizedStringKey.FWVER_STATUS_TEXT:
                    retVal = context.GetString(Resource.String.reported_gateway_firmware_version);
                    break;
                case LocalizedStringKey.HWVER_STATUS_TEXT:
                    retVal = context.GetString(Resource.String.reported_gateway_hardware_version);
                    break;
                case LocalizedStringKey.REBOOT_GATEWAY_STATUS_TEXT:
                    retVal = context.GetString(Resource.String.reboot_gateway_status_text);
                    break;
                case LocalizedStringKey.NETWORKLIST_LABEL:
                    retVal = context.GetString(Resource.String.group_networklist_text);
                    break;
                case LocalizedStringKey.DURATION_SECONDS_FIELD_LABEL:
                    retVal = context.GetString(Resource.String.store_and_forward_duration_seconds_field_label);
                    break;
                case LocalizedStringKey.MAXIMUM_PENDING_COMMANDS_FIELD_LABEL:
                    retVal = context.GetString(Resource.String.active_queue_size_field_label);
                    break;
                // Export-log outcomes each map to a separate resource, so the caller picks the
                // message by choosing the key for the outcome it saw.
                case LocalizedStringKey.SETTINGS_EXPORT_ALL_LOGS_FAILED:
                    retVal = context.GetString(Resource.String.settings_export_all_logs_failed);
                    break;
                case LocalizedStringKey.SETTINGS_INVALID_RF_PERFORMANCE_MODE:
                    retVal = context.GetString(Resource.String.settings_invalid_rf_performance_mode);
                    break;
                case LocalizedStringKey.SETTINGS_INVALID_BLUETOOTH_MODE:
                    retVal = context.GetString(Resource.String.settings_invalid_bluetooth_mode);
                    break;
                // Both change-failed keys read the select-mode prompt resources, so on failure the
                // shown text is that prompt's wording.
                case LocalizedStringKey.SETTINGS_RF_CHANGE_FAILED:
                    retVal = context.GetString(Resource.String.settings_select_rf_performance_text);
                    break;
                case LocalizedStringKey.SETTINGS_BLUETOOTH_MODE_CHANGE_FAILED:
                    retVal = context.GetString(Resource.String.settings_select_bluetooth_text);
                    break;
                case LocalizedStringKey.SETTINGS_EXPORT_ALL_LOGS_NO_DAYS_CHOSEN:
                    retVal = context.GetString(Resource.String.settings_export_all_logs_no_days_chosen);
                    break;
                case LocalizedStringKey.SETTINGS_EXPORT_ALL_LOGS_FAIL_TO_EXPORT:
                    retVal = context.GetString(Resource.String.settings_export_all_logs_fail_to_export);
                    break;
                case LocalizedStringKey.SETTINGS_EXPORT_ALL_LOGS_SUCCEEDED:
                    retVal = context.GetString(Resource.String.settings_export_all_logs_succeeded);
                    break;
                case LocalizedStringKey.SETTINGS_EXPORT_ALL_LOGS_EMPTY:
                    retVal = context.GetString(Resource.String.settings_export_all_logs_empty);
                    break;
                case LocalizedStringKey.ERROR:
                    retVal = context.GetString(Resource.String.error_text);
                    break;
                case LocalizedStringKey.VALIDATION_ERROR:
                    retVal = context.GetString(Resource.String.validation_error);
                    break;
                // Prompt and agreement keys return the stored wording only, with no formatting
                // applied.
                case LocalizedStringKey.LOCATION_SHARING_PROMPT:
                    retVal = context.GetString(Resource.String.location_sharing_prompt);
                    break;
                case LocalizedStringKey.INTERFERENCE_TEST_PROMPT:
                    retVal = context.GetString(Resource.String.interference_test_prompt);
                    break;
                case LocalizedStringKey.SETTINGS_USER_AGREEMENT:
                    retVal = context.GetString(Resource.String.settings_user_agreement);
                    break;
                case LocalizedStringKey.SETTING_TITLE_LOCATION_SHARING:
                    retVal = context.GetString(Resource.String.setting_title_location_sharing);
                    break;
                case LocalizedStringKey.SETTING_TITLE_INTERFERENCE_TEST:
                    retVal = context.GetString(Resource.String.setting_title_interference_test);
                    break;
                case LocalizedStringKey.SETTING_TITLE_UNADOPT:
                    retVal = context.GetString(Resource.String.setting_title_unadopt);
                    break;
                case LocalizedStringKey.SETTING_TITLE_CLEAR_PENDING:
                    retVal = context.GetString(Resource.String.setting_title_clear_pending);
                    break;
                case LocalizedStringKey.SETTING_TITLE_EXPORT_LOGS:
                    retVal = context.GetString(Resource.String.setting_title_export_logs);
                    break;
                case LocalizedStringKey.SETTING_TITLE_RESTORE_TO_DEFAULTS:
                    retVal = context.GetString(Resource.String.setting_title_restore_to_defaults);
                    break;
                case LocalizedStringKey.SETTING_TITLE_SELECT_RF_PERFORMANCE_MODE:
                    retVal = context.GetString(Resource.String.setting_title_select_rf_performance_mode);
                    break;
                case LocalizedStringKey.SETTING_TITLE_SELECT_BLUETOOTH_MODE:
                    retVal = context.GetString(Resource.String.setting_title_select_bluetooth_mode);
                    break;
                case LocalizedStringKey.DOWONLOAD_IN_PROGRESS:
                    retVal = context.GetString(Resource.String.attempting_to_download_update);
                    break;
                case LocalizedStringKey.DIALOG_RM_NETWORK_CONFIRMATION_TEXT:
                    retVal = context.GetString(Resource.String.dialog_rm_network_confirmation_message);
                    break;
                // Reads the same resource as SETTINGS_UNADOPT_ALL_DEVICES_QUESTION above, so the
                // two keys always show identical text.
                case LocalizedStringKey.QUESTION:
                    retVal = context.GetString(Resource.String.settings_unadopt_all_devices_question);
                    break;
                case LocalizedStringKey.EXPORT:
                    retVal = context.GetString(Resource.String.settings_export_all_logs_question);
                    break;
                // Reads the link-text resource of the new-version dialog, not any release notes
                // content.
                case LocalizedStringKey.RELEASE_NOTES:
                    retVal = context.GetString(Resource.String.dialog_new_app_version_release_notes_link_text);
                    break;
                case LocalizedStringKey.REQUESTING2:
                    retVal = context.GetString(Resource.String.requesting_text);
                    break;
                case LocalizedStringKey.INVALID_ATTEMPT_LOGOUT:
                    retVal = context.GetString(Resource.String.invalid_attempt_logout);
                    break;
                // ONLINE and OFFLINE come from separate resources, so each can be localized
                // independently.
                case LocalizedStringKey.ONLINE:
                    retVal = context.GetString(Resource.String.online_text);
                    break;
                case LocalizedStringKey.OFFLINE:
                    retVal = context.GetString(Resource.String.offline_text);
                    break;
                case LocalizedStringKey.NOT_APPLICABLE:
                    retVal = context.GetString(Resource.String.not_applicable);
                    break;
                // Reads the battery-voltage-graph not-available resource, so any screen using
                // NO_DATA shows that wording.
                case LocalizedStringKey.NO_DATA:
                    retVal = context.GetString(Resource.String.ble_tools_view_battery_voltage_graph_not_available);
                    break;


            }

            // Reached after a matching case or when no case matched; in the latter case retVal is
            // still string.Empty.
            return retVal;
        }

        /// <summary>
        /// Loads the dictionary consulted first by GetLocalizedString; only keys added here bypass
        /// the switch. Any key added must be new, because Add rejects duplicates and the failure
        /// would surface while the singleton is being built.
        /// </summary>
        private void AddNetworkTestsStrings()
        {
            // Test entries come in pairs: a setting title key and its matching status key, each
            // mapped to its own resource.
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_INTEROP, Resource.String.settings_speedshark_interop_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_INTEROP_STATUS, Resource.String.speedshark_test_status_interop);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_INTERFERENCE, Resource.String.settings_speedshark_interference_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_INTERFERENCE_STATUS, Resource.String.speedshark_test_status_interference);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_MESHSTATUS, Resource.String.settings_speedshark_meshstatus_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_MESHSTATUS_STATUS, Resource.String.speedshark_test_status_meshstatus);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_RESPONSETIME, Resource.String.settings_speedshark_responsetime_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_RESPONSETIME_STATUS, Resource.String.speedshark_test_status_responsetime);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_TRANSMISSION, Resource.String.settings_speedshark_transmission_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SPEEDSHARK_TEST_TRANSMISSION_STATUS, Resource.String.speedshark_test_status_transmission);

            // The second test family follows the same title-and-status pairing as the block above,
            // five pairs.
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_INTEROP, Resource.String.settings_silverspoon_interop_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_INTEROP_STATUS, Resource.String.silverspoon_test_status_interop);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_INTERFERENCE, Resource.String.settings_silverspoon_interference_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_INTERFERENCE_STATUS, Resource.String.silverspoon_test_status_interference);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_MESHSTATUS, Resource.String.settings_silverspoon_meshstatus_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_MESHSTATUS_STATUS, Resource.String.silverspoon_test_status_meshstatus);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_RESPONSETIME, Resource.String.settings_silverspoon_responsetime_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_RESPONSETIME_STATUS, Resource.String.silverspoon_test_status_responsetime);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_TRANSMISSION, Resource.String.settings_silverspoon_transmission_auto_test);
            this._keyToResourceIdMap.Add(LocalizedStringKey.SETTING_TITLE_SILVERSPOON_TEST_TRANSMISSION_STATUS, Resource.String.silverspoon_test_status_transmission);


            // Navigation title keys map onto the BottomNavigation resources whose names end in 2.
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_LIST, Resource.String.BottomNavigationList2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_SETTINGS, Resource.String.BottomNavigationSettings2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_SHARK, Resource.String.BottomNavigationShark2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_COLLIE, Resource.String.BottomNavigationCollie2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_RENO, Resource.String.BottomNavigationReno2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_PERSIA, Resource.String.BottomNavigationPersia2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_STATS, Resource.String.BottomNavigationStats2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_INSPECT, Resource.String.BottomNavigationInspect2);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_TOOLS, Resource.String.BottomNavigationTools2);

            // Settings sub-section titles map onto the BottomNavigationItem resources.
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_SETTINGS_GATEWAY, Resource.String.BottomNavigationItem_Gateway);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_SETTINGS_NETWORK, Resource.String.BottomNavigationItem_Network);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_SETTINGS_APPDATA, Resource.String.BottomNavigationItem_AppData);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_SETTINGS_USER, Resource.String.BottomNavigationItem_User);
            this._keyToResourceIdMap.Add(LocalizedStringKey.TITLE_NODE_SETTINGS_APPSETTING, Resource.String.BottomNavigationItem_AppSetting);
        }
        /// <summary>
        /// Static, so it needs no instance; it reads resources through LocaleManager.Context like
        /// GetLocalizedString.
        /// </summary>
        public static string GetLogicalIdString(Int64 S1000logicalId)
        {
            string retVal = string.Empty;
            var context = LocaleManager.Context;

            // The device's own logical ID gets a fixed label instead of a number.
            if (S1000logicalId == DeviceNode.DeviceLogicalID)
            {
                retVal = context.GetString(Resource.String.logical_id_this_phone);
            }
            else
            {
                // Any other ID is passed as format argument 0 to the logical_id resource; for ID
                // 42 and a resource text containing {0}, the result has 42 in that place. A
                // resource without {0} comes back unchanged, and a malformed placeholder makes
                // string.Format throw.
                retVal = string.Format(context.GetString(Resource.String.logical_id), S1000logicalId);
            }

            return retVal;
        }



        /// <summary>
        /// Shared by both GetEmbeddedResourceString overloads; it never throws.
        /// </summary>
        private string GetEmbeddedResourceStringFromAssembly(System.Reflection.Assembly assembly, string name)
        {
            string str = string.Empty;

            try
            {
                // Any exception from the loader is caught below, leaving str empty.
                str = Mobile.Common.Utils.ResourceLoader.GetEmbeddedResourceString(assembly, name);
            }
            catch (Exception ex)
            {
                // Logs the resource name with the error message; the caller cannot tell a failed
                // lookup from a resource that really is empty.
                NetLogger.LogMessage(string.Format("Unable to get embedded resource {0}: {1}", name, ex.Message));
            }

            return str;
        }

        /// <summary>
        /// Determines if file exists.  If length of folder string is 0 then file is on the data partition root.  If length is positive then the files resides in the folder
        /// </summary>
        /// <param name="foldername"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool FileExists(string foldername, string filename)
        {
            // Every path starts at the Personal folder; a rooted foldername or filename passed to
            // Path.Combine replaces this base.
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            if (!String.IsNullOrEmpty(foldername))
            {
                path = Path.Combine(path, foldername);

                // Returning early avoids probing for a file inside a folder that is absent.
                if (!Directory.Exists(path))
                {
                    return false;
                }
            }

            // A null filename short-circuits to false instead of letting Path.Combine throw. An
            // empty filename makes the combined path the folder itself, which File.Exists reports
            // as false.
            bool fileExists = filename != null && File.Exists(Path.Combine(path, filename));

            return fileExists;
        }

        //
        // Summary:
        //     Method to save data to a file
        //
        // Parameters:
        //   filename:
        //     File name.
        //
        //   data:
        //     The data.
        /// <summary>
        /// Saves the file as bytes
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        public void SaveFile(string foldername, string filename, byte[] data)
        {
            // Same base-folder rule as FileExists, but a missing folder is created instead of
            // failing.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if(!String.IsNullOrEmpty(foldername))
            {
                path = Path.Combine(path, foldername);

                if (!Directory.Exists(path))
                {
                    // CreateDirectory also creates any missing parent folders, so a nested
                    // foldername such as logs/2 works.
                    Directory.CreateDirectory(path);
                }
            }

            // Unlike FileExists, a null filename is not guarded here, so Path.Combine throws; I/O
            // errors also propagate to the caller.
            var fullFilename = Path.Combine(path, filename);
            // Overwrites any existing file with the same name rather than appending.
            File.WriteAllBytes(fullFilename, data);
        }

        public void SaveFile(string foldername, string filename, string data)
        {
            // Text counterpart of the byte overload, with identical folder handling.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (!String.IsNullOrEmpty(foldername))
            {
                path = Path.Combine(path, foldername);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }

            var fullFilename = Path.Combine(path, filename);
            // WriteAllText without an encoding writes UTF-8 without a byte-order mark and replaces
            // any existing file; ReadFileAsText reads it back.
            File.WriteAllText(fullFilename, data);
        }

        /// <summary>
        /// Reads never create folders; call FileExists first when the file may be absent.
        /// </summary>
        public byte[] ReadFileAsBinary(string foldername, string filename)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (!String.IsNullOrEmpty(foldername))
            {
                path = Path.Combine(path, foldername);
            }

            var fullFilename = Path.Combine(path, filename);

            // A missing folder or file throws DirectoryNotFoundException or FileNotFoundException,
            // which are not caught here.
            var bytes = File.ReadAllBytes(fullFilename);

            return bytes;
        }

        /// <summary>
        /// Text counterpart of ReadFileAsBinary, with the same path rule and uncaught exceptions.
        /// </summary>
        public string ReadFileAsText(string foldername, string filename)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (!String.IsNullOrEmpty(foldername))
            {
                path = Path.Combine(path, foldername);
            }

            var fullFilename = Path.Combine(path, filename);

            // ReadAllText honours a byte-order mark and otherwise decodes as UTF-8, matching what
            // the text SaveFile writes.
            var text = File.ReadAllText(fullFilename);

            return text;
        }

		/// <summary>
		/// Unlike the other readers, this takes a full URI string rather than a folder and file
		/// under the Personal folder.
		/// </summary>
		public byte[] ReadURIData(string sURI)
		{
			var uri = Android.Net.Uri.Parse(sURI);

			// The parsed URI is handed to UriUtils.getPath with the LocaleManager context; only a
			// non-null result is read.
			var path = UriUtils.getPath(LocaleManager.Context, uri);

			if (path != null)
			{
				return File.ReadAllBytes(path);
			}
			// A URI with no resolvable path yields null rather than an empty array, so callers
			// must check for null.
			return null;
		}

    }
}
