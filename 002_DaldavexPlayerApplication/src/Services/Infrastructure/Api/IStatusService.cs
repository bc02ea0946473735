/*
 * Declares one asynchronous beat call that sends a beat request and returns a beat response.
 */
using Daldavex.Player.Application.DTOs.Api.Status;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IStatusService
{
    Task<BeatResponse> BeatAsync(BeatRequest beatRequest);
}
