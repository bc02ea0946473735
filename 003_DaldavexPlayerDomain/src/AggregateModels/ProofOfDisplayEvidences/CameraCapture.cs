/*
 * One camera capture kept as display evidence. It links to its evidence record through EvidenceId
 * and holds the item, the optional campaign and the captured file path. Every value is fixed at
 * construction except UploadAttempts, which starts at zero and rises by one per
 * IncrementUploadAttempts call.
 */
namespace Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;

public class CameraCapture (
    Guid id,
    Guid evidenceId,
    Guid cameraId,
    string cameraName,
    int itemId,
    int? campaignId,
    string filePath,
    bool succeeded)
{
    public Guid Id { get; private set; } = id;
    public Guid EvidenceId { get; private set; } = evidenceId;
    public Guid CameraId { get; private set; } = cameraId;
    public string CameraName { get; private set; } = cameraName;
    public int ItemId { get; private set; } = itemId;
    public int? CampaignId { get; private set; } = campaignId;
    public string FilePath { get; private set; } = filePath;
    public bool Succeeded { get; private set; } = succeeded;
    public int UploadAttempts { get; private set; } = 0;

    public void IncrementUploadAttempts() => UploadAttempts++;    
}
