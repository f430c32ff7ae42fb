using System;
using System.IO;
using BLEApp.Platform;
using Mobile.Common.Core;
using Xunit;

namespace BLEApp.Tests.Common
{
    // AppCore and the services are singletons of the process: the tests that use them share one stand-in platform
    // and run one after the other.
    [CollectionDefinition(Name)]
    public class AppCoreCollection : ICollectionFixture<AppCoreFixture>
    {
        public const string Name = "AppCore";
    }

    public class AppCoreFixture : IDisposable
    {
        public AppCoreFixture()
        {
            RootFolder = Path.Combine(Path.GetTempPath(), "BLEApp.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(RootFolder);

            Application = new PlatformApplication(RootFolder);
            NativeComponents = new PlatformNativeComponents(RootFolder);

            AppCore.Instance.Create(Application, NativeComponents, null);
        }

        public string RootFolder { get; }
        public PlatformApplication Application { get; }
        public PlatformUtils Utils => (PlatformUtils)Application.Utils;
        public PlatformNativeComponents NativeComponents { get; }

        public void Dispose()
        {
            Application.Close();
            Directory.Delete(RootFolder, true);
        }
    }
}
