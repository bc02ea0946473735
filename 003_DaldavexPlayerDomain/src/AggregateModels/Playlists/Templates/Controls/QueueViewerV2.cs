/*
 * Queue viewer variant that adds company, branch, screen, username and password strings to the
 * shared settings.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class QueueViewerV2 : BaseQueueViewer
{
    public string Company { get; set; }
    public string Branch { get; set; }
    public string Screen { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
}
