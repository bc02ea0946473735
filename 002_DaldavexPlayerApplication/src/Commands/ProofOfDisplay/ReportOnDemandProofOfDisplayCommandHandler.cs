/*
 * Reports on-demand proof-of-display captures in three steps. It registers one new evidence with
 * the API, uploads each successful capture file to the URL the API returns for it, and then tells
 * the API which uploads worked. The order matters: upload URLs come from the sync response, and
 * the confirmation refers to the evidence id generated for the sync. Once a batch is not empty,
 * the local capture files are deleted on every path, including network loss and caught exceptions.
 * A failed report is therefore not retried from these files.
 */
using Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;
using Daldavex.Player.Application.DTOs.ProofOfDisplay;
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Mediator;

namespace Daldavex.Player.Application.Commands.ProofOfDisplay;

public class ReportOnDemandProofOfDisplayCommandHandler : IRequestHandler<ReportOnDemandProofOfDisplayCommand>
{
	private IProofOfDisplayApiService _proofOfDisplayApiService;
	private IUploadService _uploadService;
	private IFileStorageService _fileStorageService;
	private INetworkService _networkService;
	private ILoggerService _loggerService;

	public ReportOnDemandProofOfDisplayCommandHandler(IProofOfDisplayApiService proofOfDisplayApiService, IUploadService uploadService, IFileStorageService fileStorageService, INetworkService networkService, ILoggerService loggerService)
	{
		_proofOfDisplayApiService = proofOfDisplayApiService;
		_uploadService = uploadService;
		_fileStorageService = fileStorageService;
		_networkService = networkService;
		_loggerService = loggerService;
	}

	/// <summary>
	/// API and upload failures are logged here rather than passed to the caller.
	/// </summary>
	public async ValueTask<Unit> Handle(ReportOnDemandProofOfDisplayCommand request, CancellationToken cancellationToken)
	{
		// An empty batch returns before any API call and has no files to delete.
		if (request.Captures.Count == 0)
		{
			return Unit.Value;
		}

		// Without a connection the captures are dropped rather than kept for later.
		if (!_networkService.IsConnected)
		{
			_loggerService.Error("Network not connected. Discarding on-demand Proof of Display captures.");
			DeleteCaptureFiles(request.Captures);
			return Unit.Value;
		}

		try
		{
			// The evidence id is generated on the device and reused in both the sync request and
			// the upload-status update, which ties the two calls together.
			var evidenceId = Guid.NewGuid();
			var syncResponse = await _proofOfDisplayApiService.SyncEvidencesAsync(BuildSyncRequest(evidenceId, request));
			var uploadResults = await UploadCapturesAsync(request.Captures, syncResponse);

			// This line is reached only if every upload call returned. An exception in any upload
			// skips the confirmation, but the files are still deleted.
			await UpdateCaptureUploadStatusAsync(evidenceId, uploadResults);
		}
		catch (ApiException ex)
		{
			_loggerService.Error("Reporting on-demand Proof of Display evidence", ex);
		}
		catch (Exception ex)
		{
			_loggerService.Error("Unexpected error reporting on-demand Proof of Display evidence", ex);
		}
		finally
		{
			// Runs after success or after any caught failure.
			DeleteCaptureFiles(request.Captures);
		}

		return Unit.Value;
	}

	private static SyncEvidencesRequest BuildSyncRequest(Guid evidenceId, ReportOnDemandProofOfDisplayCommand request)
	{
		// Every capture is reported, failed ones included, each with its Succeeded flag.
		var captures = request.Captures.Select(capture => new SyncCaptureItemRequest(capture.Id, capture.ItemId, capture.CameraId, capture.CameraName, capture.CampaignId, capture.Succeeded));
		var evidence = new SyncEvidenceItemRequest(evidenceId, request.PlaylistId, request.PlaylistVersion, ProofOfDisplayTriggerType.OnDemand.Id, captures);

		return new SyncEvidencesRequest([evidence]);
	}

	private async Task<Dictionary<Guid, bool>> UploadCapturesAsync(IReadOnlyCollection<PendingCapture> captures, SyncEvidencesResponse syncResponse)
	{
		// Only successful captures with a non-blank path can be uploaded. ToDictionary throws if
		// two of these captures share an Id.
		var pathById = captures.Where(capture => capture.Succeeded && !string.IsNullOrWhiteSpace(capture.FilePath)).ToDictionary(capture => capture.Id, capture => capture.FilePath);
		var results = new Dictionary<Guid, bool>();

		// Walks the captures listed in the server response, not the local list, so a capture is
		// uploaded only if it is eligible locally and also returned by the server. For example,
		// local A (succeeded), B (failed) and C (succeeded), with a response listing A and B,
		// yield one upload, for A.
		foreach (var capture in syncResponse.Evidences.SelectMany(evidence => evidence.Captures))
		{
			var filePath = pathById.GetValueOrDefault(capture.CaptureId);

			if (string.IsNullOrWhiteSpace(filePath))
			{
				continue;
			}

			// Uploads run one after another. A capture id repeated in the response overwrites its
			// earlier result.
			results[capture.CaptureId] = await _uploadService.UploadAsync(new UploadTask(capture.UploadUrl, filePath));
		}

		return results;
	}

	private async Task UpdateCaptureUploadStatusAsync(Guid evidenceId, Dictionary<Guid, bool> uploadResults)
	{
		// When no upload was attempted, no status update is sent.
		if (uploadResults.Count == 0)
		{
			return;
		}

		var captures = uploadResults.Select(result => new CaptureConfirmationRequest(result.Key, result.Value));
		var updateRequest = new UpdateCaptureUploadStatusRequest([new EvidenceConfirmationRequest(evidenceId, captures)]);

		await _proofOfDisplayApiService.UpdateCaptureUploadStatusAsync(updateRequest);
	}

	private void DeleteCaptureFiles(IEnumerable<PendingCapture> captures)
	{
		// Captures with a blank path have no file and are skipped.
		captures.Where(pendingCapture => !string.IsNullOrWhiteSpace(pendingCapture.FilePath)).ToList().ForEach(capture => _fileStorageService.DeleteFile(capture.FilePath));
	}
}
