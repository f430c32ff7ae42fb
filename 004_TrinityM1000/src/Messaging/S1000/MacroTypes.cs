/*
 * Lists, as text, the areas set in the low eight bits of a mask.
 */
using System.Text;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    public class MacroConditionUtils
    {
        public static string AreasAsString(ushort areas)
        {
            if (areas == 0) return "";

            var sb = new StringBuilder();
            sb.Append("[");

            // Bit i stands for area i+1, so 0x05 gives "[ Area1 Area3]"; higher bits are ignored,
            // and zero returns an empty string before this loop is reached.
            for (int i = 0; i < 8; i++)
            {
                if ((areas & (1 << i)) != 0)
                {
                    sb.AppendFormat(" Area{0}", (i+1));
                }
            }

            sb.Append("]");
            return sb.ToString();
        }
    }
}
