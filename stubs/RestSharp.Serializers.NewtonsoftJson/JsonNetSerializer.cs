// Stand-in for the NuGet package RestSharp.Serializers.NewtonsoftJson: the served 108.0.3 build throws
// TypeLoadException with RestSharp 114, so this project carries its own. Written for this project from
// its caller (004's ApiRestClient, which hands RestSharp a JsonNetSerializer with its own settings);
// it holds only what that caller uses.
using Newtonsoft.Json;

namespace RestSharp.Serializers.NewtonsoftJson;

/// <summary>
/// RestSharp 114 serializer that writes request bodies and reads JSON responses with Newtonsoft.Json,
/// using the settings it is given for both directions.
/// </summary>
public class JsonNetSerializer(JsonSerializerSettings settings) : IRestSerializer, ISerializer, IDeserializer
{
    public ContentType ContentType { get; set; } = ContentType.Json;

    public ISerializer Serializer => this;

    public IDeserializer Deserializer => this;

    public string[] AcceptedContentTypes => ContentType.JsonAccept;

    // application/json, text/json and the +json media types such as application/problem+json.
    public SupportsContentType SupportsContentType =>
        contentType => contentType.Value.Contains("json", StringComparison.OrdinalIgnoreCase);

    public DataFormat DataFormat => DataFormat.Json;

    public string? Serialize(object? obj) => obj == null ? null : JsonConvert.SerializeObject(obj, settings);

    public string? Serialize(Parameter parameter) => Serialize(parameter.Value);

    public T? Deserialize<T>(RestResponse response) =>
        response.Content == null ? default : JsonConvert.DeserializeObject<T>(response.Content, settings);
}
