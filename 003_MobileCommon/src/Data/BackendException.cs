/*
 * Data-layer exception for errors the server describes itself, carrying its message and an
 * optional numeric code.
 */
namespace Mobile.Common.Data
{
    public class BackendException : DataException
    {
        public BackendException(string message, int errorNo) : base(message)
        {
            ErrorNo = errorNo;
        }

        public BackendException(string message) : base(message) { } 

        public int ErrorNo { get; private set; }
    }
}
