/*
 * Loads the English localization strings and the localized error texts from two JSON files
 * embedded in this assembly, once, when the singleton is created. Both resources are read before
 * either is parsed. An exception from reading or parsing escapes the private constructor and
 * surfaces as a type initialization failure on first use of Instance.
 */
using System.Reflection;

using Mobile.Common.Core;
using Mobile.Common.Utils;

using BLEApp.CrossPlatform.Localization.Model;

namespace BLEApp.CrossPlatform.Localization
{
  public class LocalizationProvider
  {
    private static readonly string _localizationFile = $"localization_en.json";
    private static readonly string _errorsFile = $"errors_en.json";

    private static readonly LocalizationProvider _instance = new LocalizationProvider();

    public static LocalizationProvider Instance
    {
      get { return _instance; }
    }

    private LocalizationProvider()
    {
      // The files are looked up in the assembly that contains this type, so they must be embedded
      // in this same project.
      Assembly assembly = typeof(LocalizationProvider).GetTypeInfo().Assembly;

      /* Load localization */
      string localizationResource = AppCore.Instance.Application.Utils.GetEmbeddedResourceString(assembly, _localizationFile);
      string localizedErrorsResource = AppCore.Instance.Application.Utils.GetEmbeddedResourceString(assembly, _errorsFile);

      Localization = DataConvertor.ObjectFromJsonString<LocalizationData>(localizationResource);
      LocalizedErrors = DataConvertor.ObjectFromJsonString<LocalizedErrors>(localizedErrorsResource);
    }

    public LocalizationData Localization { get; private set; }
    public LocalizedErrors LocalizedErrors { get; private set; }
  }
}
