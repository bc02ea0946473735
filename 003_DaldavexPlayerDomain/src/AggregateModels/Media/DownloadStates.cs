/*
 * Fixed set of media download states with ids 0 to 3; Multimedia uses it to turn its stored id
 * back into a state.
 */
using Daldavex.Player.Domain.SeedWork;
using System.Text.Json.Serialization;

namespace Daldavex.Player.Domain.AggregateModels.Media;

public sealed class DownloadStates : Enumeration<short>
{
    public DownloadStates(short id, string name) : base(id, name)
    {
    }

    public static DownloadStates Pending => new(0, nameof(Pending));

    public static DownloadStates Downloading => new(1, nameof(Downloading));

    public static DownloadStates Downloaded => new(2, nameof(Downloaded));

    public static DownloadStates Failed => new(3, nameof(Failed));

    public static List<DownloadStates> AllDownloadStates { get; } =
        new()
        {
            Pending,
            Downloading,
            Downloaded,
            Failed
        };

    public static DownloadStates From(short id)
    {
        // Uses First, so an id outside 0 to 3 throws InvalidOperationException instead of
        // returning null.
        return AllDownloadStates.First(downloadState => downloadState.Id == id);
    }
}
