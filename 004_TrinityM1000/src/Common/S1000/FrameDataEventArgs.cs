namespace LORVEVIK.Embedded.Common.S1000
{
    using System;

    /// <summary>
    /// A complete frame payload found by the SerialDataParser.
    /// </summary>
    public class FrameDataEventArgs : EventArgs
    {
        /// <summary>
        /// The array is stored as given, not copied, so sender and handlers share it.
        /// </summary>
        public FrameDataEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
