/*
 * Parameters of an output control: whether the output is activated.
 */
namespace BLEApp.CrossPlatform.View.Models.Controls
{
    public class OutputControlViewItemParams
    {
        public bool Activated { get; set; }
    }
}
