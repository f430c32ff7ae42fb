/*
 * Base view contract: a KeepScreenOn flag plus load, back-button and destroyed events.
 */
using System;

namespace Mobile.Common.Application.Interfaces
{
    public interface IView
    {
        bool KeepScreenOn { get; set; }

        event EventHandler OnDidLoad;
        event EventHandler OnBackButtonClicked;
        event EventHandler OnDestroyed;
    }
}
