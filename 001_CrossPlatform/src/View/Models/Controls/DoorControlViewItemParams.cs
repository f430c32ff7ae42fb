/*
 * Parameters of a door control: its locked, unlocked and restored flags.
 */
namespace BLEApp.CrossPlatform.View.Models.Controls
{
    public class DoorControlViewItemParams
    {
        public bool Locked { get; set; }
        public bool Unlocked { get; set; }
        public bool Restored { get; set; }
    }
}
