using BLEApp.CrossPlatform.Model.Device;

namespace BLEApp.CrossPlatform.View.Models.Boards
{
    /// <summary>
    /// Describes one board by its type, its slot and its current status.
    /// </summary>
    public class BoardParams
    {
        public BoardType Board { get; set; }

        // The controller or expansion slot the board sits in
        public S1000DeviceType ExpansionSlot { get; set; }

        public BoardStatus Status { get; set; }
    }
}
