/*
 * Builds AreaMask bit masks in which area n (1 to 8) is bit n-1, from either a single area number
 * or a list, and also names the eight areas.
 */
using System.Collections.Generic;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    public class AreaUtils
    {
        private AreaUtils() { }

        public static AreaMask GetAllAreas()
        {
            return AreaMask.Area1 | AreaMask.Area2 | AreaMask.Area3 | AreaMask.Area4 |
                   AreaMask.Area5 | AreaMask.Area6 | AreaMask.Area7 | AreaMask.Area8;
        }

        public static AreaMask GetAreaMask(byte area)
        {
            // Area 3 gives 1 << 2 = 0x04, while 0 or any value above 8 gives an empty mask.
            if (area >= 1 && area <= 8)
            {
                return (AreaMask)(byte)(1 << (area - 1));
            }
            return 0;
        }

        public static AreaMask GetAreaMask(int area)
        {
            // This overload has no range check: the shift uses only the low five bits of its count
            // and the byte cast keeps the low eight bits, so area 9 gives 1 << 8 = 256, which
            // becomes 0.
            area = area - 1;
            return (AreaMask)(byte)(1 << area);
        }

        public static AreaMask GetAreaMask(List<byte> areaList)
        {
            if (areaList == null)
                return 0;

            byte areaMask = 0;
            // Duplicates merge and out-of-range entries are skipped, so [1, 3, 3, 9] gives 0x05.
            foreach (var area in areaList)
            {
                if (area >= 1 && area <= 8)
                {
                    areaMask |= (byte)(1 << (area - 1));
                }
            }

            return (AreaMask)(areaMask);
        }

        public static string[] AreaNames = new string[] 
        {
            "Area 1", "Area 2", "Area 3", "Area 4", "Area 5", "Area 6", "Area 7", "Area 8"
        };
    }
}
