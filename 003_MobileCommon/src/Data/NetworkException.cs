/*
 * Data-layer exception pairing its message with an integer code fixed at construction.
 */
namespace Mobile.Common.Data
{
    public class NetworkException : DataException
    {
        public NetworkException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; }
    }
}
