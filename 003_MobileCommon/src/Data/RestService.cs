/*
 * Sends one HTTP request described by a RestRequest and turns the reply into a typed object or a
 * data-layer exception. Each ExecuteAsync call builds its own HttpClient, attaches a form-encoded
 * body and non-empty headers, and reads the whole reply body as a string. A 200 or 201 reply is
 * deserialized to T, 401 becomes UnauthorizedException, and any other status first tries to parse
 * a server Error body before falling back to NetworkException. GetHeaderValue reads a single
 * header value from the headers that a RestResponse result receives.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Mobile.Common.Model.Rest;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Utils;
using Mobile.Common.Model;
using Mobile.Common.Model.Exceptions;
using System.Text;
using System.Net;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Linq;

namespace Mobile.Common.Data
{
    public class RestService : IRestService
    {
        /// <summary>
        /// Created eagerly; Instance exposes it only through the IRestService interface.
        /// </summary>
        private static readonly RestService instance = new RestService();

        private RestService() {}

        public static IRestService Instance
        {
            get { return RestService.instance; }
        }

        // A method for CRUD.
        public async Task<T> ExecuteAsync<T>(RestRequest request)
        {
            var handler = new HttpClientHandler();

            using (var httpClient = new HttpClient(handler))
            {
                // The TimeSpan is 0 hours, 0 minutes, 30 seconds; a slower reply makes SendAsync
                // throw, so none of the status checks below run.
                httpClient.Timeout = new TimeSpan(0, 0, 30);

                var httpRequest = new HttpRequestMessage()
                {
                    Method = request.HttpMethod,
                    RequestUri = request.RequestUri
                };

                // Only POST, PUT and PATCH carry a body, and Content is ignored for any other
                // method. PATCH is matched through a new HttpMethod because HttpMethod equality
                // compares method names.
                if (request.HttpMethod == HttpMethod.Post || request.HttpMethod == HttpMethod.Put || request.HttpMethod == new HttpMethod("PATCH"))
                {
                    if (request.Content != null)
                    {
                        // The body is the Content object's ToString() text, sent as UTF-8
                        // form-urlencoded, so a request type must already render its Content in
                        // that form.
                        string content = request.Content.ToString();
                        httpRequest.Content = new StringContent(content, Encoding.UTF8, "application/x-www-form-urlencoded");
                    }
                }

                if (request.RequestHeaders != null && request.RequestHeaders.Count > 0)
                {
                    foreach (var header in request.RequestHeaders)
                    {
                        // Headers with null or empty values are skipped instead of being sent.
                        if (!string.IsNullOrEmpty(header.Value))
                        {
                            httpRequest.Headers.Add(header.Key, header.Value);
                        }
                    }
                }

                using (var response = await httpClient.SendAsync(httpRequest))
                {
                    // The body is read before the status is checked so both the success path and
                    // the error path can parse it.
                    string rawJson = await response?.Content?.ReadAsStringAsync();

                    if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                    {
                        // The success body is parsed with the request's Formatter; the error body
                        // below is parsed with null.
                        T entity = DataConvertor.ObjectFromJsonString<T>(rawJson, request.Formatter);

                        // Only results deriving from RestResponse receive the response headers,
                        // which GetHeaderValue can then read.
                        var restResponse = entity as RestResponse;
                        if (restResponse != null)
                        {
                            restResponse.Headers = response?.Headers;
                        }

                        return entity;
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedException();
                    }
                    else
                    {
                        // Any other status, for example 404 or 500, first tries to read the
                        // server's error JSON; a parsed object turns its developerMessage and
                        // statusCode into a BackendException.
                        Error errorObject = DataConvertor.ObjectFromJsonString<Error>(rawJson, null);
                        if (errorObject != null)
                        {
                            throw new BackendException(errorObject.DeveloperMessage, errorObject.StatusCode);
                        }

                        // Without a parsed error object, the HTTP status number and reason phrase
                        // are reported; for example, a 503 reply yields Code 503 together with its
                        // reason text.
                        throw new NetworkException((int)response.StatusCode, response.ReasonPhrase);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first value of the named header, or an empty string when headers is null,
        /// the header is absent or it has no values; a header with two values yields only the
        /// first.
        /// </summary>
        public static string GetHeaderValue(string name, HttpResponseHeaders headers)
        {
            string value = string.Empty;
            IEnumerable<string> values = null;

            if (headers?.TryGetValues(name, out values) == true)
            {
                var list = values?.ToList();
                if (list?.Count > 0)
                {
                    value = list[0];
                }
            }

            return value;
        }

    }
}
