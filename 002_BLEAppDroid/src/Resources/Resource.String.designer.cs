#pragma warning disable 1591

namespace BLEApp.Droid
{
	public partial class Resource
	{
		public partial class String
		{
			public const int abc_action_bar_home_description = 2131624071;

			public const int abc_action_bar_up_description = 2131624072;

			public const int abc_action_menu_overflow_description = 2131624073;

			public const int abc_action_mode_done = 2131624074;

			public const int abc_activity_chooser_view_see_all = 2131624075;

			public const int abc_activitychooserview_choose_application = 2131624076;

			public const int abc_capital_off = 2131624077;

			public const int abc_capital_on = 2131624078;

			public const int abc_font_family_body_1_material = 2131624079;

			public const int abc_font_family_body_2_material = 2131624080;

			public const int abc_font_family_button_material = 2131624081;

			public const int abc_font_family_caption_material = 2131624082;

			public const int abc_font_family_display_1_material = 2131624083;

			public const int abc_font_family_display_2_material = 2131624084;

			public const int abc_font_family_display_3_material = 2131624085;

			public const int abc_font_family_display_4_material = 2131624086;

			public const int abc_font_family_headline_material = 2131624087;

			public const int abc_font_family_menu_material = 2131624088;

			public const int abc_font_family_subhead_material = 2131624089;

			public const int abc_font_family_title_material = 2131624090;

			public const int abc_search_hint = 2131624091;

			public const int abc_searchview_description_clear = 2131624092;

			public const int abc_searchview_description_query = 2131624093;

			public const int abc_searchview_description_search = 2131624094;

			public const int abc_searchview_description_submit = 2131624095;

			public const int abc_searchview_description_voice = 2131624096;

			public const int abc_shareactionprovider_share_with = 2131624097;

			public const int abc_shareactionprovider_share_with_application = 2131624098;

			public const int abc_toolbar_collapse_description = 2131624099;

			public const int Access = 2131623936;

			public const int AccessCard = 2131623937;

			public const int AccessDenied = 2131623938;

			public const int AccessDeniedAntipassback = 2131623939;

			public const int AccessDeniedAntipassbackStatus = 2131623940;

			public const int AccessDeniedCardAccessRightsSuspended = 2131623941;

			public const int AccessDeniedCardAccessRightsSuspendedStatus = 2131623942;

			public const int AccessDeniedCardBlocked = 2131623943;

			public const int AccessDeniedCardBlockedStatus = 2131623944;

			public const int AccessDeniedCardExpired = 2131623945;

			public const int AccessDeniedCardExpiredStatus = 2131623946;

			public const int AccessDeniedCardNotProgrammed = 2131623947;

			public const int AccessDeniedCardNotProgrammedStatus = 2131623948;

			public const int AccessDeniedEgress = 2131623949;

			public const int AccessDeniedInvalidUserLogin = 2131623950;

			public const int AccessDeniedReaderLocked = 2131623951;

			public const int AccessDeniedReaderLockedStatus = 2131623952;

			public const int AccessDeniedStatus = 2131623953;

			public const int AccessDeniedUserLoginInvalidStatus = 2131623954;

			public const int AccessGranted = 2131623955;

			public const int AccessGrantedAntipassback = 2131623956;

			public const int AccessGrantedAntipassbackStatus = 2131623957;

			public const int AccessGrantedDuress = 2131623958;

			public const int AccessGrantedDuressStatus = 2131623959;

			public const int AccessGrantedEgress = 2131623960;

			public const int AccessGrantedStatus = 2131623961;

			public const int AccessNotTaken = 2131623962;

			public const int AccessNotTakenStatus = 2131623963;

			public const int AccessTaken = 2131623964;

			public const int AccessTakenStatus = 2131623965;

			public const int access_point_name = 2131624100;

			public const int access_point_name_hint = 2131624101;

			public const int activate = 2131624102;

			public const int AnalogInputAlarm = 2131623966;

			public const int AnalogInputChanged = 2131623967;

			public const int AnalogInputRestore = 2131623968;

			public const int app_name = 2131624103;

			public const int app_settings = 2131624104;

			public const int appbar_scrolling_view_behavior = 2131624105;

			public const int applicationLanguage = 2131624106;

			public const int ApplicationName = 2131623969;

			public const int brirelia = 2131624107;

			public const int brirelia2_primary_path = 2131624108;

			public const int brirelia_primary_path = 2131624112;

			public const int brirelia_profile_name = 2131624113;

			public const int brirelia_secondary_path = 2131624114;

			public const int brirelia_url = 2131624115;

			public const int brirelia_url_hint = 2131624116;

			public const int ArcConnectionOnline = 2131623970;

			public const int brireliaConnectionString = 2131624109;

			public const int brireliaTesting = 2131624110;

			public const int brireliaTestingResults = 2131624111;

			public const int AreaDuressActiveStatus = 2131623971;

			public const int AreaDuressEvent = 2131623972;

			public const int AreaDuressInactiveStatus = 2131623973;

			public const int AreaModeChange = 2131623974;

			public const int AreaModeChangeFail = 2131623975;

			public const int area_id = 2131624117;

			public const int arm = 2131624118;

			public const int ArmEvent = 2131623976;

			public const int arming = 2131624119;

			public const int ArmingFailRestore = 2131623977;

			public const int ArmingFailed = 2131623978;

			public const int askEMailHint = 2131624120;

			public const int askEMailLabel = 2131624121;

			public const int askEMailTitle = 2131624122;

			public const int authentication_type = 2131624123;

			public const int backup = 2131624124;

			public const int backup_access_point_name = 2131624125;

			public const int backup_access_point_name_hint = 2131624126;

			public const int backup_password = 2131624127;

			public const int backup_password_hint = 2131624128;

			public const int backup_sim_enabled = 2131624129;

			public const int backup_sim_pin = 2131624130;

			public const int backup_sim_pin_hint = 2131624131;

