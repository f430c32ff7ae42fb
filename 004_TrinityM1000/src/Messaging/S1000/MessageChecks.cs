/*
 * Provides a one-byte two's-complement checksum and CRC-CCITT helpers that share a single lazily
 * created Crc16Ccitt table. RestartComputeCrc only continues an existing calculation, so one of
 * the other CRC methods must already have run to create that table.
 */
using System;
using System.IO;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    public static class MessageChecks
    {
        static Crc16Ccitt osdpFCS16;

        public static byte ComputeCheckSum(byte[] bytes, int index, int count)
        {
            // Two's complement of the byte sum: invert each bit of the sum,
            // then add 1.

            byte checksum = 0;

            // Byte addition wraps, so the sum is taken modulo 256; for example, bytes 0x01 and
            // 0x02 sum to 0x03, giving a checksum of 0xFD, and adding the checksum to the sum
            // yields zero.
            for (int i = index; i < index + count; i++)
            {
                checksum += bytes[i];
            }

            checksum = (byte)~checksum;
            checksum++;
            return checksum;
        }

        public static ushort ComputeCrc(byte[] bytes, int index, int count)
        {
            if (osdpFCS16 == null)
                osdpFCS16 = new Crc16Ccitt();

            return osdpFCS16.ComputeChecksum(bytes, index, count);

        }

        public static ushort StartComputeCrc(byte[] bytes, int index, int count)
        {
            if (osdpFCS16 == null)
                osdpFCS16 = new Crc16Ccitt();

            return osdpFCS16.ComputeChecksum(bytes, index, count, Crc16Ccitt.StartValue);
        }

        public static ushort RestartComputeCrc(byte[] bytes, int index, int count, ushort restartValue)
        {
            if (osdpFCS16 == null)
                throw new InvalidOperationException("Unable to restart CRC calculation.");

            return osdpFCS16.ComputeChecksum(bytes, index, count, restartValue);
        }

        public static ushort ComputeCrc(MemoryStream stream, int count)
        {
            if (osdpFCS16 == null)
                osdpFCS16 = new Crc16Ccitt();

            // The checksum covers the count bytes just before the current position, and 0 is
            // returned if fewer than count bytes have been passed. Stepping back and then reading
            // count bytes leaves the position where it started.
            if (stream.Position < count)
                return 0;

            byte[] bytes = new byte[count];
            stream.Position -= count;
            stream.Read(bytes, 0, count);

            return osdpFCS16.ComputeChecksum(bytes, 0, count);

        }
    }
}
