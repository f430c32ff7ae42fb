namespace BLEApp.CrossPlatform.View.Models.Controls
{
    // Only the state the user changed is set: isolate/restore or inhibit/uninhibit
    public class InputControlViewItemParams
    {
        /// <summary>
        /// Null marks a state the user did not change.
        /// </summary>
        public bool? Isolated { get; set; }
        public bool? Inhibited { get; set; }
    }
}
