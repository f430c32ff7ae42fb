/*
 * Lists the outcomes a dialog can resolve to; NONE is 0, so it is the enum's default value.
 */
namespace Mobile.Common.Application.Interfaces
{
    public enum DialogResult
    {
        NONE,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        YesConfigureNow,
        NoThanks,
        DisablePin,
        DisableTouch,
        End,
        Send,
        DontSend,
        Reboot,
        DontAllow,
        Upload
    }
}
