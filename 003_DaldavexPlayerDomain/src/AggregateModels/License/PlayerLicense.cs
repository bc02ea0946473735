/*
 * Holds the player's license fields as strings tagged with RegistrySubKey and derives expiry and
 * lab status from them. The fields start at screen, lab and inactive. The setters each change one
 * field. SetLicenseVersion queues an event only on a real change, and Restore puts every field
 * back to a starting state.
 */
using Daldavex.Player.Domain.AggregateModels.License.Events;
using Daldavex.Player.Domain.SeedWork;
using System.Globalization;

namespace Daldavex.Player.Domain.AggregateModels.License;

public class PlayerLicense : Entity
{
    [RegistrySubKey("screen")]
    public string ProductType { get; private set; } = "screen";

    [RegistrySubKey("lab")]
    public string LicenseType { get; private set; } = "lab";

    [RegistrySubKey("ExpirationDate", "2023-01-01T00:00:00.000")]
    public string ExpirationDateString { get; private set; } = "2023-01-01T00:00:00.000";

    public DateTime ExpirationDate
    {
        get
        {
            // Parses with one exact invariant pattern, the same pattern SetExpirationDate writes.
            // Any string not in that shape falls back to thirty minutes before the current UTC
            // time.
            if (!DateTime.TryParseExact(ExpirationDateString, "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture, DateTimeStyles.None, out var expirationDate))
            {
                return DateTime.UtcNow.AddMinutes(-30);
            }

            return expirationDate;
        }
    }

    /// <summary>
    /// Compares against the start of today in UTC. At 00:10 UTC the fallback of 23:40 on the
    /// previous day counts as expired, but at 10:00 UTC the fallback of 09:30 does not.
    /// </summary>
    public bool IsExpired => ExpirationDate < DateTime.UtcNow.Date;

    public bool IsLaboratory => LicenseType == "lab";

    [RegistrySubKey("inactive")]
    public string LicenseState { get; private set; } = "inactive";

    [RegistrySubKey]
    public string LicenseVersion { get; private set; } = String.Empty;

    public void SetProductType(string productType)
    {
        ProductType = productType;
    }

    public void SetLicenseType(string licenseType)
    {
        LicenseType = licenseType;
    }

    public void SetExpirationDate(DateTime expirationDate)
    {
        ExpirationDateString = expirationDate.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz");
    }

    public void SetLicenseState(string licenseState)
    {
        LicenseState = licenseState;
    }

    public void SetLicenseVersion(string licenseVersion)
    {
        // String equality check keeps repeated calls with the same value from raising duplicate
        // events.
        if (licenseVersion == LicenseVersion)
        { 
            return;
        }

        LicenseVersion = licenseVersion;
        AddDomainEvent(new LicenseVersionChangedEvent(licenseVersion));
    }

    public void Restore()
    {
        ProductType = "screen";
        LicenseType = "lab";
        var expirationDate = DateTime.UtcNow;
        expirationDate = expirationDate.AddMinutes(-30);
        ExpirationDateString = expirationDate.ToString("o");
        LicenseState = "inactive";
        // Assigned directly, so Restore raises no LicenseVersionChangedEvent.
        LicenseVersion = "";
    }
}
