using Daldavex.Player.Application.DTOs.Playlists.Templates;

namespace Daldavex.Player.Application.DTOs.Playlists;

/// <summary>
/// The playlist as the player plays it; Empty stands for "nothing to play".
/// </summary>
public class Playlist
{
    /// <summary>
    /// Each read builds a new instance, so changing one Empty never affects another. Compare
    /// playlists by their fields, not by reference.
    /// </summary>
    public static Playlist Empty => new();

    public string PlaylistId { get; set; } = string.Empty;
    public string Version { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public int PublicId { get; set; }
    public int Height { get; set; }
    public int Width { get; set; }
    public string BackgroundColor { get; set; } = string.Empty;
    public string Stretch { get; set; } = string.Empty;
    public bool Interactive { get; set; }
    public int Volume { get; set; }
    public Template? ParentTemplate { get; set; }
    public Template? MenuTemplate { get; set; }
    /// <summary>
    /// May be null as well as empty.
    /// </summary>
    public List<Item>? Items { get; set; }
}