			public const int backup_username = 2131624132;

			public const int backup_username_hint = 2131624133;

			public const int bank_1 = 2131624134;

			public const int bank_2 = 2131624135;

			public const int batInfoBatteryCapacity = 2131624136;

			public const int batInfoBatteryCharge = 2131624137;

			public const int batInfoBatteryCurrent = 2131624138;

			public const int batInfoBatteryType = 2131624139;

			public const int batInfoBatteryVoltage = 2131624140;

			public const int batInfoCapacityUnits = 2131624141;

			public const int batInfoCurrentUnits = 2131624142;

			public const int batInfoLiFePo = 2131624143;

			public const int batInfoTypeLeadAcid = 2131624144;

			public const int batInfoTypeLiIon3Cell = 2131624145;

			public const int batInfoTypeLiIon4Cell = 2131624146;

			public const int batInfoTypeNoBattery = 2131624147;

			public const int batInfoVoltageUnits = 2131624148;

			public const int ble_firmware_version_number = 2131624149;

			public const int ble_setup_build_version = 2131624150;

			public const int bluetooth_profile_name = 2131624151;

			public const int boardStatusConfigurationMismatch = 2131624152;

			public const int boardStatusDeviceError = 2131624153;

			public const int boardStatusDeviceNotConfigured = 2131624154;

			public const int boardStatusDeviceOffline = 2131624155;

			public const int bottom_sheet_behavior = 2131624156;

			public const int browseFile = 2131624157;

			public const int cancel = 2131624158;

			public const int cancel_activation = 2131624160;

			public const int cancel_arming = 2131624161;

			public const int cancel_deactivation = 2131624162;

			public const int cancel_dearming = 2131624163;

			public const int cancel_deisolation = 2131624164;

			public const int cancel_isolation = 2131624165;

			public const int cancelTesting = 2131624159;

			public const int cellular = 2131624166;

			public const int CfgChangeAccessProfile = 2131623979;

			public const int CfgChangeArc = 2131623980;

			public const int CfgChangeArea = 2131623981;

			public const int CfgChangeCalendar = 2131623982;

			public const int CfgChangeDevice = 2131623983;

			public const int CfgChangeDoor = 2131623984;

			public const int CfgChangeEthernet = 2131623985;

			public const int CfgChangeGPRS = 2131623986;

			public const int CfgChangeInput = 2131623987;

			public const int CfgChangeMacro = 2131623988;

			public const int CfgChangeOutput = 2131623989;

			public const int CfgChangeReader = 2131623990;

			public const int CfgChangeSerialPort = 2131623991;

			public const int CfgChangeTimeSchedule = 2131623992;

			public const int CfgChangeTimer = 2131623993;

			public const int CfgChangeUsers = 2131623994;

			public const int CfgChangeWifi = 2131623995;

			public const int character_counter_pattern = 2131624167;

			public const int check_firmware_update = 2131624168;

			public const int chooseFileToInstall = 2131624169;

			public const int client_enable = 2131624170;

			public const int close = 2131624171;

			public const int common_google_play_services_enable_button = 2131624172;

			public const int common_google_play_services_enable_text = 2131624173;

			public const int common_google_play_services_enable_title = 2131624174;

			public const int common_google_play_services_install_button = 2131624175;

			public const int common_google_play_services_install_text = 2131624176;

			public const int common_google_play_services_install_title = 2131624177;

			public const int common_google_play_services_notification_ticker = 2131624178;

			public const int common_google_play_services_unknown_issue = 2131624179;

			public const int common_google_play_services_unsupported_text = 2131624180;

			public const int common_google_play_services_update_button = 2131624181;

			public const int common_google_play_services_update_text = 2131624182;

			public const int common_google_play_services_update_title = 2131624183;

			public const int common_google_play_services_updating_text = 2131624184;

			public const int common_google_play_services_wear_update_text = 2131624185;

			public const int common_open_on_phone = 2131624186;

			public const int common_signin_button_text = 2131624187;

			public const int common_signin_button_text_long = 2131624188;

			public const int CommunicationPathFailed = 2131623996;

			public const int communicationPathFailedString = 2131624189;

			public const int configIsBeingFetched = 2131624190;

			public const int ConfigurationChange = 2131623997;

			public const int ConfigurationDefaulted = 2131623998;

			public const int ConfigurationInvalid = 2131623999;

			public const int ConfigurationUpload = 2131624000;

			public const int configuration_id = 2131624191;

			public const int ConfirmedAlarm = 2131624001;

			public const int ConfirmedAlarmRestore = 2131624002;

			public const int connect_to_brirelia_software = 2131624192;

			public const int connect_to_device_message = 2131624193;

			public const int connect_to_device_title = 2131624194;

			public const int controller_gateway_ip_address = 2131624196;

			public const int controller_gateway_ip_address_hint = 2131624197;

			public const int controllerIsNotReadyToUpdateFirmware = 2131624195;

			public const int ControllerRestarted = 2131624006;

			public const int ControllerRestartReasonNormal = 2131624003;

			public const int ControllerRestartReasonReset = 2131624004;

			public const int ControllerRestartReasonWatchdog = 2131624005;

			public const int controllers_ip_address = 2131624198;

			public const int controllers_ip_address_hint = 2131624199;

			public const int controllers_subnet_mask = 2131624200;

			public const int controllers_subnet_mask_hint = 2131624201;

			public const int controls = 2131624202;

			public const int ControllerUsingBackupConfig = 2131624007;

			public const int ControllerUsingNormalConfig = 2131624008;

			public const int currentFirmwareVersion = 2131624203;

			public const int currentSocketStatusActive = 2131624204;

			public const int currentSocketStatusClosed = 2131624205;

			public const int currentSocketStatusConnecting = 2131624206;

			public const int currentSocketStatusIncomingConnection = 2131624207;

			public const int currentSocketStatusListening = 2131624208;

