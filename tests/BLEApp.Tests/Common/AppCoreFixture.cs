using System;
using System.IO;
using BLEApp.Platform;
using Xunit;

namespace BLEApp.Tests.Common
{
    // AppCore, ControllerMediator and the services are singletons of the process: every test that starts or drives the
    // app belongs to this one collection ([Collection(AppCoreCollection.Name)]), and its tests run one after the other.
    [CollectionDefinition(Name)]
    public class AppCoreCollection : ICollectionFixture<AppCoreFixture>
    {
        public const string Name = "AppCore";
    }

    // The app is started once for the collection the way Program starts it (PlatformHost.Start). A test that needs the
    // app as launched calls Restart(): the running start is stopped (its device session, if any, is logged out on its
    // UI thread, so ControllerMediator forgets it) and the app starts again with new stand-ins (Application, Scene,
    // Dialog, Utils, NativeComponents with a new SimulatedBTManager) in a new root folder, so with no settings and
    // an empty database: splash, then home with profile selection on top. What a fresh start cannot renew:
    // - singletons keep their own state (S1000Controller, BrireliaSiteService, DeviceConfigService, InactivityService
    //   with its timer; PlatformUtils.AdvanceTime passes time for every timer of the process);
    // - controllers of earlier starts stay subscribed to those singletons' events (HomeController adds handlers it
    //   never removes). They act on their own old views, but a dialog they show goes to the current Dialog: count
    //   the dialogs shown from your own action on (Dialog.Shown after the count taken before it).
    // Host.Raise(view, "Event") raises a view's event on the UI thread and waits until the UI thread is idle;
    // Host.WaitUntil(condition) waits for work that goes on off the UI thread.
    public class AppCoreFixture : IDisposable
    {
        /// <summary>
        /// The folder name is unique per fixture. Each start gets its own numbered subfolder, so no
        /// settings or database carry over between starts.
        /// </summary>
        private readonly string _baseFolder = Path.Combine(Path.GetTempPath(), "BLEApp.Tests." + Guid.NewGuid().ToString("N"));
        private int _starts;

        public AppCoreFixture()
        {
            // The app is started once here, so tests that never call Restart still find a running
            // start.
            Restart();
        }

        public PlatformHost Host { get; private set; }
        public string RootFolder => Host.RootFolder;
        public PlatformApplication Application => Host.Application;
        public PlatformUtils Utils => Host.Utils;
        public PlatformNativeComponents NativeComponents => Host.NativeComponents;

        // A fresh start of the app; the log gets each view pushed or popped and each dialog shown
        public PlatformHost Restart(TextWriter log = null)
        {
            // Host is null only on the first call, from the constructor.
            Host?.Stop();
            _starts++;
            // Starts are numbered from 1, and each number names that start's root folder.
            Host = PlatformHost.Start(Path.Combine(_baseFolder, _starts.ToString()), log);

            return Host;
        }

        public void Dispose()
        {
            Host.Stop();
            // The whole base folder, with every start's subfolder, is deleted recursively after
            // the last start stops.
            Directory.Delete(_baseFolder, true);
        }
    }
}
