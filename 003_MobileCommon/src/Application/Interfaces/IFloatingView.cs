/*
 * A view that adds view-clicked and close-clicked events to IView.
 */
using System;

namespace Mobile.Common.Application.Interfaces
{
    public interface IFloatingView : IView
    {
        event EventHandler OnViewClicked;
        event EventHandler OnCloseClicked;
    }
}
