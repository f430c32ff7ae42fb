/*
 * Loads the English localization texts once, from an embedded JSON resource, and exposes them
 * through a single shared instance. The loading happens in the private constructor, which runs
 * when the static instance is initialized.
 */
using System;
using System.Reflection;
using Mobile.Common.Localization.Model;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Utils;

namespace Mobile.Common.Localization
{
    internal class LocalizationProvider
    {
        private static readonly string _localizationFile = "localization_en.json";
        private static readonly LocalizationProvider _instance = new LocalizationProvider();

        public static LocalizationProvider Instance
        {
            get
            {
                return _instance;
            }
        }

        public LocalizationData Localization { get; private set; }

        private LocalizationProvider()
        {
            string rawJson = String.Empty;
            // The resource is looked up in ResourceLoader's assembly, so the JSON file must be
            // embedded in that same assembly.
            TypeInfo ti = typeof(ResourceLoader).GetTypeInfo();
            Assembly assembly = ti.Assembly;

            try
            {
                rawJson = ResourceLoader.GetEmbeddedResourceString(assembly, _localizationFile);
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage("Unable to get embedded resource " + _localizationFile + ": " + ex.Message);
            }

            this.Localization = DataConvertor.ObjectFromJsonString<LocalizationData>(rawJson, null);
        }
    }

}
