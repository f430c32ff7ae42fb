namespace BLEApp.CrossPlatform.View.Models
{
    // Development settings the home view edits; HomeController hands a new one to each home view.
    public class DevelopmentSettings
    {
    }
}
