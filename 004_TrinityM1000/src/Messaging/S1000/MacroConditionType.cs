namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum MacroConditionType : ushort
    {
        /// <summary>
        /// Don't use, first item on list, start of 'General' types
        /// </summary>
        FirstGeneralList = 0x0000,

        #region General
        /// <summary>
        /// 'empty' condition, used to 'end' a macro after configured conditions
        /// </summary>
        EmptyCondition = 0x0000,

        /// <summary>
        /// Returns as valid when controller domain has no alarms
        /// </summary>
        ControllerHasNoAlarms = 0x0001,

        /// <summary>
        /// Returns as valid when controller domain is in alarm
        /// </summary>
        ControllerIsInAlarm = 0x0002,

        /// <summary>
        /// Returns as valid when controller domain is in fault
        /// </summary>
        ControllerIsInTrouble = 0x0003,

        /// <summary>
        /// Returns as valid when controller tampered
        /// </summary>
        ControllerHasAnyTamperAlarms = 0x0004,

        /// <summary>
        /// Returns as valid when controller is not tampered
        /// </summary>
        ControllerHasNoTamperAlarms = 0x0005,

        /// <summary>
        /// Returns as valid when cont has offline alarm(s)
        /// </summary>
        ControllerHasAnyOfflineAlarms = 0x0006,

        /// <summary>
        /// Returns as valid when cont has no offline alarms
        /// </summary>
        ControllerHasNoOfflineAlarms = 0x0007,

        /// <summary>
        /// Returns as valid when cont has temperature alarm(s)
        /// </summary>
        ControllerHasAnyTemperatureAlarms = 0x0008,

        /// <summary>
        /// Returns as valid when cont has no temperature alarms
        /// use to move macro back to normal domain
        /// </summary>
        ControllerHasNoTemperatureAlarms = 0x0009,

        /// <summary>
        /// Returns as valid when cont has PSU alarm(s)
        /// </summary>
        ControllerHasAnyPowerSupplyAlarms = 0x000A,

        /// <summary>
        /// Returns as valid when cont has no PSU alarms, 
        /// use to move macro back to normal domain
        /// </summary>
        ControllerHasNoPowerSupplyAlarms = 0x000B,

        /// <summary>
        /// Returns as valid when cont has AC PSU alarm
        /// </summary>
        ControllerHasACPowerSupplyAlarm = 0x000C,

        /// <summary>
        /// Returns as valid when cont has no AC PSU alarms
        /// use to move macro back to normal domain
        /// </summary>
        ControllerHasNoACPowerSupplyAlarm = 0x000D,

        /// <summary>
        /// Returns as valid when cont has Battery Fail alarm
        /// </summary>
        ControllerHasBatteryFailAlarm = 0x000E,

        /// <summary>
        /// Returns as valid when cont has Battery Low alarm
        /// </summary>
        ControllerHasBatteryLowAlarm = 0x000F,

        /// <summary>
        /// Returns as valid when cont has no battery alarms
        /// use to move macro back to normal domain
        /// </summary>
        ControllerHasNoBatteryAlarms = 0x0010,

        /// <summary>
        /// Returns as valid when cont has Battery Charge alarm
        /// </summary>
        ControllerHasBatteryChargerAlarm = 0x0011,

        /// <summary>
        /// Returns as valid when cont has no battery charger alarms
        /// use to move macro back to normal domain
        /// </summary>
        ControllerHasNoBatteryChargerAlarm = 0x0012,

        /// <summary>
        /// Returns as valid when cont has GPRS alarm(s)
        /// </summary>
        ControllerHasAnyGprsAlarms = 0x0013,

        /// <summary>
        /// Returns as valid when cont has no GPRS alarms,
        /// use to move macro back to normal domain
        /// </summary>
        ControllerHasNoGprsAlarms = 0x0014,

        /// <summary>
        /// Range of the controller conditions (ConditionControllerCondition)
        /// </summary>
        ControllerHasException = ControllerHasNoAlarms,
        /// <summary>
        /// ControllerHasException (0x0001) and this alias (0x0014) mark the first and last
        /// controller condition, inclusive, and add no new codes. The span covers 20 values, 0x0001
        /// through 0x0014, so v - 0x0001 gives an offset from 0 to 19. EmptyCondition (0x0000) lies
        /// below the span and is outside it. A controller condition added at 0x0015 or above falls
        /// outside the range unless this alias is moved to the new last value.
        /// </summary>
        ControllerIsPilsRechargingBattery = ControllerHasNoGprsAlarms,

        /// <summary>
        /// Don't use, end of 'General' types
        /// </summary>
        LastGeneralList = 0x0FFF,
        #endregion


        #region INPUT
        /// <summary>
        /// Don't use, first item on list, start of 'Input' types
        /// </summary>
        FirstInputConditionListItem = 0x1000,

        #region GENERAL: ALL INPUTS
        /// <summary>
        /// Don't use, first item on list, start of 'Inputs - General' types
        /// </summary>
        FirstInputGeneralConditionListItem = 0x1000,

        /// <summary>
        /// Don't use, end of 'Inputs - General' types
        /// </summary>
        LastInputGeneralConditionListItem = 0x10FF,
        #endregion


        #region DIGITAL INPUT
        /// <summary>
        /// Don't use, first item on list, start of 'Inputs - Digital' types
        /// </summary>
        FirstDigitalInputConditionListItem = 0x1100,

        /// <summary>
        /// Returns as valid when specified Input's unmasked state is equal to the condition's parameter
        /// </summary>
        DigitalInputUnmaskedStateEqualTo = 0x1101,

        /// <summary>
        /// Returns as valid when specified Input's masked state is equal to the condition's parameter
        /// </summary>
        DigitalInputMaskedStateEqualTo = 0x1102,

        /// <summary>
        /// Returns as valid when specified Input's inhibit state equals the condition parameter
        /// True means inhibited
        /// False means not inhibited
        /// </summary>
        DigitalInputInhibitStateEqualTo = 0x1103,

        /// <summary>
        /// Returns as valid when specified Input's isolate state equals the condition parameter
        /// True means isolated
        /// False means not isolated
        /// </summary>
        DigitalInputIsolateStateEqualTo = 0x1104,

        /// <summary>
        /// Returns as valid when specified Input's suspect state equals the condition parameter
        /// True means suspect
        /// False means not suspect
        /// </summary>
        DigitalInputSuspectStateEqualTo = 0x1105,

        /// <summary>
        /// Returns as valid when specified Input's latched state equals the condition parameter
        /// True means latched
        /// False means not latched
        /// </summary>
        DigitalInputLatchedStateEqualTo = 0x1106,

        /// <summary>
        /// Returns as valid when specified Input's category equals the condition parameter
        /// </summary>
        DigitalInputCategoryEqualTo = 0x1107,

        // If you add to this list, remember to update LastInputConditionListItem below.

        /// <summary>
        /// Don't use, end of 'Inputs - Digital' types
        /// </summary>
        LastDigitalInputConditionListItem = 0x11FF,
        #endregion


        #region ANALOG INPUT
        /// <summary>
        /// Don't use, first item on list, start of 'Inputs - Analog' types
        /// </summary>
        FirstAnalogInputConditionListItem = 0x1200,

        /// <summary>
        /// Returns as valid when specified Input's analog state is equal to the condition's parameter
        /// </summary>
        AnalogInputValueEqualTo = 0x1201,

        /// <summary>
        /// Returns as valid when specified Input's analog state is less than the condition's parameter
        /// </summary>
        AnalogInputValueLessThan = 0x1202,

        /// <summary>
        /// Returns as valid when specified Input's analog state is less or equal to the condition's parameter
        /// </summary>
        AnalogInputValueLessThanOrEqualTo = 0x1203,

        /// <summary>
        /// Returns as valid when specified Input's analog state is greater than the condition's parameter
        /// </summary>
        AnalogInputValueGreaterThan = 0x1204,

        /// <summary>
        /// Returns as valid when specified Input's analog state is greater or equal to the condition's parameter
        /// </summary>
        AnalogInputValueGreaterThanOrEqualTo = 0x1205,

        // If you add to this list, remember to update LastInputConditionListItem below.

        /// <summary>
        /// Don't use, end of 'Inputs - Analog' types
        /// </summary>
        LastAnalogInputConditionListItem = 0x12FF,
        #endregion


        #region PULSE COUNT INPUT
        /// <summary>
        /// Don't use, first item on list, start of 'Input - Pulse' types
        /// </summary>
        FirstPulseInputConditionListItem = 0x1300,

        // If you add to this list, remember to update LastInputConditionListItem below.

        /// <summary>
        /// Don't use, end of 'Input - pulse' types
        /// </summary>
        LastPulseInputConditionListItem = 0x13FF,
        #endregion

        /// <summary>
        /// Don't use, last Input type in list.
        /// If you add new input types, make sure to update LastInputConditionListItem
        /// </summary>
        LastInputConditionListItem = 0x13FF,
        #endregion


        #region OUTPUT
        /// <summary>
        /// Don't use, first item on list, start of 'Output' types
        /// </summary>
        FirstOutputConditionListItem = 0x2000,

        #region DIGITAL OUTPUT
        /// <summary>
        /// Returns as valid when state equals the condition parameter.
        /// True means output is on, False means output is off
        /// </summary>
        DigitalOutputStateEqualTo = 0x2001,

        // If you add to this list, remember to update LastOutputConditionListItem below.
        #endregion

        /// <summary>
        /// Don't use, end 'Output' types
        /// </summary>
        LastOutputConditionListItem = 0x2FFF,
        #endregion


        #region AREA
        /// <summary>
        /// Don't use, first item on list, start of 'Area' types
        /// </summary>
        FirstAreaConditionListItem = 0x3000,

        #region GENERAL: ALL AREAS

        /// <summary>
        /// Returns as valid when an area has the specified input mode.
        /// </summary>
        AreaModeEqualTo = 0x3001,

        /// <summary>
        /// Returns as valid when the specified areas have the configured mode.
        /// May only specify one mode at a time.
        /// NOTE: This macro condition requires configuration using Extended 
        ///       Data node type.
        /// </summary>
        AreasModeEqualTo = 0x3002,

        /// <summary>
        /// Returns as valid when specified input area has specified submode equal to macro condition parameter.
        /// </summary>
        AreaSubmodeEqualTo = 0x3003,

        /// <summary>
        /// Returns as valid when specified areas contain specified submode(s) flag(s)
        /// NOTE: This macro condition requires configuration using Extended Data node type
        /// </summary>
        AreasSubmodeEqualTo = 0x3004,

        /// <summary>
        /// Returns as valid when all areas are in an armed state
        /// </summary>
        AllAreasArmed = 0x3005,

        /// <summary>
        /// Returns as valid when all areas are in a disarmed state
        /// </summary>
        AllAreasDisarmed = 0x3006,

        /// <summary>
        /// Returns as valid when all areas are in a partial state
        /// </summary>
        AllAreasPartial = 0x3007,

        /// <summary>
        /// Returns as valid when specified area has any alarms present
        /// </summary>
        AreaIsInAlarm = 0x3008,

        /// <summary>
        /// Returns as valid when specified area is disarmed and
        ///"Area Partsealed" is determined by these attributes in that order of precedence
        /// To determine if input area is disarmed -> yes
        /// 1) "Area Partsealed" is true if all inputs in the area are either inhibited or active.
        /// To determine if input area is disarmed -> no
        /// 2) "Area Partsealed" is false if all inputs in the area are either inhibited or closed
        /// 3) "Area Partsealed" is true if all inputs are closed
        /// </summary>
        AreaIsSealed = 0x3009,

        /// <summary>
        /// Returns as valid when area is isolated
        /// Area isolation is an aggregation of area's inputs. First input is isolated, area is isolated.
        /// </summary>
        AreaIsIsolated = 0x300A,

        /// <summary>
        /// Returns true if all the active inputs in an area are of the same category.
        /// For example, this can be used to determine if all the active (unmasked) inputs
        /// in an area are of the Fire category. i.e. Area AreAllInputsActive Fire. Do
        /// not include inhibited or isolated inputs in the area count, obviously
        /// You may also use this condition to determine if there are any active (unmasked) inputs
        /// in the area when used along with the HasAnyActiveInput condition
        /// </summary>
        AreaAreAllInputsActive = 0x300B,

        /// <summary>
        /// Returns true if there is any one or more active (unmasked) inputs in the area.
        /// Using this macro condition alone will not tell you the category of the Input active
        /// inside the Area. Combine with the AreaAreAllInputsActive Macro condition
        /// if you wish to determine the category of the active Inputs in the area.
        /// </summary>
        AreaHasAnyActiveInput = 0x300C,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_INTRUDERNORMAL inputs
        /// </summary>
        AreaHasAnyActiveNormalInput = 0x300D,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_PIR inputs
        /// </summary>
        AreaHasAnyActivePirInput = 0x300E,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_VAULT inputs
        /// </summary>
        AreaHasAnyActiveVaultInput = 0x300F,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_RAID inputs
        /// </summary>
        AreaHasAnyActiveRaidInput = 0x3010,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_TAMPER inputs
        /// </summary>
        AreaHasAnyActiveTamperInput = 0x3011,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_FIRE inputs
        /// </summary>
        AreaHasAnyActiveFireInput = 0x3012,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_VIBRATION inputs
        /// </summary>
        AreaHasAnyActiveVibrationInput = 0x3013,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_PREFIRE inputs
        /// </summary>
        AreaHasAnyActivePreFireInput = 0x3014,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_FIREFAULT inputs
        /// </summary>
        AreaHasAnyActiveFireFaultInput = 0x3015,

        /// <summary>
        /// Returns as valid when specified area has any active INPUT_CATEGORY_FIRE_TEST_KEY inputs
        /// </summary>
        AreaHasAnyActiveFireTestKeyInput = 0x3016,

        /// <summary>
        /// If area masked state based on one or more inputs of "tamper" attribute type has
        /// changed to an active state, returns as valid.  Otherwise returns as false.
        /// </summary>
        AreaHasAnyTamperAlarms = 0x3017,

        /// <summary>
        /// If area masked state based on one or more inputs of "fire fault" attribute type has
        /// changed to an active state, returns as valid.  Otherwise returns as false.
        /// </summary>
        AreaHasAnyFaultAlarms = 0x3018,

        /// <summary>
        /// Returns as valid when area contains an input(s) with category equal to
        /// macro condition parameter, and input has masked state.  Masked state occurs
        /// when input is deemed active and causes LCD to show an alarm message.
        /// </summary>
        AreaHasAnyDigitalInputWithCategoryMaskedStateEqualTo = 0x3019,

        /// <summary>
        /// Returns as valid when area contains an input(s) with category equal to
        /// macro condition parameter, and input has unmasked state.
        /// </summary>
        AreaHasAnyDigitalInputWithCategoryUnmaskedStateEqualTo = 0x301A,

        /// <summary>
        /// Returns as valid when area contains input(s) with category equal to
        /// macro condition parameter, and input has inhibit state == true.  Inhibit
        /// state is remembered between reboots.
        /// </summary>
        AreaHasAnyDigitalInputWithCategoryInhibitedStateEqualTo = 0x301B,

        /// <summary>
        /// Returns as valid when area contains input(s) with category equal to
        /// macro condition parameter, and input has isolated state == true.  Isolate
        /// state is remembered between reboots.
        /// </summary>
        AreaHasAnyDigitalInputWithCategoryIsolatedStateEqualTo = 0x301C,

        /// <summary>
        /// Returns as valid when area contains an input(s) with category equal to
        /// macro condition parameter, and input has latched state == true.  Latched
        /// state occurs when input has a latch type such as "On" or "Fire Local" and
        /// input was activated.
        /// Pulse must have a latch type configured for this to work.
        /// </summary>
        AreaHasAnyDigitalInputWithCategoryLatchedStateEqualTo = 0x301D,

        /// <summary>
        /// Returns as valid when area contains an input(s) with category equal to
        /// macro condition parameter, and input has a suspect state.  Suspect state
        /// happens when an input changes state during a specified time frame.  This
        /// allows to condition to be used as a detector for tamper conditions and
        /// other high speed electrical conditions.
        /// </summary>
        AreaHasAnyDigitalInputWithCategorySuspectStateEqualTo = 0x301E,

        /// <summary>
        /// Returns as valid when area contains input(s) with input attribute equal to
        /// macro condition parameter, and input has inhibit state == true.
        /// </summary>
        AreaHasAnyDigitalInputWithInhibitedStateEqualTo = 0x301F,

        /// <summary>
        /// Returns as valid when area contains input(s) with input attribute equal to
        /// macro condition parameter, and input has isolated state == true.
        /// </summary>
        AreaHasAnyDigitalInputWithIsolatedStateEqualTo = 0x3020,

        /// <summary>
        /// Returns as valid when area contains input(s) with input attribute equal to
        /// macro condition parameter and all inputs inhibited.
        /// </summary>
        AreaHasAllDigitalInputsInhibited = 0x3021,

        /// <summary>
        /// Returns as valid when area contains input(s) with input attribute equal to
        /// macro condition parameter and all inputs isolated.
        /// </summary>
        AreaHasAllDigitalInputsIsolated = 0x3022,

        /// <summary>
        /// Ranges of the area active input conditions (ConditionAreaHasAnyActiveInput) and area alarm conditions (ConditionAreaHasAnyAlarms)
        /// </summary>
        AreaHasAnyActiveInput_ActiveHigh = AreaHasAnyActiveInput,
        /// <summary>
        /// AreaHasAnyActiveInput_ActiveHigh (0x300C) and this alias (0x3016) bound the active-input
        /// range inclusively. It holds eleven values: the uncategorised AreaHasAnyActiveInput,
        /// followed by the ten per-category conditions from normal through fire test key. For
        /// example, 0x3012 - 0x300C = 6, the offset of the fire condition.
        /// </summary>
        AreaHasAnyActiveInput_Gla = AreaHasAnyActiveFireTestKeyInput,
        /// <summary>
        /// The alarm range starts at 0x3017, directly after the active-input range ends at 0x3016.
        /// Neither range can be extended by a contiguous value without renumbering a neighbouring
        /// code.
        /// </summary>
        AreaHasAnyAlarm_All = AreaHasAnyTamperAlarms,
        /// <summary>
        /// AreaHasAnyAlarm_All (0x3017) and this alias (0x3018) bound the alarm range inclusively,
        /// covering only the tamper and fault alarm conditions. Codes from 0x3019 onward are
        /// already taken by the per-category input state conditions.
        /// </summary>
        AreaHasAnyAlarm_Intruder = AreaHasAnyFaultAlarms,
        #endregion       

        /// <summary>
        /// Don't use, end of 'Area' types.
        /// </summary>
        LastAreaConditionListItem = 0x3FFF,
        #endregion


        #region DEVICE
        /// <summary>
        /// Don't use, first item on the list, start of 'Device' types
        /// </summary>
        FirstDeviceConditionListItem = 0x4000,

        #region GENERAL: ALL DEVICES
        /// <summary>
        /// Returns as valid when any device tampered.
        /// </summary>
        AnyDeviceTamperAlarms = 0x4001,

        /// <summary>
        /// Returns as valid any device is offline.
        /// </summary>
        AnyDeviceOfflineAlarms = 0x4002,

        /// <summary>
        /// Returns as valid when any power supply is in alarm.
        /// </summary>
        AnyDevicePowerSupplyAlarms = 0x4003,

        /// <summary>
        /// Returns as valid when any temperature is in alarm.
        /// </summary>
        AnyDeviceTemperatureAlarms = 0x4004,

        /// <summary>
        /// Range of the any device conditions (ConditionAnyDeviceCondition)
        /// </summary>
        AnyDeviceIs_Device_Locked = AnyDeviceTamperAlarms,
        /// <summary>
        /// AnyDeviceIs_Device_Locked (0x4001) and this alias (0x4004) bound the any-device range
        /// inclusively, in the order tamper, offline, power supply, temperature. The single-device
        /// range begins at 0x4005, so a fifth any-device condition cannot take the next value
        /// without clashing.
        /// </summary>
        AnyDeviceIs_Device_Soaking = AnyDeviceTemperatureAlarms,
        #endregion


        #region SPECIFIC: ONE DEVICE

        /// <summary>
        /// Returns as valid when device has at least one tamper alarm.
        /// </summary>
        DeviceHasAnyTamperAlarms = 0x4005,

        /// <summary>
        /// Returns as valid when device is offline.
        /// </summary>
        DeviceHasAnyOfflineAlarms = 0x4006,

        /// <summary>
        /// Returns as valid when device has one or more power supplies in alarm.
        /// </summary>
        DeviceHasAnyPowerSupplyAlarms = 0x4007,

        /// <summary>
        /// Returns as valid when device has one of more temperature in alarm.
        /// </summary>
        DeviceHasAnyTemperatureAlarms = 0x4008,

        /// <summary>
        /// Range of the one device conditions (ConditionDeviceCondition)
        /// </summary>
        Device_Is_Locked = DeviceHasAnyTamperAlarms,
        /// <summary>
        /// Device_Is_Locked (0x4005) and this alias (0x4008) bound the single-device range
        /// inclusively. It keeps the same order as the any-device range, so each single-device code
        /// is its any-device counterpart plus 4. For example, 0x4007 - 0x4005 = 2, the same offset
        /// as 0x4003 - 0x4001, and both are the power supply condition. Adding a condition to one
        /// range without a matching one in the other breaks this correspondence.
        /// </summary>
        Device_Is_Soaking = DeviceHasAnyTemperatureAlarms,
        #endregion

        /// <summary>
        /// Don't use, last item on list, end of 'Device' types
        /// </summary>
        LastDeviceConditionListItem = 0x4FFF,
        #endregion


        #region READER
        /// <summary>
        /// Don't use, first item on list, start of 'Reader' types
        /// </summary>
        FirstReaderConditionListItem = 0x5000,

        /// <summary>
        /// Don't use, last item on list, end of 'Reader' types
        /// </summary>
        LastReaderConditionListItem = 0x5FFF,
        #endregion


        #region DOOR
        /// <summary>
        /// Don't use, first item on list, start of 'Door' types
        /// </summary>
        FirstDoorConditionListItem = 0x6000,

        /// <summary>
        /// Don't use, last item on list, end of 'Door' types
        /// </summary>
        LastDoorConditionListItem = 0x6FFF,
        #endregion


        #region ARC
        /// <summary>
        /// Don't use, first item on list, start of 'Arc' types
        /// </summary>
        FirstArcConditionListItem = 0x7000,

        /// <summary>
        /// Don't use, last item on list, end of 'Arc' types
        /// </summary>
        LastArcConditionListItem = 0x7FFF,
        #endregion


        #region TIME SCHEDULE
        /// <summary>
        /// Don't use, first item on list, start of 'Time Schedule' types
        /// </summary>
        FirstTimeScheduleConditionListItem = 0x8000,

        /// <summary>
        /// Don't use, last item on list, end of 'Time Schedule' types
        /// </summary>
        LastTimeScheduleConditionListItem = 0x8FFF,
        #endregion


        #region CALENDAR
        /// <summary>
        /// Don't use, first item on list, start of 'Calendar' types
        /// </summary>
        FirstCalendarConditionListItem = 0x9000,

        /// <summary>
        /// Don't use, last item on list, end of 'Calendar' types
        /// </summary>
        LastCalendarConditionListItem = 0x9FFF,
        #endregion


        #region USER
        /// <summary>
        /// Don't use, first item on list, start of 'User' types
        /// </summary>
        FirstUserConditionListItem = 0xA000,

        /// <summary>
        /// Returns as valid if macro parameter == user id
        /// NOTE: This macro condition requires configuration using Extended 
        ///       Data node type.
        /// </summary>
        ValidUserId = 0xA001,

        /// <summary>
        /// Returns as valid if macro parameter == card number (ignores bit length)
        /// NOTE: This macro condition requires configuration using Extended 
        ///       Data node type.
        /// </summary>
        ValidCardNumber = 0xA002,

        /// <summary>
        /// Returns as valid if macro parameter == user type (normal, custom, engineer...)
        /// This condition has no macro action parameter
        /// </summary>
        ValidUserType = 0xA003,

        /// <summary>
        /// Returns as valid if macro parameter == user sub type (type 1, type 2, ...)
        /// This condition has no macro action parameter
        /// </summary>
        ValidUserSubType = 0xA004,

        /// <summary>
        /// Returns as valid if user's associated card has double badge attribute equal to true
        /// NOTE: This macro condition requires configuration using Extended 
        ///       Data node type.
        /// </summary>
        ValidCardDoubleBadge = 0xA005,
        
        /// <summary>
        /// Don't use, last item on list, end of 'User' types
        /// </summary>
        LastUserConditionListItem = 0xAFFF,
        #endregion

        /// <summary>
        /// Don't use, last item on the list, used for parameter validation
        /// </summary>
        LastMacroConditionType = 0xAFFF
    }
}
