/*
 * Relays settings changes to subscribers through two events, one for resolution overrides and one
 * for visualisation settings. Each Raise method invokes its event synchronously on the caller's
 * thread with the given sender and payload, and does nothing when no handler is attached.
 */
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Application.Services;

public class SettingsNotificationService : ISettingsNotificationService
{
    public event EventHandler<OverwriteResolutionSettings>? OverwriteResolutionSettingsChanged;
    
    public event EventHandler<VisualizationSettings>? VisualizationSettingsChanged;
    
    public void RaiseOnOverwriteResolutionSettingsChangedEvent(object? sender, OverwriteResolutionSettings overwriteResolutionInfo)
    {
        OverwriteResolutionSettingsChanged?.Invoke(sender, overwriteResolutionInfo);
    }

    public void RaiseOnVisualizationSettingsChangedEvent(object? sender, VisualizationSettings visualizationSettings)
    {
        VisualizationSettingsChanged?.Invoke(sender, visualizationSettings);
    }
}
