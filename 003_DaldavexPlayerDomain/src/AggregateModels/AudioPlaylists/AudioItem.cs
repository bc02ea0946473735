/*
 * Holds one audio playlist entry: the audio's Guid, description, duration, volume, item id and
 * order, all set once by the public constructor and read-only from outside afterwards.
 */
namespace Daldavex.Player.Domain.AggregateModels.AudioPlaylists;

public class AudioItem
{
    /// <summary>
    /// Leaves every property at its default; only derived types or reflection can call it.
    /// </summary>
    protected AudioItem()
    {
    }

    public AudioItem(Guid audioId, string description, int duration, int volume, int audioItemId, int order)
    {
        AudioId = audioId;
        Description = description;
        Duration = duration;
        Volume = volume;
        AudioItemId = audioItemId;
        Order = order;
    }

    public Guid AudioId { get; private set; }
    public string Description { get; private set; }
    public int Duration { get; private set; }
    public int Volume { get; private set; }
    public int AudioItemId { get; private set; }
    public int Order { get; private set; }
}
