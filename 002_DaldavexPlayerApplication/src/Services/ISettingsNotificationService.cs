/*
 * Pairs each settings change event with a raise method. Callers pass the new resolution or
 * visualization settings, and subscribers receive them as the event payload.
 */
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Application.Services;

public interface ISettingsNotificationService
{
    event EventHandler<OverwriteResolutionSettings> OverwriteResolutionSettingsChanged;
    event EventHandler<VisualizationSettings> VisualizationSettingsChanged;

    void RaiseOnOverwriteResolutionSettingsChangedEvent(object sender, OverwriteResolutionSettings overwriteResolutionInfo);
    void RaiseOnVisualizationSettingsChangedEvent(object sender, VisualizationSettings visualizationSettings);
}
