/*
 * Read-only evidence entry that ties a set of captures to the playlist and playlist version shown,
 * plus a numeric event type.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class SyncEvidenceItemRequest(
    Guid evidenceId,
    string playlistId,
    string playlistVersion,
    int eventType,
    IEnumerable<SyncCaptureItemRequest> captures)
{
    public Guid EvidenceId { get; } = evidenceId;

    public string PlaylistId { get; } = playlistId;

    public string PlaylistVersion { get; } = playlistVersion;

    /// <summary>
    /// The event type is a raw integer; no enum maps its values here.
    /// </summary>
    public int EventType { get; } = eventType;

    public IEnumerable<SyncCaptureItemRequest> Captures { get; } = captures;
}
