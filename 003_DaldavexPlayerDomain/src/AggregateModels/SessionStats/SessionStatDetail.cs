/*
 * A single session event. When written with System.Text.Json, the attributes emit the lowercase
 * names "type", "param" and "date".
 */
using System.Text.Json.Serialization;

namespace Daldavex.Player.Domain.AggregateModels.SessionStats;

public class SessionStatDetail
{
    public SessionStatDetail (string type, string parameter, string date)
    {
        Type = type;
        Parameter = parameter;
        Date = date;
    }

    [JsonPropertyName ("type")] public string Type { get; set; }

    [JsonPropertyName ("param")] public string Parameter { get; set; }

    [JsonPropertyName ("date")] public string Date { get; set; }
}
