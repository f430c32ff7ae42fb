/*
 * Stores application settings as string key-value pairs in one JSON file, with a second map for
 * values that are encrypted before storage. Every read loads and parses the whole file, and every
 * write loads it, changes it and saves it back, all under one lock. Typed overloads turn each
 * value into an invariant-culture string on write and parse it back on read. The plain and secure
 * maps are separate, so Clear, Contains and Remove never touch secure entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.DataProtection;
using Mobile.Common.Core;
using Mobile.Common.Utils;
using Newtonsoft.Json;

namespace Mobile.Common.Settings
{
    /// <summary>
    /// Settings kept in one JSON file in the platform's file folder (IUtils files); every read loads the file and
    /// every change writes it. Secure values are kept apart from the plain ones, encrypted by ASP.NET Core data protection
    /// (its keys lie in the user's profile, not beside the file).
    /// </summary>
    internal class ApplicationSettings : IApplicationSettings
    {
        private const string SettingsFolder = "";
        private const string SettingsFileName = "settings.json";

        /// <summary>
        /// Guards the load-change-save cycle so that two concurrent changes cannot both read the
        /// old file and lose one edit. It only covers this instance, so a second
        /// ApplicationSettings on the same file would not be serialized with it.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Data protection only unprotects a payload with a protector built from the same
        /// application name and purpose, so changing either string makes stored secure values
        /// unreadable.
        /// </summary>
        private readonly IDataProtector _protector = DataProtectionProvider.Create("Mobile.Common").CreateProtector("Mobile.Common.Settings");

        private class SettingsData
        {
            [JsonProperty(PropertyName = "values")]
            public Dictionary<string, string> Values = new Dictionary<string, string>();

            [JsonProperty(PropertyName = "secure_values")]
            public Dictionary<string, string> SecureValues = new Dictionary<string, string>();
        }

        #region File

        /// <summary>
        /// Falls back to an empty SettingsData when the file is absent or deserializes to null, so
        /// callers never get null. It takes no lock itself, and every caller holds _lock around it.
        /// </summary>
        private SettingsData Load()
        {
            SettingsData data = null;

            if (AppCore.Utils.FileExists(SettingsFolder, SettingsFileName))
            {
                data = DataConvertor.ObjectFromJsonString<SettingsData>(AppCore.Utils.ReadFileAsText(SettingsFolder, SettingsFileName));
            }

            return data ?? new SettingsData();
        }

        /// <summary>
        /// Rewrites the whole file on every change, indented, even when the change alters nothing,
        /// such as removing a key that is not there.
        /// </summary>
        private void Change(Action<SettingsData> change)
        {
            lock (_lock)
            {
                var data = Load();
                change(data);
                AppCore.Utils.SaveFile(SettingsFolder, SettingsFileName, JsonConvert.SerializeObject(data, Formatting.Indented));
            }
        }

        private void SetValue(string key, string value)
        {
            Change(data => data.Values[key] = value);
        }

        /// <summary>
        /// parse runs only for a key that is present, so a missing key returns defaultValue
        /// unparsed. A stored text that does not parse throws instead of falling back; for example,
        /// "abc" read as int makes int.Parse throw FormatException.
        /// </summary>
        private T GetValue<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (_lock)
            {
                return Load().Values.TryGetValue(key, out var value) ? parse(value) : defaultValue;
            }
        }

        #endregion

        #region IApplicationSettings

        /// <summary>
        /// Only the protected string is written to disk. The key lives in SecureValues, so the
        /// plain GetValue, Contains and Remove cannot see it.
        /// </summary>
        public void AddSecureValue(string key, string value) => Change(data => data.SecureValues[key] = _protector.Protect(value));
        public void AddValue(string key, bool value) => SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        public void AddValue(string key, decimal value) => SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        public void AddValue(string key, long value) => SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        public void AddValue(string key, string value) => SetValue(key, value);
        public void AddValue(string key, int value) => SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        /// <summary>
        /// "R" writes enough digits for float.Parse to give back the exact same value, so a stored
        /// float survives a save and reload unchanged.
        /// </summary>
        public void AddValue(string key, float value) => SetValue(key, value.ToString("R", CultureInfo.InvariantCulture));
        /// <summary>
        /// The "o" round-trip format keeps the DateTimeKind. Because the matching read uses
        /// RoundtripKind, a UTC value comes back as UTC rather than being converted to local time.
        /// </summary>
        public void AddValue(string key, DateTime value) => SetValue(key, value.ToString("o", CultureInfo.InvariantCulture));
        public void AddValue(string key, Guid value) => SetValue(key, value.ToString());
        public void AddValue(string key, double value) => SetValue(key, value.ToString("R", CultureInfo.InvariantCulture));

        /// <summary>
        /// Empties only the plain map, so secure values survive Clear.
        /// </summary>
        public void Clear() => Change(data => data.Values.Clear());

        /// <summary>
        /// The lambda ignores the stored text, so any present plain key gives true without parsing.
        /// Secure keys are checked with HasSecure instead.
        /// </summary>
        public bool Contains(string key) => GetValue(key, false, value => true);

        public string GetSecureValue(string key, string defaultValue = null)
        {
            lock (_lock)
            {
                // Unprotect throws if the payload was protected under other keys or another
                // purpose; it does not return defaultValue in that case.
                return Load().SecureValues.TryGetValue(key, out var value) ? _protector.Unprotect(value) : defaultValue;
            }
        }

        /// <summary>
        /// bool.Parse accepts "True" and "False", which is what bool.ToString writes.
        /// </summary>
        public bool GetValue(string key, bool defaultValue) => GetValue(key, defaultValue, value => bool.Parse(value));
        public long GetValue(string key, long defaultValue) => GetValue(key, defaultValue, value => long.Parse(value, CultureInfo.InvariantCulture));
        public string GetValue(string key, string defaultValue) => GetValue(key, defaultValue, value => value);
        public int GetValue(string key, int defaultValue) => GetValue(key, defaultValue, value => int.Parse(value, CultureInfo.InvariantCulture));
        public float GetValue(string key, float defaultValue) => GetValue(key, defaultValue, value => float.Parse(value, CultureInfo.InvariantCulture));
        public DateTime GetValue(string key, DateTime defaultValue) => GetValue(key, defaultValue, value => DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        public Guid GetValue(string key, Guid defaultValue) => GetValue(key, defaultValue, value => Guid.Parse(value));
        public double GetValue(string key, double defaultValue) => GetValue(key, defaultValue, value => double.Parse(value, CultureInfo.InvariantCulture));
        public decimal GetValue(string key, decimal defaultValue) => GetValue(key, defaultValue, value => decimal.Parse(value, CultureInfo.InvariantCulture));

        public bool HasSecure(string key)
        {
            lock (_lock)
            {
                return Load().SecureValues.ContainsKey(key);
            }
        }

        public void Remove(string key) => Change(data => data.Values.Remove(key));
        public void RemoveSecure(string key) => Change(data => data.SecureValues.Remove(key));

        /// <summary>
        /// Each UpdateValue does exactly what AddValue does: it overwrites through the dictionary
        /// indexer and does not require the key to exist.
        /// </summary>
        public void UpdateValue(string key, bool value) => AddValue(key, value);
        public void UpdateValue(string key, decimal value) => AddValue(key, value);
        public void UpdateValue(string key, long value) => AddValue(key, value);
        public void UpdateValue(string key, string value) => AddValue(key, value);
        public void UpdateValue(string key, int value) => AddValue(key, value);
        public void UpdateValue(string key, float value) => AddValue(key, value);
        public void UpdateValue(string key, DateTime value) => AddValue(key, value);
        public void UpdateValue(string key, Guid value) => AddValue(key, value);
        public void UpdateValue(string key, double value) => AddValue(key, value);

        #endregion
    }
}
