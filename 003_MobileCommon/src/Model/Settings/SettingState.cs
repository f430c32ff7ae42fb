/*
 * Three-state setting: None is 0 and the enum's default, followed by On and Off.
 */
namespace Mobile.Common.Model.Settings
{
	public enum SettingState
	{
        None,
        On,
        Off
    }
}
