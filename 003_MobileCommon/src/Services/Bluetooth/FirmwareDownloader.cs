/*
 * Reads the version header embedded in an S1000 firmware image, and provides two awaitable signals
 * used to wait for device responses. FirmwareInfo looks for a 0xAA 0x55 marker plus a hardware
 * type byte at one of two fixed offsets. It then reads version, build, date, length and a 12-byte
 * text field from just after that marker. EventSemaphore is a single-round signal with one
 * awaiter, which can wait with or without a timeout and which carries the response objects
 * attached to it. EventWaitingSemaphore lets several callers queue up and releases them one at a
 * time, oldest first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Core;
using Mobile.Common.Services.Sockets;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.CommandResponses;

namespace Mobile.Common.Services.Bluetooth
{
    public class FirmwareInfo
    {
        public int Progress { get; set; } = 0;

        public enum ApplicationHardware : byte
        {
            S1000Controller_F4 = 1,
            S1000Controller_H7 = 2,
            Invalid = 0x7f
        }

        /// <summary>
        /// Stays Invalid when the image is too short or neither marker matches. In that case every
        /// version field keeps its default and CustomData stays null.
        /// </summary>
        public ApplicationHardware _hardwareType = ApplicationHardware.Invalid;
        byte[] _S1000_FW_Signature = new byte[] { 0xAA, 0x55 };

        // Input Binary Data
        public byte[] BinaryFile = new byte[0];
        public string FileName = null;

        public byte VersionMajor;
        public byte VersionMinor;

        public ushort Build;

        public byte BuildDateYear;
        public byte BuildDateMonth;
        public byte BuildDateDay;

        public uint Length;

        public byte[] CustomData;

        /// <summary>
        /// Tries the F4 layout at 0x240 first and the H7 layout at 0x298 only after that. Each
        /// check needs the offset plus four bytes to be present, so a file shorter than 0x244 bytes
        /// is left unparsed.
        /// </summary>
        public FirmwareInfo(string fileName, byte[] binData)
        {
            FileName = fileName;
            BinaryFile = binData;

            int addressOffset1 = 0x240;
            int addressOffset2 = 0x298;
            int applicationHeaderSize = 0x00;
            //No signature at START - Not supported
            if (binData.Length < addressOffset1 + 4)
            {
                return;
            }

            // FIRST check if MARKER = 0xAA55 exists at 0x240 - with TYPE = 1 (which means this version is S1000_F407VGT6)
            if (binData[addressOffset1] == this._S1000_FW_Signature[0] &&
                binData[addressOffset1 + 1] == this._S1000_FW_Signature[1] &&
                binData[addressOffset1 + 2] == 1)
            {
                // Type byte 1 at 0x240 selects the F4 layout. The index then points at the marker,
                // four bytes before the version fields.
                _hardwareType = ApplicationHardware.S1000Controller_F4;
                applicationHeaderSize = 0x240; // -- Vector-Table Header Size on the S1000_F407 starts at offset 0x240

            }
            else
            {
                //That offset is too small for the S1000_H743 -- lets just check
                if (binData.Length < addressOffset2 + 4)
                {
                    return;
                }

                //Check at the 0x298
                if (binData[addressOffset2] == this._S1000_FW_Signature[0] &&
                    binData[addressOffset2 + 1] == this._S1000_FW_Signature[1] &&
                    binData[addressOffset2 + 2] == 2)
                {
                    // Only reached when the F4 check failed. Type byte 2 at 0x298 selects the H7
                    // layout.
                    _hardwareType = ApplicationHardware.S1000Controller_H7;
                    applicationHeaderSize = 0x298; // -- Vector-Table Header Size on the S1000_H743 starts at offset 0x298
                }
                else
                {
                    //signature is wrong, we just treat it like without signature
                    _hardwareType = ApplicationHardware.Invalid;
                    // A mismatch at both offsets is treated like an image without a header, so all
                    // fields keep their defaults.
                    return;
                }
            }

            //It seams it has a signature; let's try to parse it
            applicationHeaderSize += 4; // Signature marker always follows +-4 bytes after signature

            //Pull out Major/Minor/Build
            VersionMajor = binData[applicationHeaderSize++];
            VersionMinor = binData[applicationHeaderSize++];
            // Build is little-endian: bytes 0x34 then 0x12 give 0x1234 = 4660. With the F4 layout
            // the fields run Major 0x244, Minor 0x245, Build 0x246-0x247, date 0x248-0x24A, one
            // skipped byte, Length 0x24C-0x24F and CustomData 0x250-0x25B. All 24 bytes past the
            // marker must exist in the array, or indexing throws.
            Build = System.Convert.ToUInt16(binData[applicationHeaderSize++] + (binData[applicationHeaderSize++] << 8));
            BuildDateYear = binData[applicationHeaderSize++];
            BuildDateMonth = binData[applicationHeaderSize++];
            BuildDateDay = binData[applicationHeaderSize++];

            //One reserved byte in between..
            applicationHeaderSize++;

            //CRC & Length
            Length = System.Convert.ToUInt32((binData[applicationHeaderSize++]) + (binData[applicationHeaderSize++] << 8) + (binData[applicationHeaderSize++] << 16) + (binData[applicationHeaderSize++] << 24));

            // The value just read from the header is replaced, so Length reports the size of the
            // whole input array.
            Length = (uint)BinaryFile.Length;

            // CustomData is exactly 12 bytes; GetCustomData turns it into text.
            CustomData = new byte[12];
            for (int x = 0; x < 12; x++)
            {
                CustomData[x] = binData[applicationHeaderSize++];
            }
        }

        /// <summary>
        /// Leaves out a zero build. Major 1, minor 4 and build 0 give "1.4"; build 12 gives
        /// "1.4.12".
        /// </summary>
        public string GetVersion
        {
            get
            {
                //If the build is 0, we don't display it

                return Build == 0 ? VersionMajor + "." + VersionMinor : VersionMajor + "." + VersionMinor + "." + Build;
            }
        }

        public string GetVersionMainOnly
        {
            get
            {
                return VersionMajor + "." + VersionMinor;
            }
        }

        /// <summary>
        /// The year byte is added to 2000, while month and day are used as stored. If the fields
        /// are still zero because no header was parsed, the DateTime constructor throws.
        /// </summary>
        public DateTime GetBuildDate
        {
            get
            {
                return new DateTime(2000 + BuildDateYear, BuildDateMonth, BuildDateDay);
            }
        }

        public string GetBuildDateAsString
        {
            get
            {
                return (new DateTime(2000 + BuildDateYear, BuildDateMonth, BuildDateDay)).ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Reads bytes up to the first zero and casts each straight to a char, so bytes 0x41 0x42
        /// 0x00 give "AB". Returns empty when no header was parsed.
        /// </summary>
        public string GetCustomData
        {
            get
            {
                if (CustomData == null)
                {
                    return string.Empty;
                }

                System.Text.StringBuilder step = new System.Text.StringBuilder();
                for (int x = 0; x < CustomData.Length; x++)
                {
                    if (CustomData[x] == 0)
                    {
                        break;
                    }

                    step.Append((char)CustomData[x]);
                }

                return step.ToString();
            }
        }
    }

    /// <summary>
    /// The constructor leaves the completion source null, so Reset must run before Wait,
    /// WaitWithTimeout or Complete. Before that, Complete only logs the exception it gets. Each
    /// Reset starts a new round and clears the attached responses.
    /// </summary>
    public class EventSemaphore
    {
        TaskCompletionSource<bool> _tcsResult = null;

        bool _bResult = false;

        string _name = null;

        SemaphoreState _state;
        public SemaphoreState State
        {
            get
            {
                return _state;
            }
        }

        public EventSemaphore(string name)
        {
            _name = name;

            this._tcsResult = null;
            this._bResult = false;
            this.CommandResponse = null;
            this.ConfigurationResponseEvent = null;
        }

        public virtual void Reset()
        {
            this._state = SemaphoreState.Reset;

            this._tcsResult = new TaskCompletionSource<bool>();
            this._bResult = false;
            this.CommandResponse = null;
            this.ConfigurationResponseEvent = null;
            this.StatusResponse = null;
        }

        /// <summary>
        /// Stores the outcome separately and completes the task with true. A second call in the
        /// same round updates _bResult, but the task stays completed.
        /// </summary>
        public void Complete(bool bResult)
        {
            this._bResult = bResult;
            try
            {
                this._tcsResult.TrySetResult(true);
            }
            catch (Exception what)
            {
                NetLogger.LogMessage(string.Format("EventSemaphore::Complete({0}) -> {1}, {2}", bResult, what.ToString(), this._name));
            }
        }

        public async Task<bool> Wait()
        {
            this._state = SemaphoreState.Await;

            await this._tcsResult.Task;

            this._state = SemaphoreState.Completed;

            return this._bResult;
        }

        /// <summary>
        /// Races the task against a delay. On timeout the state becomes TimeOut and the result
        /// false, but the completion source stays pending, so a later Complete still completes it
        /// and overwrites the result.
        /// </summary>
        public async Task<bool> WaitWithTimeout(int timeOutMS)
        {
            this._state = SemaphoreState.Await;

            Task<bool> task = this._tcsResult.Task;

            if (await Task.WhenAny(task, Task.Delay(timeOutMS)) == task)
            {
                await task;
                this._state = SemaphoreState.Completed;
            }
            else
            {
                this._state = SemaphoreState.TimeOut;

                this._bResult = false;
            }

            return this._bResult;
        }

        public bool IsAwaiting()
        {
            return this._state == SemaphoreState.Await;
        }

        public bool Result
        {
            get
            {
                return this._bResult;
            }
        }

        /// <summary>
        /// Response objects attached by whoever completes the semaphore; Reset clears all three.
        /// </summary>
        public GeneralCommandResponse CommandResponse = null;

        public MessageDataEventBase ConfigurationResponseEvent = null;

        public MessageDataStatusBase StatusResponse = null;
    }

    /// <summary>
    /// Each Wait adds its own completion source to a queue, and Complete resolves only the one at
    /// the head. That waiter removes its entry when it resumes, so waiters are released in arrival
    /// order, one per Complete.
    /// </summary>
    public class EventWaitingSemaphore
    {
        string _name = null;

        Queue<TaskCompletionSource<bool>> _tcsResultQueue = new Queue<TaskCompletionSource<bool>>();

        SemaphoreState _state;
        public SemaphoreState State
        {
            get
            {
                return _state;
            }
        }

        public EventWaitingSemaphore(string name)
        {
            _name = name;
        }

        public virtual void Reset()
        {
            this._state = SemaphoreState.Reset;
            this._tcsResultQueue.Clear();
        }

        /// <summary>
        /// Does nothing when no one is waiting. The head entry stays queued until its waiter
        /// resumes, so a second Complete before then hits an already completed source and has no
        /// effect.
        /// </summary>
        public void Complete(bool bResult)
        {
            if (_tcsResultQueue.Count == 0)
            {
                return;
            }
            
            try
            {
                this._tcsResultQueue.Peek().TrySetResult(bResult);
            }
            catch (Exception what)
            {
                NetLogger.LogMessage(string.Format("EventWaitingSemaphore::Complete({0}) -> {1}, {2}", bResult, what.ToString(), this._name));
            }
        }

        public async Task<bool> Wait()
        {
            this._state = SemaphoreState.Await;

            TaskCompletionSource<bool> tcsResult = new TaskCompletionSource<bool>();

            this._tcsResultQueue.Enqueue(tcsResult);

            NetLogger.LogMessage(string.Format("EventWaitingSemaphore::Wait() -> waiting count: {0}", this._tcsResultQueue.Count));

            bool bResult = await tcsResult.Task;

            // Removes the head entry, which is this waiter's own source because only the head is
            // ever completed.
            this._tcsResultQueue.Dequeue();

            // State becomes Completed only once no waiters remain.
            if (this._tcsResultQueue.Count == 0)
            {
                this._state = SemaphoreState.Completed;
            }

            NetLogger.LogMessage(string.Format("EventWaitingSemaphore::Wait() -> waiting count: {0}", this._tcsResultQueue.Count));

            return bResult;
        }
    }
}