			public const int currentSocketStatusResolvingDNS = 2131624209;

			public const int currentSocketStatusSuspended = 2131624210;

			public const int currentSocketStatusSuspendedWithData = 2131624211;

			public const int currentSocketStatusUnknown = 2131624212;

			public const int dashboard = 2131624213;

			public const int dashboardStrongRssi = 2131624214;

			public const int dashboardWeakRssi = 2131624215;

			public const int dashhboardMediumRssi = 2131624216;

			public const int date_and_time = 2131624217;

			public const int date_and_time_ascending = 2131624218;

			public const int date_and_time_descending = 2131624219;

			public const int deactivate = 2131624220;

			public const int deisolate = 2131624221;

			public const int deselectAll = 2131624222;

			public const int development = 2131624223;

			public const int DeviceBatteryChargerFail = 2131624009;

			public const int DeviceBatteryFail = 2131624010;

			public const int DeviceBatteryFullyCharged = 2131624011;

			public const int DeviceBatteryLevel = 2131624012;

			public const int DeviceDeisolate = 2131624013;

			public const int DeviceInhibit = 2131624014;

			public const int DeviceIsolate = 2131624015;

			public const int DeviceLockout = 2131624016;

			public const int deviceNodeAreaArmEventSubTypeString = 2131624224;

			public const int deviceNodeAreaArmPendingEventSubTypeString = 2131624225;

			public const int deviceNodeAreaArmPendingStartedString = 2131624226;

			public const int deviceNodeAreaArmPendingStoppedString = 2131624227;

			public const int deviceNodeAreaStatusArmedString = 2131624228;

			public const int deviceNodeAreaStatusDisarmedString = 2131624229;

			public const int deviceNodeAreaStatusPartialString = 2131624230;

			public const int deviceNodeBatteryStatusCharging = 2131624231;

			public const int deviceNodeBatteryStatusFaultString = 2131624232;

			public const int deviceNodeBatteryStatusOkString = 2131624233;

			public const int deviceNodeBatteryStatusSupplying = 2131624234;

			public const int deviceNodeCardStatusEmptyString = 2131624235;

			public const int deviceNodeCommunicationPathFailedOfflineString = 2131624236;

			public const int deviceNodeCommunicationPathFailedOnlineString = 2131624237;

			public const int deviceNodeDoorClose = 2131624238;

			public const int deviceNodeDoorOpen = 2131624239;

			public const int deviceNodeDoorStateAjarString = 2131624240;

			public const int deviceNodeDoorStateClosedString = 2131624241;

			public const int deviceNodeDoorStateEgressString = 2131624242;

			public const int deviceNodeDoorStateForcedString = 2131624243;

			public const int deviceNodeDoorStateLockedPermanentlyString = 2131624244;

			public const int deviceNodeDoorStateOpenedString = 2131624245;

			public const int deviceNodeDoorStateOpeningString = 2131624246;

			public const int deviceNodeDoorStateUnknownString = 2131624247;

			public const int deviceNodeDoorStateUnlockedPermanentlyString = 2131624248;

			public const int deviceNodeDoorStatusLockedString = 2131624249;

			public const int deviceNodeDoorStatusRestoredString = 2131624250;

			public const int deviceNodeDoorStatusUnlockedString = 2131624251;

			public const int deviceNodeEthernetPortChangedSubTypeString = 2131624252;

			public const int deviceNodeEthernetPortStatusEthernetConfiguationDisabledString = 2131624253;

			public const int deviceNodeEthernetPortStatusEthernetConfiguationEnabledString = 2131624254;

			public const int deviceNodeEthernetPortStatusPluggedString = 2131624255;

			public const int deviceNodeEthernetPortStatusUnpluggedString = 2131624256;

			public const int deviceNodeExpansionStatusOfflineString = 2131624257;

			public const int deviceNodeExpansionStatusOnlineCellular4GCardShortString = 2131624258;

			public const int deviceNodeExpansionStatusOnlineCellular4GCardString = 2131624259;

			public const int deviceNodeExpansionStatusOnlineDualEthernetCardShortString = 2131624260;

			public const int deviceNodeExpansionStatusOnlineDualEthernetCardString = 2131624261;

			public const int deviceNodeExpansionStatusOnlineInputOutputCardShortString = 2131624262;

			public const int deviceNodeExpansionStatusOnlineInputOutputCardString = 2131624263;

			public const int deviceNodeExpansionStatusOnlinePstnCardShortString = 2131624264;

			public const int deviceNodeExpansionStatusOnlinePstnCardString = 2131624265;

			public const int deviceNodeExpansionStatusOnlineSixOutputCardShortString = 2131624266;

			public const int deviceNodeExpansionStatusOnlineString = 2131624267;

			public const int deviceNodeExpansionStatusOnlineUnassignedString = 2131624268;

			public const int deviceNodeInputAnalogValue = 2131624269;

			public const int deviceNodeInputDeisolatedSubTypeString = 2131624270;

			public const int deviceNodeInputInhibitedAndIsolatedTypeString = 2131624271;

			public const int deviceNodeInputInhibitedSubTypeString = 2131624272;

			public const int deviceNodeInputIsolatedSubTypeString = 2131624273;

			public const int deviceNodeInputLatching = 2131624274;

			public const int deviceNodeInputNoneSubTypeString = 2131624275;

			public const int deviceNodeInputNormalSubTypeString = 2131624276;

			public const int deviceNodeInputStatusAlarmString = 2131624277;

			public const int deviceNodeInputStatusFaultString = 2131624278;

			public const int deviceNodeInputStatusMaskingString = 2131624279;

			public const int deviceNodeInputStatusOpenString = 2131624280;

			public const int deviceNodeInputStatusRangeReductionShortString = 2131624281;

			public const int deviceNodeInputStatusRangeReductionString = 2131624282;

			public const int deviceNodeInputStatusSealedString = 2131624283;

			public const int deviceNodeInputStatusShortString = 2131624284;

