/*
 * Lookup helpers for read-only dictionaries that never throw. A null dictionary, a missing or null
 * key, or a value that fails to parse all give back the caller's default.
 */
namespace Daldavex.Player.Application.Extensions;

public static class DictionaryExtensions
{
    public static TValue TryGetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue>? dictionary, TKey key, TValue defaultValue)
    {
        try
        {
            return dictionary == null ? defaultValue : dictionary.GetValueOrDefault(key, defaultValue);
        }
        catch
        {
            return defaultValue;
        }
    }

    public static bool TryGetBoolOrDefault<TKey>(this IReadOnlyDictionary<TKey, string>? dictionary, TKey key, bool defaultValue)
    {
        try
        {
            // bool.Parse accepts only true or false, ignoring case and surrounding spaces, so "1"
            // or "yes" falls back to defaultValue.
            return dictionary != null && dictionary.TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;
        }
        catch
        {
            return defaultValue;
        }
    }

    public static int TryGetIntOrDefault<TKey>(this IReadOnlyDictionary<TKey, string>? dictionary, TKey key, int defaultValue = 0)
    {
        try
        {
            // int.Parse uses the current culture, and an overflowing text such as "3000000000"
            // throws and gives defaultValue.
            return dictionary != null && dictionary.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        }
        catch
        {
            return defaultValue;
        }
    }
}
