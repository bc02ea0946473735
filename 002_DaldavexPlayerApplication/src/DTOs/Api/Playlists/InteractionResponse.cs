namespace Daldavex.Player.Application.DTOs.Api.Playlists;

/// <summary>
/// The server form of an interaction, with the same four fields as Interaction.
/// </summary>
public class InteractionResponse
{
    public string Id { get; set; } = string.Empty;
    public string Action { get; set; } = string.Empty;
    public string Param1 { get; set; } = string.Empty;
    public string Param2 { get; set; } = string.Empty;
}
