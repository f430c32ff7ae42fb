using System;

namespace LORVEVIK.Embedded.Common
{
    public class S1000MessageCollectionException : Exception
    {
        /// <summary>
        /// Message-only exception; no constructor takes an inner exception.
        /// </summary>
        public S1000MessageCollectionException(string message) : base(message)
        { }
    }
}
