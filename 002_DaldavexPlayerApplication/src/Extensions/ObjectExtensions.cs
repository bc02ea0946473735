/*
 * Flattens an object's public instance properties into a map from property name to ToString text,
 * using reflection. A null property value is stored as an empty string, never as null.
 */
using System.Reflection;

namespace Daldavex.Player.Application.Extensions;

public static class ObjectExtensions
{
    public static Dictionary<string, string?> ToDictionary(this object obj)
    {
        var dictionary = new Dictionary<string, string?>();

        foreach (var prop in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            var key = prop.Name;  
            var value = prop.GetValue(obj, null);  

            dictionary[key] = value?.ToString() ?? string.Empty;  
        }

        return dictionary;
    }
}
