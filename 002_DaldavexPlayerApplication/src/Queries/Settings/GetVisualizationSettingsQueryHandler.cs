/*
 * Answers the visualization settings query by building a VisualizationSettings DTO from the
 * provider's Settings. It reads them at the time of each call rather than at construction, and
 * returns the DTO in a completed ValueTask.
 */
using Mediator;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services;

namespace Daldavex.Player.Application.Queries.Settings;

internal class GetVisualizationSettingsQueryHandler : IRequestHandler<GetVisualizationSettingsQuery, VisualizationSettings>
{
    private readonly ISettingsProviderService _settingsProviderService;
    public GetVisualizationSettingsQueryHandler(ISettingsProviderService settingsProviderService)
    {
        _settingsProviderService = settingsProviderService;
    }
    public ValueTask<VisualizationSettings> Handle(GetVisualizationSettingsQuery request, CancellationToken cancellationToken)
    {
        return ValueTask.FromResult(new VisualizationSettings(_settingsProviderService.Settings));
    }
}
