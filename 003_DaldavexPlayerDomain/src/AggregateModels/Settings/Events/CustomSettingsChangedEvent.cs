/*
 * Carries both the previous and the new custom settings, so handlers can compare them. Both
 * dictionaries are the instances passed in, not copies.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class CustomSettingsChangedEvent (Dictionary<string,string> previousCustomSettings, Dictionary<string,string> newCustomSettings) : INotification
{
    public Dictionary<string,string> PreviousCustomSettings { get; } = previousCustomSettings;
    public Dictionary<string,string> NewCustomSettings { get; } = newCustomSettings;
}
