/*
 * Pairs a license-state change event with a method that raises it for a given sender and state.
 */
using Daldavex.Player.Application.DTOs.Licensing;

namespace Daldavex.Player.Application.Services.Presentation;

public interface ILicenseStateService
{
    event EventHandler<LicenseState>? LicenseStateChanged;
    void RaiseLicenseStateChangedEvent(
        object? sender,
        LicenseState licenseState);
}
