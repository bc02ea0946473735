/*
 * Aggregate root grouping the camera captures taken for one playlist version. The constructor
 * assigns a fresh GUID, stamps CreationDate with the current UTC time and starts Captures empty,
 * so AddCaptures can append at once.
 */
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;

public class ProofOfDisplayEvidence : Entity, IAggregateRoot
{
    public ProofOfDisplayEvidence(
        string playlistId,
        string playlistVersion,
        DateTime expirationDate,
        ProofOfDisplayTriggerType triggerType)
    {
        Id = Guid.NewGuid();
        PlaylistId = playlistId;
        PlaylistVersion = playlistVersion;
        ExpirationDate = expirationDate;
        CreationDate = DateTime.UtcNow;
        TriggerType = triggerType;
        Captures = [];
    }

    public Guid Id { get; private set; }
    public string PlaylistId { get; private set; }
    public string PlaylistVersion { get; private set; }
    public DateTime ExpirationDate { get; private set; }
    public DateTime CreationDate { get; private set; }    
    public ProofOfDisplayTriggerType TriggerType { get; private set; }
    public List<CameraCapture> Captures { get; private set; }

    /// <summary>
    /// Appends in enumeration order with no duplicate check, so the same capture can be added
    /// twice.
    /// </summary>
    public void AddCaptures(IEnumerable<CameraCapture> captures)
    {
        foreach (var capture in captures)
        {
            Captures.Add(capture);
        }
    }

    /// <summary>
    /// Removes only the first capture whose Id matches. An unknown id is ignored without error.
    /// </summary>
    public void RemoveCapture(Guid captureId)
    {
        var captureToRemove = Captures.FirstOrDefault(capture => capture.Id == captureId);
        if (captureToRemove != null)
            Captures.Remove(captureToRemove);
    }
}
