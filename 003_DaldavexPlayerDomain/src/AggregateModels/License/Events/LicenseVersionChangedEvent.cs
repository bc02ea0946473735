/*
 * Mediator notification queued by PlayerLicense.SetLicenseVersion only when the version string
 * actually changes, carrying the new value.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.License.Events;

public class LicenseVersionChangedEvent : INotification
{
    public LicenseVersionChangedEvent(string licenseVersion)
    {
        LicenseVersion = licenseVersion;
    }

    public string LicenseVersion { get; }
}
