/*
 * Request carrying one scheduled content version, which must be set on creation.
 */
namespace Daldavex.Player.Application.DTOs.Pns;

public class UpdateScheduledContentRequest
{
    public required string ScheduledContentVersion { get; set; }
}
