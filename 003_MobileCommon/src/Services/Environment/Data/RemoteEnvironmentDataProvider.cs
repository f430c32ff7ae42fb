/*
 * Downloads the environment list and the application settings as JSON over HTTP and applies them
 * through the base class. The settings URL is read from the current environment only after the new
 * list has been applied, so it comes from the freshly selected entry. Each download failure is
 * logged and passed on as null, which leaves that part of the configuration unchanged.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Mobile.Common.Core;
using Mobile.Common.Data;
using Mobile.Common.Localization;
using Mobile.Common.Model.Config.Environment;
using Mobile.Common.Model.Exceptions;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Utils;
using Newtonsoft.Json;

namespace Mobile.Common.Services.Environment.Data
{
    public class RemoteEnvironmentDataProvider : EnvironmentDataProvider
    {
        public RemoteEnvironmentDataProvider()
        {
        }

        public override void UpdateConfiguration()
        {
            // Starts the async update without awaiting it, so UpdateConfiguration returns before
            // either download finishes. Errors are caught inside the async method.
            new Func<Task>(async () => await UpdateConfigurationAsync()).Invoke();
        }

        private async Task UpdateConfigurationAsync()
        {
            IDictionary<EnvironmentType, EnvironmentInfo> environments = null;
            try
            {
                environments = await GetDataAsync<IDictionary<EnvironmentType, EnvironmentInfo>>(EnvironmentConfig.Instance.EnvironmentConfigUrl);
            }
            catch (Exception e)
            {
                NetLogger.LogMessage($"{DateTime.Now} EnvironmentService: Unable to get environments {e.Message}");
            }

            UpdateEnvironmentConfig(environments);

            ConfigInfo info = null;
            try
            {
                info = await GetDataAsync<ConfigInfo>(EnvironmentConfig.Instance.Environments.Current.ConfigUrl);
            }
            catch (Exception e)
            {
                NetLogger.LogMessage($"{DateTime.Now} EnvironmentService: Unable to get app config {e.Message}");
            }

            UpdateApplicationConfig(info);
        }
        
        /// <summary>
        /// Uses a new client with a 30 second timeout. Status 200 or 201 deserializes the body, 401
        /// raises UnauthorizedException, and any other status raises BackendException.
        /// </summary>
        private async Task<T> GetDataAsync<T>(string dataUrl)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = new TimeSpan(0, 0, 30);

                    using (var response = await client.GetAsync(dataUrl))
                    {
                        var responseString = response != null && response.Content != null ? await response.Content.ReadAsStringAsync() : string.Empty;

                        if ((int)response.StatusCode == 200 || (int)response.StatusCode == 201)
                        {
                            return JsonConvert.DeserializeObject<T>(responseString);
                        }
                        else if ((int)response.StatusCode == 401)
                        {
                            throw new UnauthorizedException();
                        }
                        else
                        {
                            throw new BackendException(LocalizationHelper.Network.FailedLoadEnvironment);
                        }
                    }
                }
            }
            catch (TaskCanceledException tce)
            {
                // A timed-out request surfaces as TaskCanceledException and is reported as a
                // TimeoutException.
                throw new TimeoutException(LocalizationHelper.Network.ServerTimeOut, tce);
            }
            catch (HttpRequestException hrex)
            {
                // Only a connection failure becomes NoInternetException; other request errors are
                // rethrown.
                if (hrex.InnerException is WebException wex && wex.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw new NoInternetException(LocalizationHelper.Network.NetworkNotAvailable);
                }
                else
                {
                    throw hrex;
                }
            }
        }
    }
}
