/*
 * Queue viewer variant that adds two URL strings to the shared settings.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class QueueViewer : BaseQueueViewer
{
    public string Url { get; set; }
    public string Url2 { get; set; }
}
