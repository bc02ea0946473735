/*
 * Declares audio content retrieval: the current audio playlist, and the daily audio schedules
 * between a start date and an end date.
 */
using Daldavex.Player.Application.DTOs.Api.AudioPlaylist;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IAudioContentService
{
    Task<AudioPlaylistResponse> GetContentAsync();
    Task<DailyScheduleAudioResponse> GetDailySchedulesAsync(
        DateTime startDate,
        DateTime endDate);
}
