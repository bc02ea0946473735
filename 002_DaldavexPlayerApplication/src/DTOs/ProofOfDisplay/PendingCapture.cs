/*
 * Immutable record of one camera capture tied to a content item.
 */
namespace Daldavex.Player.Application.DTOs.ProofOfDisplay;
/// <summary>
/// CampaignId is nullable. Succeeded records whether the capture worked, so failed captures can be
/// kept too.
/// </summary>
public record PendingCapture(
    Guid Id,
    Guid CameraId,
    string CameraName,
    int ItemId,
    int? CampaignId,
    string FilePath,
    bool Succeeded
);
