/*
 * Two column positions; LeftColumn is zero and therefore the default value.
 */
namespace BLEApp.CrossPlatform.View.Models.Controls
{
    public enum ControlPosition
    {
        LeftColumn,
        RightColumn
    }
}
