/*
 * Read-only bundle of the five window and display flags taken from Settings.
 */
namespace Daldavex.Player.Application.DTOs.Settings;

public class VisualizationSettings
{
    public VisualizationSettings(
        bool showContextMenu,
        bool showInTaskBar,
        bool showNotifications,
        bool showStartupSummary,
        bool topMost)
    {
        ShowContextMenu = showContextMenu;
        ShowInTaskBar = showInTaskBar;
        ShowNotifications = showNotifications;
        ShowStartupSummary = showStartupSummary;
        TopMost = topMost;
    }

    /// <summary>
    /// Copies ShowContextMenu, ShowInTaskBar, ShowNotifications, ShowStartupSummary and TopMost
    /// from a full Settings. The values do not change afterwards, even if that Settings changes.
    /// </summary>
    public VisualizationSettings(Settings settings) : this(
        settings.ShowContextMenu,
        settings.ShowInTaskBar,
        settings.ShowNotifications,
        settings.ShowStartupSummary,
        settings.TopMost)
    {}

    public bool ShowContextMenu { get; }
    public bool ShowInTaskBar { get; }
    public bool ShowNotifications { get; }
    public bool ShowStartupSummary { get; }
    public bool TopMost { get; }
}
