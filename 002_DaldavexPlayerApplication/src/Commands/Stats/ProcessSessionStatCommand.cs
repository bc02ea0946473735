/*
 * Wraps a raw message as a request, parsing its string form as JSON into a SessionStat when
 * constructed; a null message leaves Stat null.
 */
namespace Daldavex.Player.Application.Commands.Stats;

using DTOs.Stats;
using Extensions;
using Mediator;

public class ProcessSessionStatCommand : IRequest
{
    public ProcessSessionStatCommand(object message)
    {
        Stat = message?.ToString()?.DeserializeJson<SessionStat>();
    }

    public SessionStat Stat { get; }
}
