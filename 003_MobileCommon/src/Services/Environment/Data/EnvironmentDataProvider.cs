/*
 * Base for providers that push bundled or downloaded settings into the shared configuration
 * singletons. UpdateEnvironmentConfig replaces the environment list and re-selects the current
 * entry by the type already chosen. UpdateApplicationConfig copies six sections into AppConfig.
 * Both ignore null input, so a failed load keeps the previous values.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Mobile.Common.Data;
using Mobile.Common.Localization;
using Mobile.Common.Model.Config;
using Mobile.Common.Model.Config.Environment;
using Mobile.Common.Model.Exceptions;
using Mobile.Common.Services.Sockets;
using Newtonsoft.Json;

namespace Mobile.Common.Services.Environment.Data
{
    public abstract class EnvironmentDataProvider : IEnvironmentDataProvider
    {
        protected void UpdateEnvironmentConfig(IDictionary<EnvironmentType, EnvironmentInfo> environments)
        {
            if (environments != null)
            {
                AvailableEnvironmentConfig config = new AvailableEnvironmentConfig();

                config.All = environments;

                // Looks up the currently selected type before the new config replaces the old one.
                // A missing entry yields an empty EnvironmentInfo rather than null.
                config.All.TryGetValue(
                    Model.Config.Environment.EnvironmentConfig.Instance.Environments.Current.Type,
                    out var info);

                if (info != null)
                {
                    config.Current = info;
                }
                else
                {
                    config.Current = new EnvironmentInfo();
                }

                Model.Config.Environment.EnvironmentConfig.Instance.Environments = config;
            }
        }

        protected void UpdateApplicationConfig(ConfigInfo info)
        {
            if (info != null)
            {
                AppConfig.Instance.Update = info.Update;
                AppConfig.Instance.Maintenance = info.Maintenance;
                AppConfig.Instance.Support = info.Support;
                AppConfig.Instance.Localization = info.Localization;
                AppConfig.Instance.Feature = info.Feature;
                AppConfig.Instance.Endpoint = info.Endpoint;
            }
        }

        public virtual void UpdateConfiguration()
        {
        }
    }
}
