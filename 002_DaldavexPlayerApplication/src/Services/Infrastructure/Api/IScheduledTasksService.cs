/*
 * Declares the scheduled-task calls: fetching the schedules between a start date and an end date,
 * and sending notifications about scheduled tasks as a batch.
 */
using Daldavex.Player.Application.DTOs.Api.ScheduledTasks;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IScheduledTasksService
{
    Task<ScheduledTasksResponse> GetDailySchedulesAsync(
        DateTime startDate,
        DateTime endDate);
    Task NotifyScheduledTasksAsync(
        IEnumerable<NotifyScheduledTaskRequest> request);
}
