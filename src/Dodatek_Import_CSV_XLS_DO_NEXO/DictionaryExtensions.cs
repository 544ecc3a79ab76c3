/*
 * Adds a dictionary lookup that returns the stored value for a key, or the given fallback (the
 * type default if omitted) when the key is absent.
 */
using System.Collections.Generic;

namespace Nexo_Import_Towarow_XLS
{
    internal static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default)
        {
            return dict.TryGetValue(key, out TValue value) ? value : defaultValue;
        }
    }
}
