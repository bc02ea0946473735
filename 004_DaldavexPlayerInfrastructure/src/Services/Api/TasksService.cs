/*
 * Lists the device's tasks from v2/tasks. It updates one task by PUT to the task's id path and
 * reads the reply as a bool, and it gets a signed URL with a GET on that same id path.
 */
using Daldavex.Player.Application.DTOs.Api.Tasks;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class TasksService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), ITasksService
{
    private new const string BaseUrl = "v2/tasks";
    
    public async Task<TasksResponse> GetTasksAsync()
    {
        var response = await ExecuteGetAsync<TasksResponse>("/");
        return response;
    }

    public async Task<bool> UpdateTaskAsync(string taskId, UpdateTaskRequest request)
    {
        var response = await ExecutePutAsync<UpdateTaskRequest, bool>(taskId, request);
        return response;
    }

    public async Task<SignedUrlResponse> GetSignedUrlAsync(string taskId)
    {
        var response = await ExecuteGetAsync<SignedUrlResponse>(taskId);
        return response;
    }
}
