namespace Daldavex.Player.Application.DTOs.Api.Restrictions;

/// <summary>
/// Whether the player supports one task or property, as reported when it registers.
/// </summary>
public class RestrictionRequest
{
    public required string Type { get; init; }
    public required string Name { get; init; }
    public bool Supported { get; init; }
}
