namespace Daldavex.Player.Application.DTOs.Licensing;

/// <summary>
/// The two flags are independent, so a state may be both expired and laboratory.
/// </summary>
public record LicenseState(bool IsExpired, bool IsLaboratory);
