/*
 * Localization section listing the offered languages and the default language.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Mobile.Common.Model.Config
{
    public class LocalizationConfig : ModelNotifier<LocalizationConfig>
    {
        [JsonProperty(PropertyName = "languages")]
        public List<string> Languages = new List<string>();

        [JsonProperty(PropertyName = "default")]
        public string Default;

        /// <summary>
        /// Compares Languages as sets, ignoring order and duplicates: [en, de] equals [de, en, en],
        /// but adding fr on either side makes them differ. Default must match exactly.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            var config = obj as LocalizationConfig;

            if (config != null)
            {
                var newLanguages = Languages.Except(config.Languages).ToList();
                var unchangedLanguages = config.Languages.Except(Languages).ToList();
                equals = newLanguages.Any() == false && unchangedLanguages.Any() == false && Default == config.Default;
            }

            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
