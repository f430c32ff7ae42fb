/*
 * Holds shared error texts from the localization JSON: one for empty fields, one general message,
 * and a general message that offers a retry.
 */
using Newtonsoft.Json;

namespace BLEApp.CrossPlatform.Localization.Model.Error
{
    public class CommonErrorData
    {
        [JsonProperty(PropertyName = "fields_empty")]
        public string FieldsEmpty { get; set; }

        [JsonProperty(PropertyName = "general")]
        public string General { get; set; }
        
        [JsonProperty(PropertyName = "general_retry")]
        public string GeneralRetry { get; set; }
    }
}
