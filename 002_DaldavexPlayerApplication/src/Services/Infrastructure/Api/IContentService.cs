/*
 * Declares retrieval of the current playlist content and of the daily schedules between a start
 * date and an end date.
 */
using Daldavex.Player.Application.DTOs.Api.Playlists;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IContentService
{
    Task<PlaylistResponse> GetContent();
    Task<DailyScheduleResponse> GetDailySchedulesAsync(
        DateTime startDate,
        DateTime endDate);
}
