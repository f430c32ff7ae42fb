/*
 * Reassembles frames from a serial byte stream that may arrive in chunks of any size.
 * ProcessControlerMessage copies incoming bytes into a fixed 1024-byte buffer and asks DataSearch
 * whether the buffer begins with a complete, valid frame. Depending on the answer, it raises
 * DataReceived with a copy of the payload, drops bytes up to the next start byte, or waits for
 * more data. The buffer and its fill count are shared by every step, and consumed bytes are
 * shifted to the front so a frame is always sought at offset 0. The header, length and CRC layout
 * matches what S1000MessageCollection writes.
 */
namespace LORVEVIK.Embedded.Common.S1000
{
    using System;
    using System.Linq;
    using LORVEVIK.Embedded.Messaging.S1000;

    public class SerialDataParser
    {
        /// <summary>
        /// Data buffer
        /// </summary>
        private const int controlerDataSize = 1024;

        /// <summary>
        /// Valid bytes occupy indices 0 through controlerDataLength minus 1.
        /// </summary>
        private byte[] controlerData = new byte[controlerDataSize];
        private int controlerDataLength;
        /// <summary>
        /// Kind of the last frame consumed; the handling of LastFrameFound depends on it.
        /// </summary>
        private DataSearchResult lastFoundFrame;

        /// <summary>
        /// Controller message received event
        /// </summary>
        public event EventHandler<FrameDataEventArgs> DataReceived;

        /// <summary>
        /// StartOfFrame begins every header; the two lengths are the header sizes of the first
        /// frame and of later frames.
        /// </summary>
        public const byte StartOfFrame = 0x53;
        public const byte FirstFrameLength = 9;
        public const byte MidFrameLength = 4;

        /// <summary>
        /// Outcome of DataSearch for the frame at the start of the buffer.
        /// </summary>
        public enum DataSearchResult
        {
            MoreDataNeeded = 0,
            InvalidData = 1,
            FirstFrameFound = 2,
            MidFrameFound = 3,
            LastFrameFound = 4,
        }

        /// <summary>
        /// Copies as much of data as fits, replaces the caller's array with the bytes that did not
        /// fit, and returns their count. Example: with 1000 bytes stored and 50 offered, it copies
        /// 24 and leaves 26. Null or empty input returns 0 and leaves data unchanged.
        /// </summary>
        private int appendControlerData(ref byte[] data)
        {
            if ((data == null) || (data.Length == 0))
            {
                return 0;
            }

            var dataLength = data.Length;

            var bytesToRead = Math.Min(controlerDataSize - controlerDataLength, dataLength);

            Array.Copy(data, 0, controlerData, controlerDataLength, bytesToRead);

            var dataRest = new byte[dataLength - bytesToRead];
            Array.Copy(data, bytesToRead, dataRest, 0, dataRest.Length);

            data = dataRest;
            this.controlerDataLength += bytesToRead;

            return dataLength - bytesToRead;
        }

        /// <summary>
        /// Drops length bytes from the front by shifting the rest down; with 30 stored and a length
        /// of 11, 19 bytes remain at index 0. A length of the buffer size or more just empties it.
        /// </summary>
        private void removeFromControlerData(int length)
        {
            if (length == 0)
            {
                return;
            }

            if (length >= controlerDataSize)
            {
                this.controlerDataLength = 0;
                return;
            }

            var bytesToRemove = Math.Min(this.controlerDataLength, length);

            Array.Copy(this.controlerData, bytesToRemove, this.controlerData, 0, this.controlerDataLength - bytesToRemove);

            this.controlerDataLength -= bytesToRemove;
        }

        /// <summary>
        /// Zeroes the contents as well as resetting the count.
        /// </summary>
        public void Clear()
        {
            controlerDataLength = 0;

            Array.Clear(controlerData, 0, controlerData.Length);
        }

        /// <summary>
        /// Shifts the buffer so the first start byte sits at index 0 and returns true. If there is
        /// no start byte, it empties the buffer and returns false.
        /// </summary>
        private bool trimUntilControlerData()
        {
            for (int i = 0; i < controlerDataLength; i++)
            {
                if (this.controlerData[i] == StartOfFrame)
                {
                    Array.Copy(this.controlerData, i, this.controlerData, 0, this.controlerDataLength - i);
                    this.controlerDataLength = this.controlerDataLength - i;
                    return true;
                }
            }

            this.controlerDataLength = 0;
            return false;
        }

        /// <summary>
        /// Discards the byte at index 0, so the trim that follows moves past the start byte of an
        /// invalid frame instead of finding it again.
        /// </summary>
        private void skipOneByte()
        {
            if (this.controlerDataLength <= 1)
            {
                this.controlerDataLength = 0;
                return;
            }

            Array.Copy(this.controlerData, 1, this.controlerData, 0, this.controlerDataLength - 1);

            --this.controlerDataLength;
        }

