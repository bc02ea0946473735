/*
 * Declares the settings calls: reading the settings, and updating either the settings or a single
 * endpoint setting, with each update returning a boolean.
 */
using Daldavex.Player.Application.DTOs.Api.Settings;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface ISettingsService
{
    Task<GetSettingsResponse> GetSettingsAsync();
    Task<bool> UpdateSettingsAsync(UpdateSettingsRequest request);
    Task<bool> UpdateEndpointSettingAsync(
        UpdateEndpointSettingRequest request);
}
