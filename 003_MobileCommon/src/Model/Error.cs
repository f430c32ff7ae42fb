/*
 * Error body the server returns on a failed request; RestService turns its developerMessage and
 * statusCode into a BackendException.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mobile.Common.Model
{
    public class Error
    {
        /// <summary>
        /// Message and ErrorNo have no JsonProperty, so they bind by their own property names.
        /// </summary>
        public string Message { get; set; }

        public int ErrorNo { get; set; }

        [JsonProperty(PropertyName = "messages")]
        public IEnumerable<string> Messages { get; set; }

        [JsonProperty(PropertyName = "developerMessage")]
        public string DeveloperMessage { get; set; }

        [JsonProperty(PropertyName = "statusCode")]
        public int StatusCode { get; set; }

    }
}
