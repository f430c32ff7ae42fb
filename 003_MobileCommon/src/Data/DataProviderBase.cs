/*
 * Gives data providers three ways to fetch data over HTTP that report failures instead of throwing
 * them to the caller. Each method catches errors, turns them into model exceptions and passes them
 * to a DataErrorHandler action. SafeExecuteAsync goes through RestService.Instance and returns
 * default(T) on failure. The two GetData methods use their own HttpClient with a 30-second timeout
 * and return an empty array or string. For each action the per-call customErrorHandler is used
 * first, then the ErrorHandler property, and if neither has one the error is dropped.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using Mobile.Common.Localization;
using System.Net.Http.Headers;
using Mobile.Common.Services;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Model.Exceptions;
using  Mobile.Common.Model.Rest;

namespace Mobile.Common.Data
{
    public abstract class DataProviderBase
    {
        /// <summary>
        /// Fallback for any action the per-call handler leaves null; if this is null too, the error
        /// goes unreported.
        /// </summary>
        public DataErrorHandler ErrorHandler { get; set; }

        /// <summary>
        /// Returns whatever RestService produced even when a backend error was reported, so callers
        /// must check the result; after any exception the result is default(T), for example null
        /// for a reference type.
        /// </summary>
        protected async Task<T> SafeExecuteAsync<T>(RestRequest request, DataErrorHandler customErrorHandler = null)
        {
            var message = default(T);

            try
            {
                message = await RestService.Instance.ExecuteAsync<T>(request);
                // The cast goes through object because a generic T cannot be cast to RestResponse
                // directly, and a null message fails the is check and is not reported. Example:
                // ErrorNo 5 with Message "X" calls BackendAction with BackendException("X", 5).
                if (message is RestResponse && ((RestResponse)(object)message).ErrorNo != 0)
                    (customErrorHandler?.BackendAction ?? ErrorHandler?.BackendAction)?.Invoke(new BackendException(((RestResponse)(object)message).Message, ((RestResponse)(object)message).ErrorNo));
            }
            catch (TaskCanceledException e)
            {
                (customErrorHandler?.TimeoutAction ?? ErrorHandler?.TimeoutAction)?.Invoke(new System.TimeoutException(LocalizationHelper.Network.ServerTimeOut, e));
            }
            catch (HttpRequestException httpEx)
            {
                if (httpEx == null) return message;
                // Only an inner WebException is examined. RequestCanceled is reported as no
                // internet and SecureChannelFailure as a certificate problem. Anything else,
                // including no inner WebException, becomes a DataException with the
                // HttpRequestException message. If customErrorHandler is set but its
                // NoInternetAction is null, ErrorHandler's action is used instead.
                var webEx = httpEx.InnerException as System.Net.WebException;
                if (webEx != null && webEx.Status == WebExceptionStatus.RequestCanceled)
                    (customErrorHandler?.NoInternetAction ?? ErrorHandler?.NoInternetAction)?.Invoke(new NoInternetException(LocalizationHelper.Network.NetworkNotAvailable));
                else if (webEx != null && webEx.Status == WebExceptionStatus.SecureChannelFailure)
                    (customErrorHandler?.DataAction ?? ErrorHandler?.DataAction)?.Invoke(new DataException($"A server certificate could not be validated. {webEx.Message}"));
                else
                    (customErrorHandler?.DataAction ?? ErrorHandler?.DataAction)?.Invoke(new DataException(httpEx.Message));
            }
            catch (BackendException backendEx)
            {
                (customErrorHandler?.BackendAction ?? ErrorHandler?.BackendAction)?.Invoke(backendEx);
            }
            catch (NetworkException networkEx)
            {
                (customErrorHandler?.NetworkAction ?? ErrorHandler?.NetworkAction)?.Invoke(networkEx);
            }
            catch (UnauthorizedException authorizationEx)
            {
                (customErrorHandler?.UnauthorizedAction ?? ErrorHandler?.UnauthorizedAction)?.Invoke(authorizationEx);
            }
            catch (Exception ex)
            {
                (customErrorHandler?.DataAction ?? ErrorHandler?.DataAction)?.Invoke(new DataException(ex.Message));
            }

            // Every path reaches this line, so a failure yields default(T) rather than an
            // exception.
            return message;
        }

        /// <summary>
        /// Example traces: a 200 with bytes returns them, and a 200 with an empty body throws
        /// BackendException with code 0, which goes to BackendAction. A 401 raises
        /// UnauthorizedException, and a 404 or 204 raises NetworkException with that code and
        /// reason phrase. All are caught below in this same method, and failures return an empty
        /// array, not null.
        /// </summary>
        public async Task<byte[]> GetDataAsByteArrayAsync(string dataUrl, DataErrorHandler customErrorHandler = null)
        {
            var respBody = new byte[0];

            try
            {
                // Creates and disposes a new client on each call, so the 30-second timeout applies
                // to this request alone; when it runs out, HttpClient raises
                // TaskCanceledException, which is reported as a timeout.
                using (var client = new HttpClient())
                {
                    client.Timeout = new TimeSpan(0, 0, 30);
                    using(var response = await client.GetAsync(dataUrl))
                    {
                        if (response != null && response.Content != null)
                        {
                            var body = await response.Content.ReadAsByteArrayAsync();

                            // An empty body counts as a failure only for 200 or 201; for other
                            // codes the status checks below decide.
                            if ((body == null || body.Length == 0) && (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created))
                                throw new BackendException(LocalizationHelper.Network.FailedDownloadData, 0);

                            if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                                respBody = body;
                        }

                        // Checked before the general status test so that a 401 reaches
                        // UnauthorizedAction instead of NetworkAction.
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                            throw new UnauthorizedException();

                        // Only 200 and 201 count as success; every other code, including other 2xx
                        // codes, becomes a NetworkException carrying the numeric code.
                        if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
                            throw new NetworkException((int)response.StatusCode, response.ReasonPhrase);
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                (customErrorHandler?.TimeoutAction ?? ErrorHandler?.TimeoutAction)?.Invoke(new System.TimeoutException(LocalizationHelper.Network.ServerTimeOut, e));
            }
            catch (HttpRequestException httpEx)
            {
                // Unlike SafeExecuteAsync, a secure channel failure is not singled out here and is
                // reported as a plain DataException.
                var webEx = httpEx.InnerException as System.Net.WebException;

                if (webEx != null && webEx.Status == WebExceptionStatus.RequestCanceled)
                    (customErrorHandler?.NoInternetAction ?? ErrorHandler?.NoInternetAction)?.Invoke(new NoInternetException(LocalizationHelper.Network.NetworkNotAvailable));
                else
                    (customErrorHandler?.DataAction ?? ErrorHandler?.DataAction)?.Invoke(new DataException(httpEx.Message));
            }
            catch (BackendException backendEx)
            {
                (customErrorHandler?.BackendAction ?? ErrorHandler?.BackendAction)?.Invoke(backendEx);
            }
            catch (NetworkException networkEx)
            {
                (customErrorHandler?.NetworkAction ?? ErrorHandler?.NetworkAction)?.Invoke(networkEx);
            }
            catch (UnauthorizedException authorizationEx)
            {
                (customErrorHandler?.UnauthorizedAction ?? ErrorHandler?.UnauthorizedAction)?.Invoke(authorizationEx);
            }
            catch (Exception ex)
            {
                (customErrorHandler?.DataAction ?? ErrorHandler?.DataAction)?.Invoke(new DataException(ex.Message));
            }

            // Stays empty on every failure path and for any code other than 200 or 201.
            return respBody;
        }

        /// <summary>
        /// Follows the same flow as GetDataAsByteArrayAsync but reads the body as a string, and
        /// returns string.Empty where that method returns an empty array.
        /// </summary>
        public async Task<string> GetDataAsStringAsync(string dataUrl, DataErrorHandler customErrorHandler = null)
        {
            var respBody = string.Empty;

            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = new TimeSpan(0, 0, 30);
                    using(var response = await client.GetAsync(dataUrl))
                    {
                        if (response != null && response.Content != null)
                        {
                            var body = await response.Content.ReadAsStringAsync();

                            // An empty string from a 200 or 201 response is treated as a failed
                            // download and reported through BackendAction.
                            if ((body == null || body.Length == 0) && (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created))
                                throw new BackendException(LocalizationHelper.Network.FailedDownloadData, 0);

                            if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                                respBody = body;
                        }

                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                            throw new UnauthorizedException();

                        if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
                            throw new NetworkException((int)response.StatusCode, response.ReasonPhrase);
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                (customErrorHandler?.TimeoutAction ?? ErrorHandler?.TimeoutAction)?.Invoke(new System.TimeoutException(LocalizationHelper.Network.ServerTimeOut, e));
            }
            catch (HttpRequestException httpEx)
            {
                // Only RequestCanceled is mapped to no internet; any other cause goes to
                // DataAction with the HttpRequestException message.
                var webEx = httpEx.InnerException as System.Net.WebException;

                if (webEx != null && webEx.Status == WebExceptionStatus.RequestCanceled)
                    (customErrorHandler?.NoInternetAction ?? ErrorHandler?.NoInternetAction)?.Invoke(new NoInternetException(LocalizationHelper.Network.NetworkNotAvailable));
                else
                    (customErrorHandler?.DataAction ?? ErrorHandler?.DataAction)?.Invoke(new DataException(httpEx.Message));
            }
            catch (BackendException backendEx)
            {
                (customErrorHandler?.BackendAction ?? ErrorHandler?.BackendAction)?.Invoke(backendEx);
            }
            catch (NetworkException networkEx)
            {
                (customErrorHandler?.NetworkAction ?? ErrorHandler?.NetworkAction)?.Invoke(networkEx);
            }
            catch (UnauthorizedException authorizationEx)
            {
                (customErrorHandler?.UnauthorizedAction ?? ErrorHandler?.UnauthorizedAction)?.Invoke(authorizationEx);
            }
            catch (Exception ex)
            {
                (customErrorHandler?.DataAction ?? ErrorHandler?.DataAction)?.Invoke(new DataException(ex.Message));
            }

            return respBody;
        }
    }
}
