/*
 * Mediator request to run a task. It can be built from an API TaskResponse, whose parameter
 * dictionary is used as it is, or from a Pns TaskRequest, whose parameters arrive as JSON text.
 */
using Daldavex.Player.Application.DTOs.Api.Tasks;
using Daldavex.Player.Application.DTOs.Pns;
using Daldavex.Player.Application.Extensions;
using Mediator;

namespace Daldavex.Player.Application.Commands.Tasks;

public class ProcessTaskCommand : IRequest
{
    public ProcessTaskCommand(TaskResponse task)
    {
        TaskId = task.TaskId;
        Operation = task.Operation;
        Params = task.Params;
    }

    public ProcessTaskCommand(TaskRequest task)
    {
        TaskId = task.TaskId;
        Operation = task.Operation;
        // A null JSON string leaves Params null; otherwise the text is deserialized into a
        // string-to-string dictionary.
        Params = task.Params?.DeserializeJson<Dictionary<string,string>>();
    }

    public string TaskId { get; }
    public string Operation { get; }
    public Dictionary<string, string>? Params { get; }
}
