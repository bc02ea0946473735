/*
 * Answers a mediator query for the resolution overwrite values by wrapping the settings provider's
 * current Settings in a new OverwriteResolutionSettings on every call. Callers receive a DTO built
 * from whatever the provider holds at that moment.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Queries.Settings;

public class GetOverwriteResolutionSettingsQuery : IRequest<OverwriteResolutionSettings>;

internal class GetOverwriteResolutionSettingsQueryHandler
    : IRequestHandler<GetOverwriteResolutionSettingsQuery, OverwriteResolutionSettings>
{
    private readonly ISettingsProviderService _settingsProviderService;

    public GetOverwriteResolutionSettingsQueryHandler(ISettingsProviderService settingsProviderService)
    {
        _settingsProviderService = settingsProviderService;
    }

    public ValueTask<OverwriteResolutionSettings> Handle(GetOverwriteResolutionSettingsQuery request, CancellationToken cancellationToken)
    {
        // Returned synchronously, with no storage or asynchronous call made here.
        return new ValueTask<OverwriteResolutionSettings>(
            new OverwriteResolutionSettings(_settingsProviderService.Settings));
    }
}
