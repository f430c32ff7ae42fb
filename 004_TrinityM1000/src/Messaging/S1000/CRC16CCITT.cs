/*
 * Computes a 16-bit CRC-CCITT (polynomial 0x1021, most significant bit first) using a 256-entry
 * lookup table built once in the constructor. Each ComputeChecksum overload runs over bytes[index]
 * to bytes[index + count - 1]. The overload that takes a start value lets a caller carry a running
 * CRC across several buffers by passing in the previous result.
 */
using System;
using System.Text;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    public class Crc16Ccitt
    {
        const ushort poly = 4129;

        public const ushort StartValue = 0x1D0F;// 7439 Decimal

        ushort[] table = new ushort[256];
        /// <summary>
        /// Returns a copy, so callers cannot alter the table that every checksum depends on.
        /// </summary>
        public ushort[] Table
        {
            get
            {
                ushort[] retVal = new ushort[256];
                Array.Copy(table, retVal, 256);

                return retVal;
            }
        }

        public Crc16Ccitt()
        {
            ushort temp, a;
            for (int i = 0; i < table.Length; ++i)
            {
                temp = 0;
                // Puts the byte in the high half of the word, so the eight shift-and-divide steps
                // below produce that byte's CRC contribution.
                a = (ushort)(i << 8);
                for (int j = 0; j < 8; ++j)
                {
                    if (((temp ^ a) & 0x8000) != 0)
                    {
                        temp = (ushort)((temp << 1) ^ poly);
                    }
                    else
                    {
                        temp <<= 1;
                    }
                    a <<= 1;
                }
                table[i] = temp;
            }
        }


        public ushort ComputeChecksum(byte[] bytes, int index, int count)
        {
            ushort crc = StartValue;

            for (int i = index; i < index + count; i++)
            {
                // The high byte of the running CRC, XORed with the input byte, selects the table
                // entry, and the low byte shifts up into the high position.
                byte b = (byte)((crc >> 8) ^ bytes[i]);
                crc = (ushort)((crc << 8) ^ table[b]);
            }

            return crc;
        }

        public ushort ComputeChecksum(byte[] bytes, int index, int count, ushort startValue)
        {
            ushort crc = startValue;

            for (int i = index; i < index + count; i++)
            {
                byte b = (byte)((crc >> 8) ^ bytes[i]);
                crc = (ushort)((crc << 8) ^ table[b]);
            }

            return crc;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes, int index, int count)
        {
            // BitConverter returns the two bytes in the platform's byte order.
            return BitConverter.GetBytes(ComputeChecksum(bytes, index, count));
        }
    }
}
