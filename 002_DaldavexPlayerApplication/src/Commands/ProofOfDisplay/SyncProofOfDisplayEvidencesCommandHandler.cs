using Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences.Specifications;

namespace Daldavex.Player.Application.Commands.ProofOfDisplay;

/// <summary>
/// Sends the stored evidences, uploads their captures to the URLs the server returns and confirms
/// the uploads. Captures that are done with are removed with their files, and so is an evidence
/// left without captures; a failed upload stays for the next sync until it has been tried
/// MaximumUploadAttempts times.
/// </summary>
internal class SyncProofOfDisplayEvidencesCommandHandler(
	IProofOfDisplayEvidencesRepository proofOfDisplayEvidenceRepository,
	IProofOfDisplayApiService proofOfDisplayApiService,
	IUploadService uploadService,
	IFileStorageService fileStorageService,
	INetworkService networkService,
	ILoggerService loggerService) : IRequestHandler<SyncProofOfDisplayEvidencesCommand>
{
	private const int EvidencesPerSync = 10;
	private const int MaximumUploadAttempts = 3;

	public async ValueTask<Unit> Handle(SyncProofOfDisplayEvidencesCommand request, CancellationToken cancellationToken)
	{
		if (!networkService.IsConnected)
		{
			return Unit.Value;
		}

		var evidences = proofOfDisplayEvidenceRepository
			.List(new CompletedProofOfDisplayEvidencesSpecification(EvidencesPerSync))
			.ToList();

		if (evidences.Count == 0)
		{
			return Unit.Value;
		}

		try
		{
			var syncResponse = await proofOfDisplayApiService.SyncEvidencesAsync(BuildSyncRequest(evidences));
			var uploadResults = await UploadCapturesAsync(evidences, syncResponse);

			if (uploadResults.Count > 0)
			{
				await proofOfDisplayApiService.UpdateCaptureUploadStatusAsync(BuildUploadStatusRequest(evidences, uploadResults));
			}

			// The evidences change only after the server has the sync and the upload status, so a
			// failed call sends them again on the next sync.
			UpdateEvidences(evidences, uploadResults);
			await proofOfDisplayEvidenceRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
		}
		catch (ApiException ex)
		{
			loggerService.Error("Syncing Proof of Display evidences", ex);
		}
		catch (Exception ex)
		{
			loggerService.Error("Unexpected error syncing Proof of Display evidences", ex);
		}

		return Unit.Value;
	}

	private static SyncEvidencesRequest BuildSyncRequest(IEnumerable<ProofOfDisplayEvidence> evidences)
	{
		return new SyncEvidencesRequest(evidences.Select(evidence => new SyncEvidenceItemRequest(
			evidence.Id,
			evidence.PlaylistId,
			evidence.PlaylistVersion,
			evidence.TriggerType.Id,
			evidence.Captures.Select(capture => new SyncCaptureItemRequest(capture.Id, capture.ItemId, capture.CameraId, capture.CameraName, capture.CampaignId, capture.Succeeded)))));
	}

	/// <summary>
	/// Returns the upload result of each capture id. Only successful captures with a file are
	/// uploaded, and only those the server returned a URL for.
	/// </summary>
	private async Task<Dictionary<Guid, bool>> UploadCapturesAsync(IEnumerable<ProofOfDisplayEvidence> evidences, SyncEvidencesResponse syncResponse)
	{
		var pathById = evidences
			.SelectMany(evidence => evidence.Captures)
			.Where(capture => capture.Succeeded && !string.IsNullOrWhiteSpace(capture.FilePath))
			.ToDictionary(capture => capture.Id, capture => capture.FilePath);
		var results = new Dictionary<Guid, bool>();

		foreach (var capture in syncResponse.Evidences.SelectMany(evidence => evidence.Captures))
		{
			if (pathById.TryGetValue(capture.CaptureId, out var filePath))
			{
				results[capture.CaptureId] = await uploadService.UploadAsync(new UploadTask(capture.UploadUrl, filePath));
			}
		}

		return results;
	}

	private static UpdateCaptureUploadStatusRequest BuildUploadStatusRequest(IEnumerable<ProofOfDisplayEvidence> evidences, Dictionary<Guid, bool> uploadResults)
	{
		return new UpdateCaptureUploadStatusRequest(evidences
			.Where(evidence => evidence.Captures.Any(capture => uploadResults.ContainsKey(capture.Id)))
			.Select(evidence => new EvidenceConfirmationRequest(evidence.Id, evidence.Captures
				.Where(capture => uploadResults.ContainsKey(capture.Id))
				.Select(capture => new CaptureConfirmationRequest(capture.Id, uploadResults[capture.Id]))
				.ToList()))
			.ToList());
	}

	private void UpdateEvidences(IEnumerable<ProofOfDisplayEvidence> evidences, Dictionary<Guid, bool> uploadResults)
	{
		foreach (var evidence in evidences)
		{
			foreach (var capture in evidence.Captures.ToList())
			{
				// A failed upload is kept for a retry; every other capture has been reported.
				if (uploadResults.TryGetValue(capture.Id, out var uploaded) && !uploaded)
				{
					capture.IncrementUploadAttempts();

					if (capture.UploadAttempts < MaximumUploadAttempts)
					{
						continue;
					}
				}

				if (!string.IsNullOrWhiteSpace(capture.FilePath))
				{
					fileStorageService.DeleteFile(capture.FilePath);
				}

				evidence.RemoveCapture(capture.Id);
			}

			if (evidence.Captures.Count == 0)
			{
				proofOfDisplayEvidenceRepository.Remove(evidence.Id);
			}
			else
			{
				proofOfDisplayEvidenceRepository.Update(evidence);
			}
		}
	}
}
