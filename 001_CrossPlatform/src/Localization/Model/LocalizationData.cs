/*
 * Root of the localization JSON: each property maps one top-level key (dialog, error, home,
 * settings) to its section model through Newtonsoft.Json. A key missing from the file leaves its
 * property null.
 */
using Newtonsoft.Json;

using BLEApp.CrossPlatform.Localization.Model.Dialog;
using BLEApp.CrossPlatform.Localization.Model.Error;
using BLEApp.CrossPlatform.Localization.Model.Home;
using BLEApp.CrossPlatform.Localization.Model.Settings;

namespace BLEApp.CrossPlatform.Localization.Model
{
  public class LocalizationData
  {
    [JsonProperty(PropertyName = "dialog")]
    public DialogData Dialog { get; set; }

    [JsonProperty(PropertyName = "error")]
    public CommonErrorData Error { get; set; }

    [JsonProperty(PropertyName = "home")]
    public HomeData Home { get; set; }

    [JsonProperty(PropertyName = "settings")]
    public SettingsData Settings { get; set; }
  }
}
