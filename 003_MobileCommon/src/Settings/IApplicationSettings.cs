/*
 * Key-value settings contract with typed add, update and read overloads for bool, numeric, string,
 * DateTime and Guid values. A separate string-only set of methods handles secure values, and
 * secure entries are checked and removed with HasSecure and RemoveSecure.
 */
using System;

namespace Mobile.Common.Settings
{
    /// <summary>
    /// It has no access modifier, so the interface is internal to its assembly.
    /// </summary>
    interface IApplicationSettings
    {
        void AddSecureValue(string key, string value);
        void AddValue(string key, bool value);
        void AddValue(string key, decimal value);
        void AddValue(string key, long value);
        void AddValue(string key, string value);
        /// <summary>
        /// Overload choice follows the value's static type: AddValue(key, 5) binds to int, 5L to
        /// long, 5.0 to double, 5f to float and 5m to decimal.
        /// </summary>
        void AddValue(string key, int value);
        void AddValue(string key, float value);
        void AddValue(string key, DateTime value);
        void AddValue(string key, Guid value);
        void AddValue(string key, double value);
        void Clear();
        bool Contains(string key);
        string GetSecureValue(string key, string defaultValue = null);
        /// <summary>
        /// The defaultValue type also selects the overload, so GetValue(key, 0) reads an int while
        /// GetValue(key, 0L) reads a long.
        /// </summary>
        bool GetValue(string key, bool defaultValue);
        long GetValue(string key, long defaultValue);
        string GetValue(string key, string defaultValue);
        int GetValue(string key, int defaultValue);
        float GetValue(string key, float defaultValue);
        DateTime GetValue(string key, DateTime defaultValue);
        Guid GetValue(string key, Guid defaultValue);
        double GetValue(string key, double defaultValue);
        decimal GetValue(string key, decimal defaultValue);
        bool HasSecure(string key);
        void Remove(string key);
        void RemoveSecure(string key);
        void UpdateValue(string key, bool value);
        void UpdateValue(string key, decimal value);
        void UpdateValue(string key, long value);
        void UpdateValue(string key, string value);
        void UpdateValue(string key, int value);
        void UpdateValue(string key, float value);
        void UpdateValue(string key, DateTime value);
        void UpdateValue(string key, Guid value);
        void UpdateValue(string key, double value);
    }

}
