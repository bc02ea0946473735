/*
 * Notification carrying the background enable flag and the landscape and portrait background
 * values together, so handlers receive all three at once.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class BackgroundMediaChangedEvent (bool enableBackground, string landscapeBackground, string portraitBackground) : INotification
{
    public bool EnableBackground { get; } = enableBackground;
    public string LandscapeBackground { get; } = landscapeBackground;
    public string PortraitBackground { get; } = portraitBackground;
}
