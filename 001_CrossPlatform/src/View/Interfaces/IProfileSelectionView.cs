/*
 * Profile choice screen with one click event for each profile button.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
	using Mobile.Common.Application.Interfaces;
    using System;
    public interface IProfileSelectionView : IView
    {
        event EventHandler OnBluetoothProfileButtonClicked;
        event EventHandler OnBrireliaProfileButtonClicked;
    }
}
