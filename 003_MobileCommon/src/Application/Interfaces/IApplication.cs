/*
 * Gives access to the scene, dialog, utility and system services, lifecycle events, running work
 * on the UI thread, setting foreground state and closing the app.
 */
using System;

namespace Mobile.Common.Application.Interfaces
{
    public interface IApplication
    {
        IScene Scene { get; }
        IDialog Dialog { get; }
        IUtils Utils { get; }
        ISystem System { get; }

        event EventHandler OnLaunched;
        event EventHandler OnEnteredForeground;
        event EventHandler OnEnteredBackground;
        event EventHandler OnUserActivityAppeared;

        void RunOnUIThread(Action action);
        void SetAppState(bool isForegraund);
        void Close();
    }
}