			public const int deviceNodeInputStatusTamperString = 2131624285;

			public const int deviceNodeInputStatusTroubleString = 2131624286;

			public const int deviceNodeInputStatusUndefinedString = 2131624287;

			public const int deviceNodeInputStatusUnknownString = 2131624288;

			public const int deviceNodeInputUninhibitedSubTypeString = 2131624289;

			public const int deviceNodeModuleStatusConnectedString = 2131624290;

			public const int deviceNodeModuleStatusDisconnectedString = 2131624291;

			public const int deviceNodeOperatorAccessSourceString = 2131624292;

			public const int deviceNodeOperatorAccessStatusLoginString = 2131624293;

			public const int deviceNodeOperatorAccessStatusLogoffString = 2131624294;

			public const int deviceNodeOperatorAccessStatusNoneString = 2131624295;

			public const int deviceNodeOutputStatusOffString = 2131624296;

			public const int deviceNodeOutputStatusOnString = 2131624297;

			public const int deviceNodePortStatusConnectedString = 2131624298;

			public const int deviceNodePortStatusFailString = 2131624299;

			public const int deviceNodePowerStatusBatteryFailString = 2131624300;

			public const int deviceNodePowerStatusBatteryResetString = 2131624301;

			public const int deviceNodePowerStatusFailString = 2131624302;

			public const int deviceNodePowerStatusHigh = 2131624303;

			public const int deviceNodePowerStatusLow = 2131624304;

			public const int deviceNodePowerStatusOkString = 2131624305;

			public const int deviceNodePowerStatusWarningString = 2131624306;

			public const int deviceNodeSensorStatusFailString = 2131624307;

			public const int deviceNodeSensorStatusOkString = 2131624308;

			public const int deviceNodeSensorStatusWarningString = 2131624309;

			public const int deviceNodeTamperStatusActiveString = 2131624310;

			public const int deviceNodeTamperStatusInactiveString = 2131624311;

			public const int deviceNodeTypeAreaString = 2131624312;

			public const int deviceNodeTypeCardString = 2131624313;

			public const int deviceNodeTypeDoorString = 2131624314;

			public const int deviceNodeTypeEthernetPort2String = 2131624315;

			public const int deviceNodeTypeEthernetPortString = 2131624316;

			public const int deviceNodeTypeExpansionSlot1String = 2131624317;

			public const int deviceNodeTypeExpansionSlot2String = 2131624318;

			public const int deviceNodeTypeExpansionSlot3String = 2131624319;

			public const int deviceNodeTypeInputString = 2131624320;

			public const int deviceNodeTypeModuleString = 2131624321;

			public const int deviceNodeTypeOutputString = 2131624322;

			public const int deviceNodeTypePortString = 2131624323;

			public const int deviceNodeTypePowerBatterySupplyString = 2131624324;

			public const int deviceNodeTypePowerString = 2131624325;

			public const int deviceNodeTypeSensorExternalString = 2131624326;

			public const int deviceNodeTypeSensorOnBoardString = 2131624327;

			public const int deviceNodeTypeSensorOnCpuString = 2131624328;

			public const int deviceNodeTypeSensorString = 2131624329;

			public const int deviceNodeTypeSensorTemperatureStatusFailString = 2131624330;

			public const int deviceNodeTypeSensorTemperatureStatusString = 2131624331;

			public const int deviceNodeTypeSerialPortString = 2131624332;

			public const int deviceNodeTypeTamperString = 2131624333;

			public const int DeviceOnline = 2131624017;

			public const int DevicePowerFail = 2131624018;

			public const int deviceSelectionHint = 2131624334;

			public const int device_select_screen_title = 2131624335;

			public const int DeviceSubstitution = 2131624019;

			public const int DeviceSubstitutionRestore = 2131624020;

			public const int DeviceUninhibit = 2131624021;

			public const int dhcp = 2131624336;

			public const int diagnostic = 2131624337;

			public const int dialoReadStorageServicesUnavailable = 2131624338;

			public const int dialogAbort = 2131624339;

			public const int dialogActivate = 2131624340;

			public const int dialogActivateOutput = 2131624341;

			public const int dialogActivating = 2131624342;

			public const int dialogAllowLocationAccess = 2131624343;

			public const int dialogAllowReadStorageAccess = 2131624344;

			public const int dialogBrireliaConfigConfirmation = 2131624345;

			public const int dialogBrireliaConfigHeader = 2131624346;

			public const int dialogBrireliaConfigSaved = 2131624347;

			public const int dialogAreaArmPendingCancelString = 2131624348;

			public const int dialogAreaArmPendingString = 2131624349;

			public const int dialogArm = 2131624350;

			public const int dialogArming = 2131624351;

			public const int dialogArmingAlreadyAlarmedPanelConfirmation = 2131624352;

			public const int dialogCancel = 2131624353;

			public const int dialogCellularConfigSaved = 2131624354;

			public const int dialogCheckInternet = 2131624355;

			public const int dialogConnecting = 2131624356;

			public const int dialogControllerDisconnected = 2131624357;

			public const int dialogControllerNotResponding = 2131624358;

			public const int dialogDeactivate = 2131624359;

			public const int dialogDeactivateOutput = 2131624360;

			public const int dialogDeactivating = 2131624361;

			public const int dialogDeisolate = 2131624362;

			public const int dialogDeisolating = 2131624363;

			public const int dialogDisarm = 2131624364;

			public const int dialogDisarming = 2131624365;

			public const int dialogDontAllow = 2131624366;

			public const int dialogDontSent = 2131624367;

			public const int dialogEnd = 2131624368;

			public const int dialogErrorUseridOrPwdEmpty = 2131624369;

			public const int dialogEthernetConfigSaved = 2131624370;

			public const int dialogEthernetPortConfigConfirmation = 2131624371;

			public const int dialogEthernetPortConfigHeader = 2131624372;

