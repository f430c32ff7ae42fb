/*
 * Appends key=value pairs to a StringBuilder to build one-line descriptions, putting a single
 * space before each pair unless the builder is still empty, so successive calls give output such
 * as "ID=3 Name=[Front Door]". Logical ids get special text for the controller and for zero. The
 * AddDescription overloads wrap any value that contains a space in square brackets, so it reads as
 * a single field.
 */
using System;
using System.Text;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    public static class StringBuilderExtensions
    {
        public static void AddLogicalId(this StringBuilder stringBuilder, string key, ushort logicalId)
        {
            if (stringBuilder.Length > 0) // if not the first element then add a space
                stringBuilder.Append(" ");
            // The controller's id prints as "Controller", 0 prints as "N/A", and any other id
            // prints as its number, for example "Door=5".
            stringBuilder.Append(string.Format("{0}={1}", key, logicalId == CommonConsts.ControllerLogicalId ? "Controller" : (logicalId == 0 ? "N/A" : logicalId.ToString())));
        }

        /// <summary>
        /// Writes the value exactly as given, with no brackets even if it contains spaces.
        /// </summary>
        public static void AddSafeDescription(this StringBuilder stringBuilder, string key, string value)
        {
            if (stringBuilder.Length > 0) // if not the first element then add a space
                stringBuilder.Append(" ");
            stringBuilder.Append(String.Format("{0}={1}", key, value));
        }

        public static void AddDescription(this StringBuilder stringBuilder, string key, string value)
        {
            if (stringBuilder.Length > 0) // if not the first element then add a space
                stringBuilder.Append(" ");
            // The value must not be null, since Contains is called on it; "Front Door" becomes
            // "Name=[Front Door]".
            if (value.Contains(" "))
            {
                stringBuilder.Append(String.Format("{0}=[{1}]", key, value));
            }
            else
            {
                stringBuilder.Append(String.Format("{0}={1}", key, value));
            }
        }

        public static void AddDescription(this StringBuilder stringBuilder, string key, int value)
        {
            if (stringBuilder.Length > 0) // if not the first element then add a space
                stringBuilder.Append(" ");
            // Converts the number to text and applies the same bracketing rule as the string
            // overload.
            var stringValue = value.ToString();
            if (stringValue.Contains(" "))
            {
                stringBuilder.Append(String.Format("{0}=[{1}]", key, stringValue));
            }
            else
            {
                stringBuilder.Append(String.Format("{0}={1}", key, stringValue));
            }
        }

        /// <summary>
        /// Same formatting as the int overload, for 16-bit values.
        /// </summary>
        public static void AddDescription(this StringBuilder stringBuilder, string key, ushort value)
        {
            if (stringBuilder.Length > 0) // if not the first element then add a space
                stringBuilder.Append(" ");
            var stringValue = value.ToString();
            if (stringValue.Contains(" "))
            {
                stringBuilder.Append(String.Format("{0}=[{1}]", key, stringValue));
            }
            else
            {
                stringBuilder.Append(String.Format("{0}={1}", key, stringValue));
            }
        }

        /// <summary>
        /// Same formatting, for single bytes; for example, 7 gives "Count=7".
        /// </summary>
        public static void AddDescription(this StringBuilder stringBuilder, string key, byte value)
        {
            if (stringBuilder.Length > 0) // if not the first element then add a space
                stringBuilder.Append(" ");
            var stringValue = value.ToString();
            if (stringValue.Contains(" "))
            {
                stringBuilder.Append(String.Format("{0}=[{1}]", key, stringValue));
            }
            else
            {
                stringBuilder.Append(String.Format("{0}={1}", key, stringValue));
            }
        }
    }
}
