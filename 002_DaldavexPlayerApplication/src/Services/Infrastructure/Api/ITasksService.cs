/*
 * Declares the task calls: fetching the tasks, updating a task by string id with a boolean result,
 * and fetching a signed URL for a task.
 */
using Daldavex.Player.Application.DTOs.Api.Tasks;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface ITasksService
{
    Task<TasksResponse> GetTasksAsync();
    Task<bool> UpdateTaskAsync(string taskId, UpdateTaskRequest request);
    Task<SignedUrlResponse> GetSignedUrlAsync(string taskId);
}