			public const int dialogFetchingConfiguration = 2131624373;

			public const int dialogFetchingEventList = 2131624374;

			public const int dialogFetchingStatus = 2131624375;

			public const int dialogGatewayDNSIPEmpty = 2131624378;

			public const int dialogGPRSPortConfigConfirmation = 2131624376;

			public const int dialogGPRSPortConfigHeader = 2131624377;

			public const int dialogGpsLocationSaved = 2131624379;

			public const int dialogIPMaskEmpty = 2131624380;

			public const int dialogIgnore = 2131624381;

			public const int dialogInhibit = 2131624382;

			public const int dialogIsolate = 2131624383;

			public const int dialogIsolating = 2131624384;

			public const int dialogLocationServicesUnavailable = 2131624385;

			public const int dialogNo = 2131624386;

			public const int dialogNoThanks = 2131624387;

			public const int dialogNone = 2131624388;

			public const int dialogNotImplementedYet = 2131624389;

			public const int dialogOK = 2131624390;

			public const int dialogPortCantBeGreaterThan = 2131624391;

			public const int dialogReboot = 2131624392;

			public const int dialogRebootController = 2131624393;

			public const int dialogRetry = 2131624394;

			public const int dialogScanErrorNoDeviceByAddress = 2131624395;

			public const int dialogScanErrorTitle = 2131624396;

			public const int dialogScanJalvemexCodeError = 2131624397;

			public const int dialogScanning = 2131624398;

			public const int dialogSend = 2131624399;

			public const int dialogSiteNameSaved = 2131624400;

			public const int dialogStop = 2131624401;

			public const int dialogTimeZoneSaved = 2131624402;

			public const int dialogTitleError = 2131624403;

			public const int dialogTurnOnBluetooth = 2131624404;

			public const int dialogUnableFetchConfiguration = 2131624405;

			public const int dialogUnableFetchEvents = 2131624406;

			public const int dialogUnableFetchStatus = 2131624407;

			public const int dialogUnableReboot = 2131624408;

			public const int dialogUnableToConnect = 2131624409;

			public const int dialogUnableToLogin = 2131624410;

			public const int dialogUnableToSaveBrireliaConfig = 2131624411;

			public const int dialogUnableToSaveCellularConfig = 2131624412;

			public const int dialogUnableToSaveEthernetConfig = 2131624413;

			public const int dialogUnableToSaveGpsLocation = 2131624414;

			public const int dialogUnableToSaveSiteName = 2131624415;

			public const int dialogUnableToSaveTimeZone = 2131624416;

			public const int dialogUnableToSaveWifiConfig = 2131624417;

			public const int dialogUninhibit = 2131624418;

			public const int dialogUpdatingConfiguration = 2131624419;

			public const int dialogUpload = 2131624420;

			public const int dialogUploadConfirmation = 2131624421;

			public const int dialogUploadFWMismatchMessage = 2131624422;

			public const int dialogUploadFWMismatchTitle = 2131624423;

			public const int dialogUploadTitle = 2131624424;

			public const int dialogValidIPPrompt = 2131624425;

			public const int dialogWiFiConfigConfirmation = 2131624426;

			public const int dialogWiFiConfigHeader = 2131624427;

			public const int dialogWifiConfigSaved = 2131624428;

			public const int dialogWouldYouLikeToReboot = 2131624429;

			public const int dialogYes = 2131624430;

			public const int dialogYesConfigureNow = 2131624431;

			public const int dialogYesDiableMyPin = 2131624432;

			public const int dialogYesDiableTouchId = 2131624433;

			public const int disable = 2131624434;

			public const int disable_4g_confirmation = 2131624435;

			public const int disable_wifi_confirmation = 2131624436;

			public const int disarm = 2131624437;

			public const int disconnect_after_minutes = 2131624438;

			public const int disconnect_device = 2131624439;

			public const int disconnect_from_brirelia = 2131624440;

			public const int disconnect_timeout = 2131624441;

			public const int dns_1 = 2131624442;

			public const int dns_2 = 2131624443;

			public const int dns_3 = 2131624444;

			public const int dns_server_ip_address = 2131624445;

			public const int dns_server_ip_address_hint = 2131624446;

			public const int done = 2131624447;

			public const int dont_allow = 2131624448;

			public const int DoorAjar = 2131624022;

			public const int DoorContactTrouble = 2131624023;

			public const int DoorDeisolated = 2131624024;

			public const int DoorForced = 2131624025;

			public const int DoorIsolated = 2131624026;

			public const int DoorOpen = 2131624027;

			public const int DoorStateChanged = 2131624028;

			public const int DoorStrikeTrouble = 2131624029;

			public const int door_id = 2131624449;

			public const int downloadAndInstall = 2131624450;

			public const int downloadOnly = 2131624451;

			public const int downloadingFWFilesText = 2131624452;

			public const int drawer_close = 2131624453;

			public const int drawer_open = 2131624454;

			public const int dualCableStatus = 2131624455;

			public const int dualCardName = 2131624456;

			public const int dualDNS1 = 2131624457;

			public const int dualDNS2 = 2131624458;

			public const int dualDNS3 = 2131624459;

			public const int dualEthernet = 2131624460;

			public const int dualEthernetConfiguration = 2131624461;

			public const int dualGatewayIPAddress = 2131624462;

			public const int dualIPAddress = 2131624463;

			public const int dualIPSubnetMask = 2131624464;

			public const int dualMACAddress = 2131624465;

			public const int edit = 2131624466;

			public const int edit_network_configuration = 2131624467;

			public const int edit_site_name = 2131624468;

			public const int edit_system_configuration = 2131624469;

			public const int emailLog = 2131624470;

			public const int enable = 2131624471;

			public const int enable_4g = 2131624473;

			public const int enable_4g_confirmation = 2131624474;

			public const int enable_wifi_confirmation = 2131624475;

			public const int enableWifi = 2131624472;

