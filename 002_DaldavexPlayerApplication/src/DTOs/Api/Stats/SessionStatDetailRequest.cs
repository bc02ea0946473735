/*
 * An immutable session detail entry holding a session id, type, parameter and date, all kept as
 * strings and set only through the constructor.
 */
namespace Daldavex.Player.Application.DTOs.Api.Stats;

public class SessionStatDetailRequest(
    string sessionId,
    string type,
    string parameter,
    string date)
{
    public string SessionId { get; } = sessionId;
    public string Type { get; } = type;
    public string Parameter { get; } = parameter;
    public string Date { get; } = date;
}
