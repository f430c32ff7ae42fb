/*
 * Loads firmware images and release notes embedded in the assembly that defines ResourceLoader,
 * using resource names read from EnvironmentConfig.Instance. Load failures are caught and logged
 * through NetLogger, so callers get null or an empty string instead of an exception.
 */
using System;
using System.Reflection;
using Mobile.Common.Model.Config.Environment;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Utils;
using LORVEVIK.Embedded.Messaging.S1000;

namespace Mobile.Common.Services.Environment.Data
{
    public static class FirmwareResourceDataProvider
    {
        /// <summary>
        /// Only CPU_TYPE_H7 selects the H7 resource; every other CPU type gets the F4 resource. The
        /// method returns null when loading throws.
        /// </summary>
        public static byte[] GetCurrentBinary(S1000CPUTypeIdentifier CPUType)
        {
            byte[] fileResourceContents = null;
            Assembly assembly = typeof(ResourceLoader).GetTypeInfo().Assembly;
            string resourceName = CPUType == S1000CPUTypeIdentifier.CPU_TYPE_H7 ? EnvironmentConfig.Instance.FirmwareBinaryCPUH7_Url : EnvironmentConfig.Instance.FirmwareBinaryCPUF4_Url;

            try
            {
                fileResourceContents = ResourceLoader.GetEmbeddedResourceBytes(assembly, resourceName);
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage($"Unable to get embedded resource {resourceName}: {ex.Message}");
            }

            return fileResourceContents;
        }

        /// <summary>
        /// Starts from string.Empty, so a failed load returns an empty string rather than null.
        /// </summary>
        public static string GetCurrentReleaseNotes()
        {
            string fileResourceContents = string.Empty;
            Assembly assembly = typeof(ResourceLoader).GetTypeInfo().Assembly;
            string resourceName = EnvironmentConfig.Instance.FirmwareReleaseNotesUrl;

            try
            {
                fileResourceContents = ResourceLoader.GetEmbeddedResourceString(assembly, resourceName);
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage($"Unable to get embedded resource {resourceName}: {ex.Message}");
            }

            return fileResourceContents;
        }

        /// <summary>
        /// Reads FirmwareBinaryUrlH7 or FirmwareBinaryUrlF4, which are different properties from
        /// the _Url ones GetCurrentBinary loads, using the same H7-or-otherwise choice.
        /// </summary>
        public static string GetCurrentBinaryName(S1000CPUTypeIdentifier CPUType) =>
            CPUType == S1000CPUTypeIdentifier.CPU_TYPE_H7 ? EnvironmentConfig.Instance.FirmwareBinaryUrlH7 : EnvironmentConfig.Instance.FirmwareBinaryUrlF4;

    }
}
