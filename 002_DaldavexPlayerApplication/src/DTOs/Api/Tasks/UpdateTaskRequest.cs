/*
 * Carries an integer task state fixed at construction and an optional result message that can be
 * set later.
 */
namespace Daldavex.Player.Application.DTOs.Api.Tasks;

public class UpdateTaskRequest(int taskState)
{
    public int TaskState { get; } = taskState;
    public string? ResultMessage { get; set; }
}
