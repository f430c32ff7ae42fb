/*
 * Parameters of an area control: whether the area is armed.
 */
namespace BLEApp.CrossPlatform.View.Models.Controls
{
    public class AreaControlViewItemParams
    {
        public bool Armed { get; set; }
    }
}
