/*
 * A view that exposes only the release notes text it displays.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Firmware
{
    using Mobile.Common.Application.Interfaces;

    public interface IFirmwareReleaseNotesView : IView
    {
        string Text { get; set; }
    }
}
