/*
 * Holds login error texts keyed by integer code, read from the "login" JSON object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BLEApp.CrossPlatform.Localization.Model
{
    public class LocalizedErrors
    {
        /// <summary>
        /// Json.NET parses the JSON object's property names into the int keys.
        /// </summary>
        [JsonProperty(PropertyName = "login")]
        public Dictionary<int, string> Login { get; set; }
    }
}
