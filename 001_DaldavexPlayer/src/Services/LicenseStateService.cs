using Daldavex.Player.Application.DTOs.Licensing;
using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Services;

/// <summary>
/// Relays licence state changes from the application layer to the player's web view.
/// </summary>
public class LicenseStateService : ILicenseStateService
{
    public event EventHandler<LicenseState>? LicenseStateChanged;

    public void RaiseLicenseStateChangedEvent(object? sender, LicenseState licenseState)
    {
        LicenseStateChanged?.Invoke(sender, licenseState);
    }
}
