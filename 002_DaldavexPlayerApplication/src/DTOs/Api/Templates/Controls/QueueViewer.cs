/*
 * Adds two URL strings to the shared queue viewer settings.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class QueueViewer : BaseQueueViewer
{
    public string Url { get; set; }
    public string Url2 { get; set; }
}
