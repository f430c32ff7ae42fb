/*
 * Base description of one REST call that RestService.ExecuteAsync sends. Subclasses must supply
 * the method, base URL and endpoint path; the body, headers, channel and formatter default to null
 * or empty.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Mobile.Common.Model.Rest
{
    /// <summary>
    /// This class is a placeholder for a rest request.
    /// </summary>
    public abstract class RestRequest
    {

        public abstract HttpMethod HttpMethod { get; }
        public abstract string RestUrl { get; }
        public abstract string Endpoint { get; }

        public virtual object Content
        {
            get { return null; }
        }

        public virtual Uri RequestUri
        {
            // Endpoint is resolved against RestUrl by Uri rules: a base ending in /api/ plus users
            // keeps api, while a base ending in /api drops that last segment.
            get { return new Uri(new Uri(RestUrl), Endpoint); }
        }

        public virtual string Channel
        {
            get { return string.Empty; }
        }

        public virtual string Formatter
        {
            get { return string.Empty; }
        }

        public virtual IDictionary<string, string> RequestHeaders
        {
            get { return null; }
        }
    }
}
