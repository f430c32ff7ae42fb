using System;
using Mobile.Common.Services.Sockets;
using Newtonsoft.Json;

namespace Mobile.Common.Utils
{
    public static class DataConvertor
    {
        /// <summary>
        /// Reads an object from JSON; formatter, when given, is the date format of the JSON's dates.
        /// Returns the type's default when the text is empty or is not JSON of that type.
        /// </summary>
        public static T ObjectFromJsonString<T>(string json, string formatter = null)
        {
            T result = default(T);

            if (string.IsNullOrEmpty(json))
            {
                return result;
            }

            var settings = new JsonSerializerSettings();
            if (!string.IsNullOrEmpty(formatter))
            {
                // Without a formatter, Json.NET's own date handling applies.
                settings.DateFormatString = formatter;
            }

            try
            {
                // Only JsonException is caught; other exceptions from deserializing reach the
                // caller. An invalid text and a missing one both give default, null for reference
                // types.
                result = JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (JsonException ex)
            {
                NetLogger.LogMessage($"DataConvertor::ObjectFromJsonString() -> unable to read {typeof(T).Name}: {ex.Message}");
            }

            return result;
        }
    }
}
