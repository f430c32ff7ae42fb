/*
 * Base for typed replies; RestService fills Headers after deserializing a successful response into
 * a subclass.
 */
using System.Net.Http.Headers;

namespace Mobile.Common.Model.Rest
{
    public abstract class RestResponse
    {
        public virtual int ErrorNo { get; set; }
        public virtual string Message { get; set; }
        public virtual int Identity { get; set; }
        public virtual HttpResponseHeaders Headers { get; set; }
    }

}
