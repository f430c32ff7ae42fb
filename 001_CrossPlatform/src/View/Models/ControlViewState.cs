namespace BLEApp.CrossPlatform.View.Models
{
    /// <summary>
    /// Per-view control state. A new instance has nothing pending, because bool defaults to false.
    /// </summary>
    public class ControlViewState
    {
        // True while a requested state change (e.g. arming) is still pending on the device
        public bool PendingSelectorState { get; set; }
    }
}
