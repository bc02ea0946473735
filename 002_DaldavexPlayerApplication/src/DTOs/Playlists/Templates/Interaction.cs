namespace Daldavex.Player.Application.DTOs.Playlists.Templates;

/// <summary>
/// What a touch on a control does: Action with up to two parameters.
/// </summary>
public class Interaction
{
    public string Id { get; set; } = string.Empty;
    public string Action { get; set; } = string.Empty;
    public string Param1 { get; set; } = string.Empty;
    public string Param2 { get; set; } = string.Empty;
}
