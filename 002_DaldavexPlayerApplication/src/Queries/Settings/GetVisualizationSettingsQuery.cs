/*
 * Mediator request with no parameters for the visualization settings.
 */
using Mediator;
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Application.Queries.Settings;

public class GetVisualizationSettingsQuery : IRequest<VisualizationSettings>
{
}
