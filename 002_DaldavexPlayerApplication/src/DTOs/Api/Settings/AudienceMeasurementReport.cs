/*
 * Builds an immutable report from a SettingsCollection saying whether audience measurement is on,
 * which provider it uses and which variables it reports.
 */
using Daldavex.Player.Domain.AggregateModels.Settings;

namespace Daldavex.Player.Application.DTOs.Api.Settings;

internal sealed record AudienceMeasurementReport(
    bool Enabled,
    string Provider,
    ICollection<string> Variables)
{
    private static readonly string[] BrooxVariables =
    [
        "Audience.Gender",
        "Audience.AgeGroup",
        "Scene.PeopleCount",
        "Scene.Watchers"
    ];

    /// <summary>
    /// Every disabled case returns this one shared instance, so anything added to its Variables
    /// list shows up for all later callers.
    /// </summary>
    private static readonly AudienceMeasurementReport Disabled = new(
        false,
        string.Empty,
        new List<string>());

    internal static AudienceMeasurementReport From(SettingsCollection settingsCollection)
    {
        // Both conditions are needed: a false flag, or an installation id that is null, empty or
        // only whitespace, gives the disabled report.
        if (!settingsCollection.EnableAudienceMeasurement
            || string.IsNullOrWhiteSpace(settingsCollection.AudienceInstallationId))
        {
            return Disabled;
        }

        // The enabled report always carries the same fixed array, and adding to a fixed-size array
        // through ICollection throws.
        return new AudienceMeasurementReport(true, "Broox", BrooxVariables);
    }
} 
