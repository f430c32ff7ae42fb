/*
 * Holds one optional callback per kind of data failure, so callers can route unauthorized,
 * timeout, no-internet, network, backend and general data errors separately.
 */
using System;
using Mobile.Common.Model.Exceptions;

namespace Mobile.Common.Data
{
    public class DataErrorHandler
    {
        public virtual Action<UnauthorizedException> UnauthorizedAction { get; set; }
        public virtual Action<TimeoutException> TimeoutAction { get; set; }
        public virtual Action<NoInternetException> NoInternetAction { get; set; }
        public virtual Action<NetworkException> NetworkAction { get; set; }
        public virtual Action<BackendException> BackendAction { get; set; }
        public virtual Action<DataException> DataAction { get; set; }
    }
}
