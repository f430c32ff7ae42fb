// Stands in for the Android UtilsProvider (IUtils): timers, resources embedded in the app's assemblies, the app's
// strings, and files, which live under the root folder the caller gives instead of the app's Personal folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Application.Models;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Utils;

namespace BLEApp.Platform
{
    public class PlatformUtils : IUtils
    {
        // Time passes alike for every timer of the process: the services (singletons) keep the timers they made at the
        // first start when the app is started again
        private static readonly List<PlatformTimer> _timers = new List<PlatformTimer>();

        public PlatformUtils(string rootFolder)
        {
            RootFolder = rootFolder;
        }

        public string RootFolder { get; }

        #region Timers

        public ITimer CreateTimer()
        {
            return CreateTimer(0);
        }

        public ITimer CreateTimer(double intervalMilliseconds)
        {
            var timer = new PlatformTimer(intervalMilliseconds);

            lock (_timers)
            {
                _timers.Add(timer);
            }

            return timer;
        }

        // Lets the given time pass for every timer, so that a caller need not wait for it
        public void AdvanceTime(TimeSpan time)
        {
            PlatformTimer[] timers;

            lock (_timers)
            {
                timers = _timers.ToArray();
            }

            foreach (var timer in timers)
            {
                timer.Advance(time);
            }
        }

        #endregion

        #region Resources

        public string GetEmbeddedResourceString(string name)
        {
            return GetEmbeddedResourceString(typeof(ResourceLoader).Assembly, name);
        }

        public string GetEmbeddedResourceString(Assembly assembly, string name)
        {
            string str = string.Empty;

            try
            {
                str = ResourceLoader.GetEmbeddedResourceString(assembly, name);
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage(string.Format("Unable to get embedded resource {0}: {1}", name, ex.Message));
            }

            return str;
        }

        // The platform's string for a key is the key's own text
        public string GetLocalizedString(LocalizedStringKey key)
        {
            return key.ToString();
        }

        #endregion

        #region Files

        public bool FileExists(string foldername, string filename)
        {
            string path = GetFolder(foldername);

            return filename != null && File.Exists(Path.Combine(path, filename));
        }

        public void SaveFile(string foldername, string filename, byte[] data)
        {
            string path = GetFolder(foldername);
            Directory.CreateDirectory(path);

            File.WriteAllBytes(Path.Combine(path, filename), data);
        }

        public void SaveFile(string foldername, string filename, string data)
        {
            string path = GetFolder(foldername);
            Directory.CreateDirectory(path);

            File.WriteAllText(Path.Combine(path, filename), data);
        }

        public byte[] ReadFileAsBinary(string foldername, string filename)
        {
            return File.ReadAllBytes(Path.Combine(GetFolder(foldername), filename));
        }

        public string ReadFileAsText(string foldername, string filename)
        {
            return File.ReadAllText(Path.Combine(GetFolder(foldername), filename));
        }

        // A file path or a file: URI; null when there is no such file
        public byte[] ReadURIData(string URI)
        {
            string path = Uri.TryCreate(URI, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : URI;

            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        private string GetFolder(string foldername)
        {
            return string.IsNullOrEmpty(foldername) ? RootFolder : Path.Combine(RootFolder, foldername);
        }

        #endregion
    }
}
