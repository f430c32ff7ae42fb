/*
 * Renders an InputState flag set as a fixed-width text mask and tests whether given flags are
 * present.
 */
using System.Linq;
using System.Text;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    public static class InputStateExtensions
    {
        public static string AsText(this InputState state)
        {
            var sb = new StringBuilder();
            // The result is always ten characters long: brackets around one slot per flag, in the
            // order Sealed, Alarm, Open, Short, TamperOrTrouble, Fault, RangeReduction, Masking,
            // with a space for each flag not set; Sealed plus Alarm gives "[SA      ]".
            sb.Append("[");
            if (state.Has(InputState.Sealed))
                sb.Append("S");
            else
                sb.Append(" ");

            if (state.Has(InputState.Alarm))
                sb.Append("A");
            else
                sb.Append(" ");

            if (state.Has(InputState.Open))
                sb.Append("O");
            else
                sb.Append(" ");

            if (state.Has(InputState.Short))
                sb.Append("H");
            else
                sb.Append(" ");

            if (state.Has(InputState.TamperOrTrouble))
                sb.Append("T");
            else
                sb.Append(" ");

            if (state.Has(InputState.Fault))
                sb.Append("F");
            else
                sb.Append(" ");

            if (state.Has(InputState.RangeReduction))
                sb.Append("R");
            else
                sb.Append(" ");

            if (state.Has(InputState.Masking))
                sb.Append("M");
            else
                sb.Append(" ");

            sb.Append("]");

            return sb.ToString();
        }

        public static string AsDelimatedText(this InputState inputStatus)
        {
            return "IMPLEMENT ME!";
        }

        public static bool Has(this InputState type, InputState value)
        {
            // True only when every bit of value is set in type, so a combined value needs all of
            // its flags, and a zero value is always reported as present.
            return ((type & value) == value);
        }
    }
}
