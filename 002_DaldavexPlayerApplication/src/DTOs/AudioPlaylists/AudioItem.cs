/*
 * One audio playlist entry with an audio Guid, description, duration, volume, item id, sort order
 * and media URL. Description and MediaUrl are required, so object initializers must set them.
 */
namespace Daldavex.Player.Application.DTOs.AudioPlaylists;

public class AudioItem
{
    public Guid AudioId { get; set; }
    public required string Description { get; set; }
    public int Duration { get; set; }
    public int Volume { get; set; }
    public int AudioItemId { get; set; }
    public int Order { get; set; }
    public required string MediaUrl { get; set; }

}
