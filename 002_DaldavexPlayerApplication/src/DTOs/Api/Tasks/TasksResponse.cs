/*
 * Groups task entries under a version string; Tasks starts as an empty sequence, not null.
 */
namespace Daldavex.Player.Application.DTOs.Api.Tasks;

public class TasksResponse
{
    public string? Version { get; set; }
    public IEnumerable<TaskResponse> Tasks { get; set; } = [];

}
