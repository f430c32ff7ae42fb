// Stands in for the Android app's start (LaunchActivity and AppService of 002_BLEAppDroid): creates the platform
// stand-ins, hands them to AppCore, launches the app on the UI thread and raises OnLaunched, as the app did. The
// program and the tests start the app through it alike.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using BLEApp.CrossPlatform;
using BLEApp.CrossPlatform.Model.Session;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Core;

namespace BLEApp.Platform
{
    public class PlatformHost
    {
        private PlatformHost(string rootFolder)
        {
            RootFolder = rootFolder;
            Directory.CreateDirectory(rootFolder);

            Application = new PlatformApplication(rootFolder);
            Scene = new PlatformScene();
            Dialog = new PlatformDialog(Application);
            Application.Scene = Scene;
            Application.Dialog = Dialog;
            NativeComponents = new PlatformNativeComponents(rootFolder);
        }

        public string RootFolder { get; }
        public PlatformApplication Application { get; }
        public PlatformScene Scene { get; }
        public PlatformDialog Dialog { get; }
        public PlatformUtils Utils => (PlatformUtils)Application.Utils;
        public PlatformNativeComponents NativeComponents { get; }
        public SimulatedBTManager BluetoothManager => (SimulatedBTManager)NativeComponents.BluetoothManager;

        // The view on top of the stack
        public IView Top => Scene.Top;

        // Starts the app with its files (settings, database) under the root folder; the log, when given, gets each
        // view pushed or popped, each dialog and each exception of the UI thread
        public static PlatformHost Start(string rootFolder, TextWriter log = null)
        {
            var host = new PlatformHost(rootFolder);

            if (log != null)
            {
                host.Scene.OnViewPushed += (sender, view) => log.WriteLine("push " + view);
                host.Scene.OnViewPopped += (sender, view) => log.WriteLine("pop  " + view);
                host.Dialog.OnDialogShown += (sender, dialog) => log.WriteLine($"dialog {dialog.Title}: {dialog.Message}");
                host.Dialog.OnDialogUpdated += (sender, dialog) => log.WriteLine($"dialog {dialog.Title}: {dialog.Message}");
                host.Application.OnError += (sender, ex) => log.WriteLine("error " + ex);
            }

            AppCore.Instance.Create(host.Application, host.NativeComponents, ControllerMediator.Instance);

            host.Application.RunOnUIThread(async () =>
            {
                await ControllerMediator.Instance.LaunchApp();
                host.Application.RaiseOnLaunched();
            });
            host.WaitForUIThread();

            return host;
        }

        // The app ends: the device session ends with it, so that ControllerMediator forgets it, and the UI thread stops
        public void Stop()
        {
            Application.RunOnUIThread(() =>
            {
                if (DeviceSessionInfo.IsDeviceUserLoggedIn)
                {
                    DeviceSessionInfo.Reset();
                }
            });
            WaitForUIThread();
            Application.Close();
        }

        // The topmost view of that interface: pushed, shown over a screen, or floating
        public TView Find<TView>() where TView : class, IView
        {
            return Scene.Views.AsEnumerable().Reverse()
                .Concat(Scene.ShownViews.AsEnumerable().Reverse())
                .Concat(Scene.FloatingViews)
                .OfType<TView>()
                .FirstOrDefault();
        }

        // The screen raises the view's event on the UI thread; returns once the UI thread has handled it
        public void Raise(object view, string eventName, object argument = null)
        {
            Application.RunOnUIThread(() => PlatformView.Of(view).Raise(eventName, argument));
            WaitForUIThread();
        }

        public void WaitForUIThread()
        {
            Application.WaitForUIThread();
        }

        // Waits for work that goes on off the UI thread (delays, the simulated controller, HTTP); true once the
        // condition holds
        public bool WaitUntil(Func<bool> condition, int timeoutMilliseconds = 10000)
        {
            var stopwatch = Stopwatch.StartNew();

            while (true)
            {
                WaitForUIThread();
                if (condition())
                {
                    return true;
                }

                if (stopwatch.ElapsedMilliseconds > timeoutMilliseconds)
                {
                    return false;
                }

                Thread.Sleep(10);
            }
        }
    }
}
