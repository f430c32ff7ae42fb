/*
 * UI languages; None is the default 0, ahead of the four languages.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum Language
    {
        None = 0,
        English,
        French,
        Spanish,
        Chinese
    }
}
