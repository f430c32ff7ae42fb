/*
 * Loads environments and application settings from the embedded env.json and config.json
 * resources, in that order, through the base class update methods.
 */
using System;
using System.Collections.Generic;
using Mobile.Common.Core;
using Mobile.Common.Model.Config.Environment;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Utils;
using Newtonsoft.Json;

namespace Mobile.Common.Services.Environment.Data
{
    public class LocalEnvironmentDataProvider : EnvironmentDataProvider
    {
        public LocalEnvironmentDataProvider()
        {
        }

        public override void UpdateConfiguration()
        {
            var environments = DataConvertor.ObjectFromJsonString<IDictionary<EnvironmentType, EnvironmentInfo>>(
                    AppCore.Instance.Application.Utils.GetEmbeddedResourceString("env.json"));
            
            // A resource that deserializes to null leaves the existing configuration as it was.
            UpdateEnvironmentConfig(environments);

            ConfigInfo info = DataConvertor.ObjectFromJsonString<ConfigInfo>(
                    AppCore.Instance.Application.Utils.GetEmbeddedResourceString("config.json"));

            UpdateApplicationConfig(info);
        }
    }
}
