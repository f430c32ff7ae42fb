/*
 * Turns status and configuration enums into display text and classifies device types. Most
 * AsString methods map selected members to fixed labels and fall back to the enum name for the
 * rest. The GPRS methods instead fall back to fixed "Unknown" texts, so an unlisted value never
 * shows its name or number. EnumHelper lists an enum's members for the area sub-state formatter,
 * which joins every flag present in a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    /// <summary>
    /// Gives labels for the known battery types; any other value, including one with no named
    /// member, is printed through Enum.ToString.
    /// </summary>
    public static class BatteryTypeExtensions
    {
        public static string AsString(this BatteryTypes type)
        {
            switch (type)
            {
                case BatteryTypes.NoBattery: return "No Battery";
                case BatteryTypes.LeadAcid: return "Lead Acid Battery";
                case BatteryTypes.LiIon3Cell: return "Lithium Ion 3 Cell Battery";
                case BatteryTypes.LiIon4Cell: return "Lithium Ion 4 Cell Battery";
                case BatteryTypes.LiFePo: return "Lithium Polymer Battery";
                default: return type.ToString();
            }
        }
    }

    public static class BatteryTempSensorExtensions
    {
        public static string AsString(this BatteryTemperatureSensorType type)
        {
            // Only the Kty100 sensor gets a custom label; every other value uses its enum name.
            if (type == BatteryTemperatureSensorType.Kty100)
                return "KTY-100";

            return type.ToString();
        }
    }

    public static class ConfigurationInvalidErrorTypeExtensions
    {
        public static string AsString(this ConfigurationInvalidErrorType error)
        {
            // One error has a hand-written label, and all the others pass their enum name through
            // ToTitleCase.
            if (error == ConfigurationInvalidErrorType.InvalidInputResistanceToleranceRange)
                return "Resistance Tolerance Out of Range";

            return error.ToString().ToTitleCase();
        }

        static System.Globalization.TextInfo textInfo = new System.Globalization.CultureInfo("" /* "" = invariant cultre */).TextInfo;
        /// <summary>
        /// Lower-cases and then upper-cases the text using the current culture's rules, so the
        /// result is the whole string in capitals; for example, "InvalidRange" becomes
        /// "INVALIDRANGE".
        /// </summary>
        public static string ToTitleCase(this string text)
        {
            // TextInfo.ToTitleCase cannot be accessed from the PCL implementation
            // workaround for now...
            return text.ToLower().ToUpper();

        }

    }

    public static class ControllerOperationModeExtensions
    {
        public static string AsString(this ControllerOperationMode mode)
        {
            switch (mode)
            {
                // The Grade 3 and Grade 4 labels are written in capitals with a hyphen, and
                // unlisted modes use their enum name.
                case ControllerOperationMode.Default: return "Default Operation";
                case ControllerOperationMode.ENGrade3: return "EN-GRADE 3";
                case ControllerOperationMode.ENGrade4: return "EN-GRADE 4";
                case ControllerOperationMode.Custom: return "Custom Operation";
                default: return mode.ToString();
            }
        }
    }

    /// <summary>
    /// Copies an enum's members into a list; the sub-state formatter below uses it.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Returns the members of T in the order Enum.GetValues yields them; if T is not an enum,
        /// the exception is swallowed and an empty list comes back.
        /// </summary>
        public static List<T> GetValues<T>()
        {
            List<T> result = new List<T>();
            try
            {
                // If a failure happens part way through, the items already added stay in the
                // returned list.
                foreach (T item in Enum.GetValues(typeof(T)))
                {
                    result.Add(item);
                }
            }
            catch { }
            return result;
        }
    }

    public static class InputCategoryTypeExtensions
    {
        public static string AsString(this InputCategoryType category)
        {
            // Only three fire categories get spaced labels; the rest print their enum name
            // unchanged.
            switch (category)
            {
                case InputCategoryType.PreFire: return "Pre Fire";
                case InputCategoryType.FireFault: return "Fire Fault";
                case InputCategoryType.FireTestKey: return "Fire Test Key";

                //Default fior all other categories
                default: return category.ToString();
            }
        }
    }

    public static class WiFiHiddenTypeExtensions
    {
        /// <summary>
        /// Each of the three known visibility modes gets a label starting with "SSID", and other
        /// values fall back to the enum name.
        /// </summary>
        public static string AsString(this WiFiHiddenType type)
        {
            switch (type)
            {
                case WiFiHiddenType.Visible: return "SSID Visible";
                case WiFiHiddenType.HiddenWithNoLength: return "SSID Hidden 0 Length";
                case WiFiHiddenType.HiddenWithOriginalLength: return "SSID Hidden Original Length";
                default: return type.ToString();
            }
        }
    }

    public static class WiFiSecurityTypeExtensions
    {
        public static string AsString(this WiFiSecurityType type)
        {
            switch (type)
            {
                // Open, WEP and combined WPA/WPA2 networks get labels, and unlisted values print
                // their enum name.
                case WiFiSecurityType.Open: return "Unsecured Network";
                case WiFiSecurityType.WEP: return "WEP Secured Network";
                case WiFiSecurityType.WPAAndWPA2: return "WPA / WPA2 Secured Network";
                default: return type.ToString();
            }
        }
    }

    public static class DeviceTypeExtensions
    {
        /// <summary>
        /// Two keypad models count as keypads. Each test here compares against fixed members, so a
        /// new device type belongs to no group until it is added.
        /// </summary>
        public static bool IsKeypad(this DeviceType deviceType)
        {
            return deviceType == DeviceType.S1000Keypad || deviceType == DeviceType.ContalGraphicalKeypad;
        }

        public static bool IsSlaveDevice(this DeviceType deviceType)
        {
            // The three slave variants share this test, while readers, expansion cards and
            // Inovonics devices each match exactly one member.
            return deviceType == DeviceType.DoorControllerSlaveDevice || deviceType == DeviceType.S1000SlaveDevice || deviceType == DeviceType.SensorSlaveDevice;
        }

        public static bool IsReader(this DeviceType deviceType)
        {
            return deviceType == DeviceType.GenericOsdpReader;
        }

        public static bool IsExpansionCard(this DeviceType deviceType)
        {
            return deviceType == DeviceType.S1000ExpansionCard;
        }

        public static bool IsInovonics(this DeviceType deviceType)
        {
            return deviceType == DeviceType.InovonicsEchostream;
        }
    }

    public static class AlarmLatchStatusExtensions
    {
        /// <summary>
        /// Three latch states get labels, and any other value uses its enum name.
        /// </summary>
        public static string AsString(this AlarmLatchStatus status)
        {
            switch (status)
            {
                case AlarmLatchStatus.ConfiguredToBeLatched: return "Configured To be Latched";
                case AlarmLatchStatus.SuspectAlarmActivation: return "Suspect Alarm Activation";
                case AlarmLatchStatus.NotLatched: return "Not Latched";
                default: return status.ToString();
            }
        }
    }

    public static class AreaStatusExtensions
    {
        public static string AsString(this AreaSubState submode)
        {
            StringBuilder builder = new StringBuilder();

            // Tests every named sub-state against the value but skips None, which as a zero flag
            // would always match HasFlag.
            foreach (var mode in EnumHelper.GetValues<AreaSubState>())
            {
                // Every member whose bits are all present is listed, joined by single spaces with
                // no leading space; if no flags are set, the result is an empty string.
                if (mode != AreaSubState.None && submode.HasFlag(mode))
                {
                    //Since area status submode is a byte flag, several values are formatted together
                    builder.AppendFormat("{0}{1}", builder.Length == 0 ? "" : " ", mode.ToString());
                }
            }

            return builder.ToString();
        }
    }

    public static class GprsPortEnumsExtensions
    {
        /// <summary>
        /// Most known modem failure codes map to a sentence ending in a full stop, Success maps to
        /// "Attached to network.", and any other code reads "Unknown Error.".
        /// </summary>
        public static string AsString(this GprsPortKnownFailureCode failureCode)
        {
            switch (failureCode)
            {
                case GprsPortKnownFailureCode.ModemPowerDownTimeout: return "Power-Down Took Too Long.";
                case GprsPortKnownFailureCode.ModemPowerUpTimeout: return "Power-Up Took Too Long.";
                case GprsPortKnownFailureCode.ModemInitializationFailure: return "Initialization Failed.";
                case GprsPortKnownFailureCode.ModemSIMSocketChangeFailure: return "MSIM Socket Change Failed.";
                case GprsPortKnownFailureCode.ModemInvalidSIM: return "SIM Incorrect.";
                case GprsPortKnownFailureCode.ModemNetworkOperatorSelectionFailure: return "Unable to Select Network Operator.";
                case GprsPortKnownFailureCode.ModemPdpContextInitializationFailure: return "Unable to Initialize PDP Context.";
                case GprsPortKnownFailureCode.ModemContextDeactivationFailure: return "Unable to Deactivate PDP Context.";
                case GprsPortKnownFailureCode.ModemContextActivationFailure: return "Unable to Activate PDP Context.";
                case GprsPortKnownFailureCode.ModemContextRemoteIPAddressFailure: return "Unable to Connect to Remote IP Address.";
                case GprsPortKnownFailureCode.ModemSocketShutdownFailure: return "Unable to Shut-Down Socket.";
                case GprsPortKnownFailureCode.ModemSocketConfigurationFailure: return "Unable to Configure Socket.";
                case GprsPortKnownFailureCode.ModemSocketClosingFailure: return "Unable to Close Socket.";
                case GprsPortKnownFailureCode.ServiceNotConfigured: return "Service Not Configured";
                case GprsPortKnownFailureCode.EvaluatingSignalStrengthAndRegistration: return "Evaluating Signal Strength And Registration";

                case GprsPortKnownFailureCode.Success: return "Attached to network.";

                //Default
                default: return "Unknown Error.";
            }
        }
              
        public static string AsString(this GprsSocketStatus socketStatus)
        {
            // Unknown and any unlisted value share the same text.
            switch (socketStatus)
            {
                case GprsSocketStatus.Closed: return "Socket Closed";
                case GprsSocketStatus.ActiveWithActiveDataTransfer: return "Socket Active With Active Data Transfer";
                case GprsSocketStatus.Suspended: return "Socket Suspended";
                case GprsSocketStatus.SuspendedWithPendingData: return "Socket Suspended With Pending Data";
                case GprsSocketStatus.Listening: return "Socket Listening";
                case GprsSocketStatus.WithIncommingConnection: return "Socket With Incomming Connection";
                case GprsSocketStatus.ResolvingDNS: return "Socket Resolving DNS";
                case GprsSocketStatus.Connecting: return "Socket Connecting";
                case GprsSocketStatus.Unknown: return "Socket Status Unknown";

                //Default
                default: return "Socket Status Unknown";
            }
        }

        public static string AsString(this GprsNetworkRegistration networkRegistration)
        {
            // Unlisted values read "Unknown".
            switch (networkRegistration)
            {
                case GprsNetworkRegistration.Registered: return "Registered";
                case GprsNetworkRegistration.RegisteredRoaming: return "Registered Roaming";
                case GprsNetworkRegistration.NotRegistered: return "Not Registered";
                case GprsNetworkRegistration.Searching: return "Searching";
                case GprsNetworkRegistration.RegistrationDenied: return "Denied";

                //Default
                default: return "Unknown";
            }
        }

        public static string AsString(this GprsNetworkSignalStrength signalStrength)
        {
            // Unlisted strengths read "Unknown Error" rather than their enum name.
            switch (signalStrength)
            {
                case GprsNetworkSignalStrength.Good: return "Good";
                case GprsNetworkSignalStrength.Poor: return "Poor";
                case GprsNetworkSignalStrength.OK: return "OK";
                case GprsNetworkSignalStrength.NoNetwork: return "No Network";

                //Default
                default: return "Unknown Error";
            }
        }

        /// <summary>
        /// Maps the modem's access technology code to a network generation label, following the
        /// notes below.
        /// </summary>
        public static string AsString(this GprsAccessTechnology accessTechnology)
        {
            //Ref#: mod_gsmdefines.h  SET_GSM_ACCESS_TECHNOLOGY

            /* GSM Theory:
                   ===========
                   GSM, GSM_COMPACT: 2G networks, just narrow band but more or less same theory
                   UTRAN: 3G networks, new theory (wide band), but automatically detecting support for more or less same parameter sets
                   GSM_W_EGPRS: 2.5G networks, similar to GSM
                   UTRAN_W_HSxPA etc: 3.5G/3.75G networks, similar to UTRAN
                   E_UTRAN: 4G networks, something new
                */
            switch (accessTechnology)
            {
                // Technologies are grouped by generation: both GSM variants give "2G", both
                // single-direction HSPA variants give "3.5G", and the combined one gives "3.75G";
                // unlisted values read "Unknown Technology".
                case GprsAccessTechnology.Gsm:
                case GprsAccessTechnology.GsmCompact:
                    return "2G";
                case GprsAccessTechnology.Utran:
                    return "3G";
                case GprsAccessTechnology.GsmWEGprs:
                    return "2.5G+GPRS";
                case GprsAccessTechnology.UtranWHsdpa:
                case GprsAccessTechnology.UtranWHsupa:
                    return "3.5G";
                case GprsAccessTechnology.UtranWHsdpaAndHsupa:
                    return "3.75G";
                case GprsAccessTechnology.EUtran:
                    return "4G";

                //Default
                default: return "Unknown Technology";
            }
        }
    }
}