			public const int endPutty = 2131624476;

			public const int EstablishSubscription = 2131624030;

			public const int ethernet = 2131624477;

			public const int ethernet_status = 2131624478;

			public const int EventVersionRollOverNotification = 2131624031;

			public const int @event = 2131624479;

			public const int events = 2131624480;

			public const int @file = 2131624481;

			public const int firmwareConnectionError = 2131624482;

			public const int firmwareCrcCheckError = 2131624483;

			public const int firmwareHardwareBusyError = 2131624484;

			public const int firmwarePacketInvalidError = 2131624485;

			public const int firmwareTimeoutError = 2131624486;

			public const int firmwareUnknownDeviceError = 2131624487;

			public const int firmwareUpdate = 2131624488;

			public const int firmwareUpdateInProgress = 2131624489;

			public const int firmwareUpdateNumber = 2131624490;

			public const int firmwareUpdatePendingError = 2131624491;

			public const int firmwareUpdateResultSuccess = 2131624492;

			public const int firmwareUpdateResultSuccessLong = 2131624493;

			public const int firmwareUpdateResultTitle = 2131624494;

			public const int firmwareWriteFileError = 2131624495;

			public const int firmware_version = 2131624496;

			public const int FloorSelectFailed = 2131624032;

			public const int FloorSelected = 2131624033;

			public const int floor_id = 2131624497;

			public const int frequently_asked_questions = 2131624498;

			public const int gateway_ip_address = 2131624499;

			public const int gprsAccessTechnology = 2131624500;

			public const int gprsCardName = 2131624501;

			public const int gprsCurrentSocketStatus = 2131624502;

			public const int gprsModemFailureStatus = 2131624503;

			public const int gprsModemFirmwareVersion = 2131624504;

			public const int gprsModemLocalIPAddress = 2131624505;

			public const int gprsModemModel = 2131624506;

			public const int gprsModemPort = 2131624507;

			public const int gprsNetworkOperatorName = 2131624508;

			public const int GprsPortFail_EvaluatingSignalStrengthAndRegistration = 2131624034;

			public const int GprsPortFail_ModemContextActivationFailure = 2131624035;

			public const int GprsPortFail_ModemContextDeactivationFailure = 2131624036;

			public const int GprsPortFail_ModemContextRemoteIPAddressFailure = 2131624037;

			public const int GprsPortFail_ModemInitializationFailure = 2131624038;

			public const int GprsPortFail_ModemInvalidSIM = 2131624039;

			public const int GprsPortFail_ModemNetworkOperatorSelectionFailure = 2131624040;

			public const int GprsPortFail_ModemPdpContextInitializationFailure = 2131624041;

			public const int GprsPortFail_ModemPowerDownTimeout = 2131624042;

			public const int GprsPortFail_ModemPowerUpTimeout = 2131624043;

			public const int GprsPortFail_ModemSIMSocketChangeFailure = 2131624044;

			public const int GprsPortFail_ModemSocketClosingFailure = 2131624045;

			public const int GprsPortFail_ModemSocketConfigurationFailure = 2131624046;

			public const int GprsPortFail_ModemSocketShutdownFailure = 2131624047;

			public const int GprsPortFail_ServiceNotConfigured = 2131624048;

			public const int gprsSimType = 2131624509;

			public const int gps_location = 2131624510;

			public const int Hello = 2131624049;

			public const int hidden_type = 2131624511;

			public const int hostname = 2131624512;

			public const int hostname_hint = 2131624513;

			public const int hotspot_enable = 2131624514;

			public const int IllDoItLater = 2131624050;

			public const int IllDoItLaterCancel = 2131624051;

			public const int InputSelfTest = 2131624052;

			public const int InputSelfTestFailed = 2131624053;

			public const int InputSelfTestStatusFailString = 2131624054;

			public const int install = 2131624515;

			public const int ip_address = 2131624516;

			public const int ip_subnet_mask = 2131624517;

			public const int isolate = 2131624518;

			public const int justController = 2131624519;

			public const int KeypadLocked = 2131624055;

			public const int KeypadTooManyInvalidLogonAttempts = 2131624056;

			public const int languageChangeConfirmation = 2131624520;

			public const int library_name = 2131624521;

			public const int lockDoor = 2131624522;

			public const int logCategory_Aadp = 2131624523;

			public const int logCategory_Arc = 2131624524;

			public const int logCategory_Ble = 2131624525;

			public const int logCategory_BulkDownload = 2131624526;

			public const int logCategory_Command = 2131624527;

			public const int logCategory_CommandProcessor = 2131624528;

			public const int logCategory_Config = 2131624529;

			public const int logCategory_Ethernet = 2131624530;

			public const int logCategory_EventQueue = 2131624531;

			public const int logCategory_Everything = 2131624532;

			public const int logCategory_Gprs = 2131624533;

			public const int logCategory_Keypad = 2131624534;

			public const int logCategory_Lwip = 2131624535;

			public const int logCategory_Macro = 2131624536;

			public const int logCategory_Osdp = 2131624537;

			public const int logCategory_Other = 2131624538;

			public const int logCategory_PowerSupply = 2131624539;

			public const int logCategory_Pstn = 2131624540;

			public const int logCategory_SSLConnection = 2131624541;

			public const int logCategory_Start = 2131624542;

			public const int logCategory_Status = 2131624543;

			public const int logCategory_Tcp = 2131624544;

			public const int logCategory_Watchdog = 2131624545;

			public const int logCategory_Websockets = 2131624546;

			public const int logCategory_Wiegand = 2131624547;

			public const int logMessageType_Error = 2131624548;

			public const int logMessageType_Information = 2131624549;

			public const int logical_id = 2131624550;

			public const int logical_id_no_format = 2131624551;

			public const int login = 2131624552;

			public const int login_button = 2131624553;

			public const int login_email = 2131624554;

			public const int login_email_hint = 2131624555;

			public const int login_password = 2131624556;

