/*
 * Wraps a same-named cache class in the global namespace behind typed overloads. Generic overloads
 * box to object and delegate to the object versions, and TimeSpan expirations become an absolute
 * UTC DateTime before reaching the underlying Set.
 */
using System;

namespace RaltaDor.IceNet.Sdk.Utils
{
    public static class MemoryCacheUtils
    {
        public static void SetValue(string key, object value)
        {
            // The global:: qualifier is needed because an unqualified MemoryCacheUtils here would
            // resolve to this wrapper class.
            global::MemoryCacheUtils.Set(key, value);
        }

        public static void SetValue<T>(string key, T value)
        {
            SetValue(key, (object)value);
        }

        public static void SetValue(string key, object value, DateTime expiration)
        {
            global::MemoryCacheUtils.Set(key, value, expiration);
        }

        public static void SetValue<T>(string key, T value, DateTime expiration)
        {
            SetValue(key, (object)value, expiration);
        }

        public static void SetValue(string key, object value, TimeSpan expiration)
        {
            // Relative expiry is anchored to UTC now, e.g. five minutes at 12:00 UTC gives 12:05
            // UTC.
            SetValue(key, value, DateTime.UtcNow.Add(expiration));
        }

        public static void SetValue<T>(string key, T value, TimeSpan expiration)
        {
            SetValue(key, (object)value, DateTime.UtcNow.Add(expiration));
        }

        public static void RemoveValue(string key)
        {
            global::MemoryCacheUtils.Remove(key);
        }

        public static bool TryGetValue(string key, out object value)
        {
            return global::MemoryCacheUtils.TryGet(key, out value);
        }

        public static bool TryGetValue<T>(string key, out T value)
        {
            // Set first so a miss or type mismatch still leaves default(T).
            value = default(T);
            object val;
            // The is-test fails for a stored null, so null reads as a miss.
            if (TryGetValue(key, out val) && val is T)
            {
                value = (T)val;
                return true;
            }
            return false;
        }

        public static void Clear()
        {
            global::MemoryCacheUtils.Reset();
        }
    }
}
