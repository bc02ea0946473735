/*
 * Adds company, branch and screen strings, plus a username and password, to the shared queue
 * viewer settings.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class QueueViewerV2 : BaseQueueViewer
{
    public string Company { get; set; }
    public string Branch { get; set; }
    public string Screen { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    
}