			public const int login_password_hint = 2131624557;

			public const int login_to_lorvevik_control = 2131624558;

			public const int mac_address = 2131624559;

			public const int mainController = 2131624560;

			public const int manualUpdate = 2131624561;

			public const int manualUpdateLabelText = 2131624562;

			public const int mins = 2131624563;

			public const int modemFailureCodeActivateFail = 2131624564;

			public const int modemFailureCodeClosingFail = 2131624565;

			public const int modemFailureCodeConfigureFail = 2131624566;

			public const int modemFailureCodeConnectingToNetwork = 2131624567;

			public const int modemFailureCodeDeactivateFail = 2131624568;

			public const int modemFailureCodeInitialiseFail = 2131624569;

			public const int modemFailureCodeInvalidSIM = 2131624570;

			public const int modemFailureCodeNetworkSelectFail = 2131624571;

			public const int modemFailureCodePDPInitialiseFail = 2131624572;

			public const int modemFailureCodePowerDownTimeout = 2131624573;

			public const int modemFailureCodePowerUpTimeout = 2131624574;

			public const int modemFailureCodeRemoteIPFail = 2131624575;

			public const int modemFailureCodeServiceNotConfigured = 2131624576;

			public const int modemFailureCodeShutdownFail = 2131624577;

			public const int modemFailureCodeSimChangeFail = 2131624578;

			public const int modemFailureCodeSuccess = 2131624579;

			public const int mr_button_content_description = 2131624580;

			public const int mr_cast_button_connected = 2131624581;

			public const int mr_cast_button_connecting = 2131624582;

			public const int mr_cast_button_disconnected = 2131624583;

			public const int mr_chooser_searching = 2131624584;

			public const int mr_chooser_title = 2131624585;

			public const int mr_controller_album_art = 2131624586;

			public const int mr_controller_casting_screen = 2131624587;

			public const int mr_controller_close_description = 2131624588;

			public const int mr_controller_collapse_group = 2131624589;

			public const int mr_controller_disconnect = 2131624590;

			public const int mr_controller_expand_group = 2131624591;

			public const int mr_controller_no_info_available = 2131624592;

			public const int mr_controller_no_media_selected = 2131624593;

			public const int mr_controller_pause = 2131624594;

			public const int mr_controller_play = 2131624595;

			public const int mr_controller_stop = 2131624596;

			public const int mr_controller_stop_casting = 2131624597;

			public const int mr_controller_volume_slider = 2131624598;

			public const int mr_system_route_name = 2131624599;

			public const int mr_user_route_category_name = 2131624600;

			public const int network = 2131624601;

			public const int network_configurations = 2131624648;

			public const int networkTestName_EthernetBrireliaAddressConfigured = 2131624602;

			public const int networkTestName_EthernetBrireliaAddressConfigured_ErrorDescription = 2131624603;

			public const int networkTestName_EthernetBrireliaAddressResolved = 2131624604;

			public const int networkTestName_EthernetBrireliaAddressResolved_ErrorDescription = 2131624605;

			public const int networkTestName_EthernetBrireliaAddressValid = 2131624606;

			public const int networkTestName_EthernetBrireliaAddressValid_ErrorDescription = 2131624607;

			public const int networkTestName_EthernetBrireliaConnected = 2131624608;

			public const int networkTestName_EthernetBrireliaConnected_ErrorDescription = 2131624609;

			public const int networkTestName_EthernetBrireliaPortValid = 2131624610;

			public const int networkTestName_EthernetBrireliaPortValid_ErrorDescription = 2131624611;

			public const int networkTestName_EthernetDNSAvailable = 2131624612;

			public const int networkTestName_EthernetDNSAvailable_ErrorDescription = 2131624613;

			public const int networkTestName_EthernetEnabled = 2131624614;

			public const int networkTestName_EthernetEnabled_ErrorDescription = 2131624615;

			public const int networkTestName_EthernetGatewayAvailable = 2131624616;

			public const int networkTestName_EthernetGatewayAvailable_ErrorDescription = 2131624617;

			public const int networkTestName_EthernetPlugged = 2131624618;

			public const int networkTestName_EthernetPlugged_ErrorDescription = 2131624619;

			public const int networkTestName_EthernetS1000IP = 2131624620;

			public const int networkTestName_EthernetS1000IP_ErrorDescription = 2131624621;

			public const int networkTestName_GPRSBrireliaAddressConfigured = 2131624622;

			public const int networkTestName_GPRSBrireliaAddressConfigured_ErrorDescription = 2131624623;

			public const int networkTestName_GPRSBrireliaAddressResolved = 2131624624;

			public const int networkTestName_GPRSBrireliaAddressResolved_ErrorDescription = 2131624625;

			public const int networkTestName_GPRSBrireliaAddressValid = 2131624626;

			public const int networkTestName_GPRSBrireliaAddressValid_ErrorDescription = 2131624627;

			public const int networkTestName_GPRSBrireliaConnected = 2131624628;

			public const int networkTestName_GPRSBrireliaConnected_ErrorDescription = 2131624629;

			public const int networkTestName_GPRSBrireliaPortValid = 2131624630;

			public const int networkTestName_GPRSBrireliaPortValid_ErrorDescription = 2131624631;

			public const int networkTestName_GPRSDataNetworkAvailable = 2131624632;

			public const int networkTestName_GPRSDataNetworkAvailable_ErrorDescription = 2131624633;

			public const int networkTestName_GPRSEnabled = 2131624634;

			public const int networkTestName_GPRSEnabled_ErrorDescription = 2131624635;

			public const int networkTestName_GPRSModemInitialised = 2131624636;

			public const int networkTestName_GPRSModemInitialised_ErrorDescription = 2131624637;

			public const int networkTestName_GPRSNetworkCarrier = 2131624638;

			public const int networkTestName_GPRSNetworkCarrier_ErrorDescription = 2131624639;

