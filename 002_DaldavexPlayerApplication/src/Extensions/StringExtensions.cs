/*
 * String helpers for diacritic removal, XML and JSON round-tripping, and URI joining. The JSON
 * helpers go through the non-throwing TryDeserialize, so bad JSON yields null. The XML helpers let
 * XmlSerializer errors propagate.
 */
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Daldavex.Player.Application.Extensions;

public static class StringExtensions
{
    public static string RemoveDiacritics(this string text)
    {
        // Form D splits a letter such as é into e plus a combining accent. The loop drops the
        // accent as a non-spacing mark, so é becomes e.
        var normalizedString = text.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        foreach (var c in normalizedString)
        {
            var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
            if (unicodeCategory != UnicodeCategory.NonSpacingMark)
            {
                stringBuilder.Append(c);
            }
        }

        return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }

    public static string? GetValue(this string? value, string? defaultValue = null)
    {
        return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
    }

    public static T? DeserializeXml<T>(this string value) where T : class
    {
        var serializer = new XmlSerializer(typeof(T));

        using var reader = new StringReader(value);

        return (T?)serializer.Deserialize(reader)!;
    }

    public static string SerializeXml<T>(this T objectToSerialize)
    {
        var serializer = new XmlSerializer(objectToSerialize!.GetType());

        using var writer = new StringWriter();

        serializer.Serialize(writer, objectToSerialize);

        return writer.ToString();
    }

    public static Dictionary<string, string>? ToDictionary(this string value, JsonSerializerSettings? settings = null)
    {
        // Values are turned into text with ToString, so a JSON 5 gives "5" and true gives "True".
        var result = value.DeserializeJson<Dictionary<string, object>>(settings);

        // A JSON null value gives a null entry.
        return result?.ToDictionary(dictionary => dictionary.Key, dictionary => dictionary.Value?.ToString()!) ?? default;
    }

    public static T? DeserializeJson<T>(this string value, JsonSerializerSettings? settings = null) where T : class
    {
        return JsonSerializerExtensions.TryDeserialize<T>(value, settings);
    }

    public static string CombineUri(this string value, string param)
    {
        // All trailing slashes of value and leading slashes of param are trimmed, so "h//" and
        // "/api" give "h/api".
        return $"{value.TrimEnd(Convert.ToChar(@"/"))}/{param.TrimStart(Convert.ToChar(@"/"))}";
    }
}
