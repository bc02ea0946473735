/*
 * Reads audio content from "v2/audioContent": the whole content through a GET on the root, and the
 * daily schedules for a date range.
 */
using Daldavex.Player.Application.DTOs.Api.AudioPlaylist;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class AudioContentService : ApiRestClientService, IAudioContentService
{
    public AudioContentService(IApiRestClient apiRestClient) : base(apiRestClient, "v2/audioContent")
    {
    }

    public Task<AudioPlaylistResponse> GetContentAsync()
    {
        return ExecuteGetAsync<AudioPlaylistResponse>();
    }

    public Task<DailyScheduleAudioResponse> GetDailySchedulesAsync(DateTime startDate, DateTime endDate)
    {
        // Only the date part of each bound is sent, in the invariant culture, so times of day are
        // dropped and the digits don't follow the device locale.
        return ExecuteGetAsync<DailyScheduleAudioResponse>(
            FormattableString.Invariant($"/dailySchedules?startDate={startDate:yyyy-MM-dd}&endDate={endDate:yyyy-MM-dd}"));
    }
}
