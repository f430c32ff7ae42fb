/*
 * Sorts SerializedDataType values into poll, status, event, configuration, command and
 * command-response groups by comparing their numeric value against each group's First and Last
 * members, and gives display names for them. Because group membership depends on enum numbering, a
 * new member belongs to a group only if its value lies between that group's bounds.
 */
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    public static class SerializedDataTypeExtensions
    {
        public static bool IsPoll(this SerializedDataType dataType)
        {
            // Only the first event value counts as a poll, which is why AsString also labels it
            // "Poll".
            return dataType == SerializedDataType.FirstEvent;
        }

        public static bool IsStatus(this SerializedDataType dataType)
        {
            // Both bounds are inclusive and compared as ushort, so FirstStatus and LastStatus are
            // themselves status values.
            return (ushort)dataType >= (ushort)SerializedDataType.FirstStatus && (ushort)dataType <= (ushort)SerializedDataType.LastStatus;
        }

        public static bool IsEvent(this SerializedDataType dataType)
        {
            return (ushort)dataType >= (ushort)SerializedDataType.FirstEvent && (ushort)dataType <= (ushort)SerializedDataType.LastEvent;
        }

        public static bool IsConfigurtion(this SerializedDataType dataType)
        {
            return (ushort)dataType >= (ushort)SerializedDataType.FirstConfiguration && (ushort)dataType <= (ushort)SerializedDataType.LastConfiguration;
        }

        /// <summary>
        /// Commands and command responses are tested against separate bounds, so a response value
        /// counts as a command only if the two ranges share values.
        /// </summary>
        public static bool IsCommand(this SerializedDataType dataType)
        {
            return (ushort)dataType >= (ushort)SerializedDataType.FirstCommand && (ushort)dataType <= (ushort)SerializedDataType.LastCommand;
        }

        public static bool IsCommandResponse(this SerializedDataType dataType)
        {
            return (ushort)dataType >= (ushort)SerializedDataType.FirstCommandResponse && (ushort)dataType <= (ushort)SerializedDataType.LastCommandResponse;
        }

        public static string AsString(this SerializedDataType dataType)
        {
            // The first member of the configuration, status and command groups gets its own label
            // here, such as "Controller Config" or "Set Time". C# rejects two case labels with the
            // same value, so a member that shares a value with one already listed cannot be added
            // as another case.
            switch(dataType)
            {
                //Configuration
                case SerializedDataType.FirstConfiguration: return "Controller Config";
                case SerializedDataType.InputConfiguration: return "Input";
                case SerializedDataType.OutputConfiguration: return "Output";
                case SerializedDataType.DeviceConfiguration: return "Device";
                case SerializedDataType.DoorConfiguration: return "Door";
                case SerializedDataType.ReaderConfiguration: return "Reader";
                case SerializedDataType.MacroConfiguration: return "Macro";
                case SerializedDataType.UserConfiguration: return "User";
                case SerializedDataType.AreaConfiguration: return "Area";
                case SerializedDataType.UserGroupConfiguration: return "User Group";
                case SerializedDataType.AccessProfileConfiguration: return "Access Profile";
                case SerializedDataType.TimeScheduleConfiguration: return "Time Schedule";
                case SerializedDataType.CalendarConfiguration: return "Calendar";
                case SerializedDataType.ArcConfiguration: return "Arc Path";
                case SerializedDataType.ControllerArcConfiguration: return "Controller Arc Config";
                case SerializedDataType.ControllerSerialPortConfiguration: return "Controller Serial Port Config";
                case SerializedDataType.ControllerGprsPortConfiguration: return "Controller GPRS Port Config";
                case SerializedDataType.ControllerEthernetPortConfiguration: return "Controller Ethernet Port Config";
                case SerializedDataType.ControllerEthernetPort2Configuration: return "Controller Ethernet Port 2 Config";
                case SerializedDataType.ControllerTimerConfiguration: return "Controller Timers Config";

                //Status & Event
                case SerializedDataType.FirstStatus: return "Controller Status";
                case SerializedDataType.FirstEvent: return "Poll";

                //Commands
                case SerializedDataType.FirstCommand: return "Set Time";

                // Members without a label fall back to their enum name, and a value with no named
                // member prints as its number.
                default: return dataType.ToString();
            }
        }
    }
}