        /// <summary>
        /// Checks the start of the buffer for one frame without changing the buffer. The 4-byte
        /// header is tried first; if its checksum fails, the 9-byte first-frame header is tried.
        /// The out values give the payload offset, the payload length and the number of bytes to
        /// drop afterwards.
        /// </summary>
        public static DataSearchResult DataSearch(ref byte[] data, int dataLength, out int payloadOffset, out int payloadLength, out int skipLength)
        {
            payloadLength             = 0;
            payloadOffset             = 0;
            skipLength                = 0;
            
            var hasFirstTypeHead = false;

            // assume mid frame
            // more data needed at least 4 bytes needed for mid frame
            int headerLength = MidFrameLength;
            if (headerLength > dataLength)
            {
                return DataSearchResult.MoreDataNeeded;
            }

            if (data[0] != StartOfFrame)
            {
                return DataSearchResult.InvalidData;
            }

            if (MessageChecks.ComputeCheckSum(data, 0, 3) != data[3])
            { //not a mid frame, assume first

                headerLength = FirstFrameLength;

                hasFirstTypeHead = true;

                if (headerLength > dataLength)
                {
                    return DataSearchResult.MoreDataNeeded;
                }

                if (data[0] != StartOfFrame) // first byte of header
                {
                    return DataSearchResult.InvalidData;
                }

                if (MessageChecks.ComputeCheckSum(data, 0, 8) != data[8])
                {
                    return DataSearchResult.InvalidData;
                }
            }

            // The length comes from the two bytes before the checksum: bytes 1 and 2 of a 4-byte
            // header, or bytes 6 and 7 of a 9-byte header, high byte first.
            payloadLength = (data[headerLength - 3] << 8) + data[headerLength - 2];

            payloadOffset = headerLength;
            skipLength = headerLength + payloadLength;

            // Only frames with a payload carry a CRC. Example: a 4-byte header with length 5 needs
            // 4 + 5 + 2 = 11 bytes, so skipLength is 11, and with fewer bytes stored the result is
            // MoreDataNeeded.
            if (payloadLength > 0)
            { //not last frame, so it contains addd crc

                skipLength = skipLength + 2;

                if (payloadLength + headerLength + 2 /* including crc */ > dataLength)
                {
                    return DataSearchResult.MoreDataNeeded;
                }

                // The CRC covers the header plus the payload and is stored high byte first right
                // after the payload.
                var crc        = MessageChecks.ComputeCrc(data, 0, payloadLength + headerLength);
                var payloadCrcValidate = (ushort)((data[payloadLength + headerLength] << 8) + data[payloadLength + headerLength + 1]);
                
                if (crc != payloadCrcValidate)
                {
                    return DataSearchResult.InvalidData;
                }
            }

            // A first-frame header is reported as FirstFrameFound even with a zero length; only a
            // 4-byte header with a zero length yields LastFrameFound.
            if (hasFirstTypeHead)
            {
                return DataSearchResult.FirstFrameFound;
            }

            if (payloadLength > 0)
            {
                return DataSearchResult.MidFrameFound;
            }

            return DataSearchResult.LastFrameFound;
        }

        /// <summary>
        /// Process Controller Message
        /// </summary>
        /// <param name="data"></param>
        public void ProcessControlerMessage(byte[] data)
        {
            // Bytes that do not fit stay in data and are appended on later passes as frames are
            // removed.
            appendControlerData(ref data);

            int dataCount = 0;

            bool tryAgain = false;

            do
            {
                // Refills the buffer from the leftover input before each retry, and returns once
                // nothing is left to append and the buffer is empty.
                if (tryAgain)
                {
                    int length = data.Length;
                    if ((appendControlerData(ref data) == length) && this.controlerDataLength == 0)
                    {
                        return;
                    }

                    tryAgain = false;
                }

                int payloadOffset;
                int dataLen;
                int skipLength;

                var search = DataSearch(
                    ref controlerData,
                    this.controlerDataLength,
                    out payloadOffset,
                    out dataLen,
                    out skipLength);

                switch (search)
                {
                    // Skips the start byte of the rejected frame and resynchronises on the next
                    // one.
                    case DataSearchResult.InvalidData:
                        {
                            // assumption is that for 1 byte there will never be garbage at this point, because that is never returned.
                            this.skipOneByte(); trimUntilControlerData();
                            tryAgain = true;
                            break;
                        }
                    // A full buffer that still needs more data can never hold the frame, so it is
                    // emptied; in either case the method returns and waits for the next call.
                    case DataSearchResult.MoreDataNeeded:
                        {
                            // append at end of sectrch
                            if (this.controlerDataLength == controlerDataSize)
                            {
                                this.Clear();
                            }
                            return;
                        }
                    case DataSearchResult.FirstFrameFound:
                    case DataSearchResult.MidFrameFound:
                        {
                            this.lastFoundFrame = search;

                            // A zero length here can only come from a first-frame header; it
                            // clears the buffer and ends processing.
                            if (dataLen == 0)
                            {
                                this.Clear();
                                return;
                            }

                            //always show the last message data
                            if (DataReceived != null)
                            {
                                // The event gets its own copy because the buffer is shifted right
                                // after the call.
                                var result = new byte[dataLen];
                                Array.Copy(this.controlerData, payloadOffset, result, 0, dataLen);

                                DataReceived(this, new FrameDataEventArgs(result));
                            }

                            // Drops the header, payload and CRC so the next frame starts at index
                            // 0.
                            removeFromControlerData(skipLength);
                            dataCount++;

                            tryAgain = true;
                            break;
                        }
                    case DataSearchResult.LastFrameFound:
                        {
                            if ((this.lastFoundFrame != DataSearchResult.FirstFrameFound) || (this.lastFoundFrame == DataSearchResult.MidFrameFound))
                            {
                                // Handled like invalid data: the start byte is dropped and the
                                // buffer resynchronises on the next one.
                                this.skipOneByte(); trimUntilControlerData();
                                tryAgain = true;
                            }
                            else
                            {
                                // Consumes the 4-byte terminator; the method returns when nothing
                                // follows it in the buffer.
                                this.lastFoundFrame = search;

                                removeFromControlerData(skipLength);
                                dataCount++;
                                if (this.controlerDataLength == 0)
                                {
                                    return;
                                }
                                tryAgain = true;
                            }

                            break;
                        }
                }
            }
            while (tryAgain);
        }
    }
}
