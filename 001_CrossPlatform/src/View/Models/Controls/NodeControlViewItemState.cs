/*
 * Nine control item states, numbered from zero; None is zero, so an unassigned value reads None.
 */
namespace BLEApp.CrossPlatform.View.Models.Controls
{
    public enum NodeControlViewItemState
    {
        None,
        Isolated,
        Normal,
        Inhibited,
        Uninhibited,
        InhibitedAndIsolated,
        Locked,
        Unlocked,
        Restored
    }
}
