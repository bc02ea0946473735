/*
 * Fetches content from the v2/content endpoints through the GET helper of ApiRestClientService:
 * either all content as a PlaylistResponse, or the daily schedules for a date range.
 */
using System.Globalization;
using Daldavex.Player.Application.DTOs.Api.Playlists;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class ContentService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), IContentService
{
    /// <summary>
    /// The new const hides the base BaseUrl and is the value passed to the base constructor.
    /// </summary>
    private new const string BaseUrl = "v2/content";

    public Task<PlaylistResponse> GetContent()
    {
        return ExecuteGetAsync<PlaylistResponse>("/");
    }

    public Task<DailyScheduleResponse> GetDailySchedulesAsync(DateTime startDate, DateTime endDate)
    {
        var format = "yyyy-MM-dd";
        var startDateFormat = startDate.ToString(format, CultureInfo.InvariantCulture);
        var endDateFormat = endDate.ToString(format, CultureInfo.InvariantCulture);
        // Both dates are sent as yyyy-MM-dd in the invariant culture, so the time of day is
        // dropped and the range covers whole days.
        return ExecuteGetAsync<DailyScheduleResponse>($"/dailySchedules?startDate={startDateFormat}&endDate={endDateFormat}");
    }
}
