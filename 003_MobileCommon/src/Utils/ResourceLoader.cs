/*
 * Loads embedded resources as text or bytes. Both public methods share one lookup that needs
 * exactly one resource name to match, and they dispose the stream when done.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Mobile.Common.Utils
{
    /// <summary>
    /// Reads resources embedded in an assembly, found by the end of their name (the file name).
    /// </summary>
    public static class ResourceLoader
    {
        public static string GetEmbeddedResourceString(Assembly assembly, string resourceFileName)
        {
            // The text is decoded by StreamReader's default, UTF-8 with byte-order-mark detection.
            using (var stream = GetEmbeddedResourceStream(assembly, resourceFileName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public static byte[] GetEmbeddedResourceBytes(Assembly assembly, string resourceFileName)
        {
            using (var stream = GetEmbeddedResourceStream(assembly, resourceFileName))
            using (var memoryStream = new MemoryStream())
            {
                // Copies the whole stream into memory, so the array holds the full resource.
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        private static Stream GetEmbeddedResourceStream(Assembly assembly, string resourceFileName)
        {
            // Suffix match on the full manifest name, ignoring case, e.g. "config.json" matches
            // "App.Resources.config.json" and also "App.Resources.myconfig.json", so a short name
            // can give two matches.
            var resourcePaths = assembly.GetManifestResourceNames()
                .Where(x => x.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase))
                .ToArray();

            // No match throws instead of returning null.
            if (resourcePaths.Length == 0)
            {
                throw new Exception($"Resource ending with {resourceFileName} not found.");
            }

            // More than one match throws and lists the names; the caller must then pass a longer
            // suffix.
            if (resourcePaths.Length > 1)
            {
                throw new Exception($"Multiple resources ending with {resourceFileName} found: {string.Join(", ", resourcePaths)}");
            }

            return assembly.GetManifestResourceStream(resourcePaths[0]);
        }
    }
}
