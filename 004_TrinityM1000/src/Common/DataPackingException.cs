/*
 * Exception that PackToMessage throws when a message's class does not match its DataType category.
 */
using System;

namespace LORVEVIK.Embedded.Common
{
    public class DataPackingException : Exception
    {
        public DataPackingException(string message) : base(message)
        { }
    }
}
