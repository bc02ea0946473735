/*
 * Reads the scheduled tasks for a date range from v2/scheduledTasks, and posts notifications about
 * scheduled tasks back to the same base path.
 */
using System.Globalization;
using Daldavex.Player.Application.DTOs.Api.ScheduledTasks;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class ScheduledTasksService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), IScheduledTasksService
{
    private new const string BaseUrl = "v2/scheduledTasks";
    
    public async Task<ScheduledTasksResponse> GetDailySchedulesAsync(DateTime startDate, DateTime endDate)
    {
        var format = "yyyy-MM-dd";
        var startDateFormat = startDate.ToString(format, CultureInfo.InvariantCulture);
        var endDateFormat = endDate.ToString(format, CultureInfo.InvariantCulture);
        // The dates are sent as yyyy-MM-dd invariant-culture query parameters directly on the base
        // path, so the time of day is dropped.
        var response = await ExecuteGetAsync<ScheduledTasksResponse>($"?startDate={startDateFormat}&endDate={endDateFormat}");
        return response;
    }

    public async Task NotifyScheduledTasksAsync(IEnumerable<NotifyScheduledTaskRequest> request)
    {
        // The type arguments are inferred from the request, and no reply type is given.
        await ExecutePostAsync(request);
    }
}
