/*
 * Runs RestService against a local HttpListener that answers each path with a fixed status and
 * body. Each test class instance starts its own listener on a free port in the constructor and
 * closes it in Dispose, which also ends the serving loop. The tests check that a JSON success
 * becomes a typed response and how a 401, a JSON error body and a plain-text failure each become
 * their exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Mobile.Common.Data;
using Mobile.Common.Model.Rest;
using Newtonsoft.Json;
using Xunit;

namespace BLEApp.Tests.Common
{
    public class RestServiceTests : IDisposable
    {
        /// <summary>
        /// A GET request whose base URL and endpoint are given per call, so that each request goes
        /// to this instance's listener.
        /// </summary>
        private class SiteRequest : RestRequest
        {
            private readonly string _restUrl;
            private readonly string _endpoint;

            public SiteRequest(string restUrl, string endpoint)
            {
                _restUrl = restUrl;
                _endpoint = endpoint;
            }

            public override HttpMethod HttpMethod => HttpMethod.Get;
            public override string RestUrl => _restUrl;
            public override string Endpoint => _endpoint;
        }

        private class SiteResponse : RestResponse
        {
            /// <summary>
            /// Maps the "scope" field of the /site answer.
            /// </summary>
            [JsonProperty(PropertyName = "scope")]
            public string Scope { get; set; }
        }

        // Answers on 127.0.0.1 with a fixed status and body for each path
        private readonly Dictionary<string, (int Status, string Body)> _answers = new Dictionary<string, (int, string)>
        {
            // Keys are compared exactly with the request's absolute path. A path not listed here
            // makes the indexer throw inside ServeAsync, so the tests request only these four.
            ["/site"] = (200, "{\"scope\":\"site-17\"}"),
            ["/expired"] = (401, string.Empty),
            ["/missing"] = (404, "{\"developerMessage\":\"Gateway 42 is not known\",\"statusCode\":404}"),
            ["/failing"] = (503, "Service Unavailable")
        };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _url;

        public RestServiceTests()
        {
            var portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
            portFinder.Stop();

            _url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(_url);
            _listener.Start();
            // The serving loop is started and not awaited. It keeps running while the listener
            // listens.
            _ = ServeAsync();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener in Dispose makes the pending GetContextAsync fail, and
                    // returning here ends the loop.
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var answer = _answers[context.Request.Url.AbsolutePath];
                byte[] body = Encoding.UTF8.GetBytes(answer.Body);
                context.Response.StatusCode = answer.Status;
                await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                // Closing the response sends it, which lets the client's awaited call complete.
                context.Response.Close();
            }
        }

        private Task<SiteResponse> Get(string endpoint)
        {
            // Endpoints are given without a leading slash, such as "site". The answer table only
            // matches if RestService joins this endpoint to the base URL as the path /site.
            return RestService.Instance.ExecuteAsync<SiteResponse>(new SiteRequest(_url, endpoint));
        }

        [Fact]
        public async Task OkJsonBodyBecomesTheTypedResponse()
        {
            SiteResponse response = await Get("site");

            Assert.Equal("site-17", response.Scope);
            Assert.NotNull(response.Headers);
        }

        [Fact]
        public async Task UnauthorizedStatusRaisesUnauthorizedException()
        {
            var exception = await Assert.ThrowsAsync<UnauthorizedException>(() => Get("expired"));

            // A 401 with an empty body becomes UnauthorizedException with a fixed title and
            // message, not text read from the response.
            Assert.Equal("Session expired", exception.Title);
            Assert.Equal("Your session has expired. Please log in again.", exception.Message);
        }

        [Fact]
        public async Task OtherStatusRaisesTheServersErrorOrTheStatus()
        {
            // A JSON error body gives BackendException with the server's developerMessage and
            // statusCode. A plain-text body gives NetworkException with the raw status and the
            // body text.
            var backendException = await Assert.ThrowsAsync<BackendException>(() => Get("missing"));
            Assert.Equal("Gateway 42 is not known", backendException.Message);
            Assert.Equal(404, backendException.ErrorNo);

            var networkException = await Assert.ThrowsAsync<NetworkException>(() => Get("failing"));
            Assert.Equal(503, networkException.Code);
            Assert.Equal("Service Unavailable", networkException.Message);
        }
    }
}