			public const int networkTestName_GPRSS1000IP = 2131624640;

			public const int networkTestName_GPRSS1000IP_ErrorDescription = 2131624641;

			public const int networkTestName_GPRSSignalStrength = 2131624642;

			public const int networkTestName_GPRSSignalStrength_ErrorDescription = 2131624643;

			public const int networkTestName_GPRSSimCardValid = 2131624644;

			public const int networkTestName_GPRSSimCardValid_ErrorDescription = 2131624645;

			public const int networkTestName_MacAddr = 2131624646;

			public const int networkTestName_MacAddr_ErrorDescription = 2131624647;

			public const int not_available = 2131624649;

			public const int num_devicesfound = 2131624650;

			public const int offline_string = 2131624651;

			public const int OK = 2131624057;

			public const int online_string = 2131624652;

			public const int OperatorAccess = 2131624058;

			public const int panicAlarm = 2131624653;

			public const int password = 2131624654;

			public const int password_hint = 2131624655;

			public const int password_toggle_content_description = 2131624656;

			public const int path_password_eye = 2131624657;

			public const int path_password_eye_mask_strike_through = 2131624658;

			public const int path_password_eye_mask_visible = 2131624659;

			public const int path_password_strike_through = 2131624660;

			public const int pleaseSelectOutput = 2131624661;

			public const int port_number = 2131624662;

			public const int port_number_hint = 2131624663;

			public const int primary = 2131624664;

			public const int progressPercentString = 2131624665;

			public const int protocol = 2131624666;

			public const int PulseCountInputChanged = 2131624059;

			public const int puttyLogTitle = 2131624667;

			public const int quickReferenceGuide = 2131624668;

			public const int reboot = 2131624669;

			public const int region = 2131624670;

			public const int releaseNotes = 2131624671;

			public const int RequestLastEventVersion = 2131624060;

			public const int resistance = 2131624672;

			public const int restoreDoor = 2131624673;

			public const int runPutty = 2131624674;

			public const int save = 2131624675;

			public const int savePanicAlarmOutput = 2131624676;

			public const int save_configuration = 2131624677;

			public const int scanCode = 2131624678;

			public const int scanOverlayBottomHint = 2131624679;

			public const int scanOverlayFlashOff = 2131624680;

			public const int scanOverlayFlashOn = 2131624681;

			public const int scanOverlayTopHint = 2131624682;

			public const int searchBarHint = 2131624683;

			public const int search_menu_title = 2131624684;

			public const int section = 2131624685;

			public const int security_type = 2131624686;

			public const int selectAll = 2131624687;

			public const int selectCategories = 2131624688;

			public const int select_a_device = 2131624689;

			public const int select_profile = 2131624690;

			public const int SelfTestStatusEvent = 2131624061;

			public const int serial_number = 2131624691;

			public const int set_location = 2131624692;

			public const int settings = 2131624693;

			public const int settingsPuttyLog = 2131624694;

			public const int settingsTestButton = 2131624695;

			public const int SignalFail = 2131624062;

			public const int SignalFailRestore = 2131624063;

			public const int SignalLevelFailStatus = 2131624064;

			public const int SignalLevelRestoreStatus = 2131624065;

			public const int sim_pin = 2131624696;

			public const int sim_pin_hint = 2131624697;

			public const int site_name = 2131624698;

			public const int ssid = 2131624699;

			public const int ssid_hint = 2131624700;

			public const int start = 2131624701;

			public const int state = 2131624702;

			public const int status = 2131624703;

			public const int status_bar_notification_info_overflow = 2131624704;

			public const int status_off = 2131624705;

			public const int status_on = 2131624706;

			public const int stopPuttyLogLabel = 2131624707;

			public const int sync_data = 2131624708;

			public const int synchronizeConfirmation = 2131624709;

			public const int system = 2131624710;

			public const int system_configurations = 2131624711;

			public const int SystemLimits = 2131624066;

			public const int temp = 2131624712;

			public const int testingAborted = 2131624713;

			public const int testingCompleted = 2131624714;

			public const int testingDone = 2131624715;

			public const int testingEthernet = 2131624716;

			public const int testingFailed = 2131624717;

			public const int testingGPRS = 2131624718;

			public const int testingInProgress = 2131624719;

			public const int testingNotStarted = 2131624720;

			public const int testingPassed = 2131624721;

			public const int testingRetest = 2131624722;

			public const int testingStart = 2131624723;

			public const int TimeChanged = 2131624067;

			public const int timezone = 2131624724;

			public const int transport = 2131624725;

			public const int transport_hint = 2131624726;

			public const int troubles_connecting = 2131624727;

			public const int type = 2131624728;

			public const int unlockDoor = 2131624729;

			public const int updateToXXXX = 2131624730;

			public const int uploadingFWText = 2131624731;

			public const int UserDatabase90PercentsFull = 2131624068;

			public const int UserDatabase90PercentsFullOK = 2131624069;

			public const int user_id = 2131624732;

			public const int user_password = 2131624733;

			public const int user_password_hint = 2131624734;

			public const int user_pin_hint = 2131624735;

			public const int username = 2131624736;

			public const int username_hint = 2131624737;

			public const int UserPinChanged = 2131624070;

			public const int version_num = 2131624738;

			public const int view = 2131624739;

			public const int viewReleaseNotes = 2131624740;

			public const int voltage = 2131624741;

			public const int whatsNew = 2131624742;

			public const int wifi = 2131624743;

			public const int wifiConnectionStatus = 2131624744;

			public const int wifiFirmwareVersion = 2131624745;

			public const int wifiFunctionType = 2131624746;

			public const int wirelessConnectionStatusGPRS = 2131624747;

			public const int wirelessConnectionStatusNone = 2131624748;

			public const int wirelessConnectionStatusWifi = 2131624749;

			public const int wirelessConnectionStatusWifiHotSpot = 2131624750;
		}
	}
}
#pragma warning restore 1591
