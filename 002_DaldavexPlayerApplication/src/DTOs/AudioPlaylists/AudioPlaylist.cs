/*
 * An audio playlist with id, name, volume, public id and version. Name and Version must be set in
 * initializers, and Items starts as an empty list of AudioItem.
 */
namespace Daldavex.Player.Application.DTOs.AudioPlaylists;

public class AudioPlaylist
{
    public int PlaylistId { get; set; }
    public required string Name { get; set; }
    public int Volume { get; set; }
    public int PublicId { get; set; }
    public required string Version { get; set; }
    public List<AudioItem> Items { get; set; } = [];

}
