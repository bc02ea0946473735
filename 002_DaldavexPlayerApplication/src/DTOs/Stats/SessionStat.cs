/*
 * Session summary with a date, a duration, an interaction count and a list of typed detail events.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Daldavex.Player.Application.DTOs.Stats;

public class SessionStat
{
    public string? Date { get; set; }
    public int Duration { get; set; }
    public int DaldavexInteractions { get; set; }
    /// <summary>
    /// Starts as an empty collection, so consumers can enumerate it without a null check.
    /// </summary>
    public IEnumerable<SessionStatDetail> Details { get; set; } = [];
}

public class SessionStatDetail
{
    public required string Type { get; set; }
    public required string Parameter { get; set; }
    public required string Date { get; set; }
}
