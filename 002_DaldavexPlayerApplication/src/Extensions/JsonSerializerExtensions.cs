/*
 * Deserializes JSON with Newtonsoft.Json, using default settings when none are given. It returns
 * the type's default instead of throwing on any failure.
 */
using Newtonsoft.Json;

namespace Daldavex.Player.Application.Extensions;

public static class JsonSerializerExtensions
{
    public static TValue? TryDeserialize<TValue>(string json, JsonSerializerSettings? options = null)
    {
        try
        {
            options ??= new JsonSerializerSettings();
            return JsonConvert.DeserializeObject<TValue>(json,options);
        }
        catch
        {
            return default(TValue);
        }
    }
}
