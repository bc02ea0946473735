/*
 * Read-only record of one capture attempt: the item and camera involved, an optional campaign, and
 * whether the capture succeeded, all fixed at construction.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class SyncCaptureItemRequest(
    Guid captureId,
    int itemId,
    Guid cameraId,
    string cameraName,
    int? campaignId,
    bool isCaptureSuccessful)
{
    public Guid CaptureId { get; } = captureId;

    public int ItemId { get; } = itemId;

    public Guid CameraId { get; } = cameraId;

    public string CameraName { get; } = cameraName;

    public int? CampaignId { get; } = campaignId;

    /// <summary>
    /// Failed captures can be described as well, since success is carried as a flag.
    /// </summary>
    public bool IsCaptureSuccessful { get; } = isCaptureSuccessful;
}
