/*
 * Base exception for data-layer failures; it carries only a message.
 */
using System;

namespace Mobile.Common.Data
{
    public class DataException : Exception
    {
        public DataException(string message) : base(message) { }
    }
}
