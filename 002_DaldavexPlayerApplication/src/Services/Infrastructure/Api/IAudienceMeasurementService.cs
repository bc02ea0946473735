/*
 * Declares a single asynchronous call that reports a media playback request and returns no result.
 */
using Daldavex.Player.Application.DTOs.Api.Stats;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IAudienceMeasurementService
{
    Task NotifyMediaPlaybackAsync(MediaPlaybackRequest request);
}
