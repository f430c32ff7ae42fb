/*
 * Offers static shortcuts to the localization sections and the localized error table held by the
 * LocalizationProvider singleton. Each getter reads through the singleton on every call, so the
 * embedded JSON is loaded no later than the first access.
 */
using BLEApp.CrossPlatform.Localization.Model;
using BLEApp.CrossPlatform.Localization.Model.Dialog;
using BLEApp.CrossPlatform.Localization.Model.Error;
using BLEApp.CrossPlatform.Localization.Model.Home;
using BLEApp.CrossPlatform.Localization.Model.Settings;

namespace BLEApp.CrossPlatform.Localization
{
  public abstract class LocalizationHelper
  {
    public static DialogData Dialog { get { return LocalizationProvider.Instance.Localization.Dialog; } }
    public static CommonErrorData Error { get { return LocalizationProvider.Instance.Localization.Error; } }
    public static HomeData Home { get { return LocalizationProvider.Instance.Localization.Home; } }
    public static SettingsData Settings { get { return LocalizationProvider.Instance.Localization.Settings; } }

    public static LocalizedErrors LocalizedErrors { get { return LocalizationProvider.Instance.LocalizedErrors; } }
  }
}
