/*
 * Removes proof-of-display evidences that are expired at the current UTC time. It then deletes
 * capture files that no remaining evidence refers to.
 */
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences.Specifications;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class DeleteExpiredProofOfDisplayEvidencesAfterRegistrationEventHandler(
    IProofOfDisplayEvidencesRepository proofOfDisplayEvidenceRepository,
    IFileStorageService fileStorageService) : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        // The results are materialized before any Remove call, so the loop does not enumerate a
        // sequence it is changing.
        var expiredEvidences = proofOfDisplayEvidenceRepository
            .List(new ExpiredProofOfDisplayEvidencesSpecification(DateTime.UtcNow))
            .ToList();

        foreach (var evidence in expiredEvidences)
        {
            proofOfDisplayEvidenceRepository.Remove(evidence.Id);
        }

        // The save is skipped when nothing expired.
        if (expiredEvidences.Count > 0)
        {
            await proofOfDisplayEvidenceRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
        }

        // This runs after the removals are saved, so the capture id set is built from the
        // evidences that remain.
        DeleteOrphanCaptureFiles();
    }

    private void DeleteOrphanCaptureFiles()
    {
        var allCaptureIds = proofOfDisplayEvidenceRepository
            .GetAll()
            .SelectMany(evidence => evidence.Captures)
            .Select(capture => capture.Id)
            .ToHashSet();

        fileStorageService.DeleteOrphanProofOfDisplayCaptures(allCaptureIds);
    }
}
