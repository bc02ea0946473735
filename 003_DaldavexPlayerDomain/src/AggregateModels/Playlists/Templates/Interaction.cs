/*
 * An action with two string parameters; every string starts empty rather than null.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates;

public class Interaction
{
    public string Id { get; set; } = string.Empty;
    public string Action { get; set; } = string.Empty;
    public string Param1 { get; set; } = string.Empty;
    public string Param2 { get; set; } = string.Empty;
}
