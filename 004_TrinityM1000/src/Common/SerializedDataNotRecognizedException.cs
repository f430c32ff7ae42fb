using System;

namespace LORVEVIK.Embedded.Common
{
    public class SerializedDataNotRecognizedException : Exception
    {
        /// <summary>
        /// Message-only exception; no constructor takes an inner exception.
        /// </summary>
        public SerializedDataNotRecognizedException(string message) : base(message)
        { }
    }
}
