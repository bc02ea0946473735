/*
 * An immutable session summary holding session id and date strings plus an integer duration and
 * interaction count, all set only through the constructor.
 */
namespace Daldavex.Player.Application.DTOs.Api.Stats;

public class SessionStatRequest(
    string sessionId,
    string date,
    int duration,
    int daldavexInteractions)
{
    public string SessionId { get; } = sessionId;
    public string Date { get; } = date;
    public int Duration { get; } = duration;
    public int DaldavexInteractions { get; } = daldavexInteractions;
}
