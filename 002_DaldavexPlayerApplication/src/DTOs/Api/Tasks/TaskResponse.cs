/*
 * Describes one task by id, an operation name and string key-value parameters, all nullable.
 */
namespace Daldavex.Player.Application.DTOs.Api.Tasks;

public class TaskResponse
{
    public string? TaskId { get; set; }
    public string? Operation { get; set; }
    public Dictionary<string, string>? Params { get; set; }
}
