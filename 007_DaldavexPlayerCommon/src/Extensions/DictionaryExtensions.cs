namespace Daldavex.Player.Common.Extensions;

public static class DictionaryExtensions
{
    /// <summary>
    /// True when both dictionaries hold the same keys with equal values; two nulls are equal, a
    /// null and a dictionary are not.
    /// </summary>
    public static bool IsEqualsTo<TKey, TValue>(this IDictionary<TKey, TValue>? source, IDictionary<TKey, TValue>? other)
    {
        if (ReferenceEquals(source, other))
        {
            return true;
        }

        if (source == null || other == null || source.Count != other.Count)
        {
            return false;
        }

        return source.All(pair => other.TryGetValue(pair.Key, out var value) && EqualityComparer<TValue>.Default.Equals(pair.Value, value));
    }
}
