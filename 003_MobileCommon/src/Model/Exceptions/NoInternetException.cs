/*
 * Connectivity exception deriving straight from Exception, outside the DataException family.
 */
using System;

namespace Mobile.Common.Model.Exceptions
{
    public class NoInternetException : Exception
    {
        public NoInternetException(string message) : base(message) { }
    }
}
