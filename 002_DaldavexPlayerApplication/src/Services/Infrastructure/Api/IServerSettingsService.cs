/*
 * Declares a single asynchronous call that fetches the server settings response.
 */
using Daldavex.Player.Application.DTOs.Api.ServerSettings;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IServerSettingsService
{
    Task<ServerSettingsResponse> GetServerSettingsAsync();
}
