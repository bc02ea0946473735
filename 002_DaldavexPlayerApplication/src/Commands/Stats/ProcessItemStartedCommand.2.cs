/*
 * Reacts to a player "item started" message. It parses the message into an ItemStartStat and loads
 * the matching playlist, then records the item as the one now playing. Next it may capture
 * proof-of-display camera images, and finally it notifies the audience measurement service.
 * Proof-of-display captures build up across many calls in the shared capture tracker. Once every
 * item of the playlist version has been captured, they are saved as one evidence record. The
 * status repository keeps the last captured playlist, version and date, which gate the next cycle
 * and decide its trigger type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Api.Stats;
using Daldavex.Player.Application.DTOs.Playlists;
using Daldavex.Player.Application.DTOs.ProofOfDisplay;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.DTOs.Stats;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.SeedWork;
using Mediator;
using Newtonsoft.Json.Linq;

namespace Daldavex.Player.Application.Commands.Stats
{
	using Settings = DTOs.Settings.Settings;

	/// <summary>
	/// Handles ProcessItemStartedCommand through Mediator. The handler keeps no state of its own:
	/// cycle state lives in the capture tracker, and history lives in the status repository.
	/// </summary>
	internal class ProcessItemStartedCommandHandler(
		ISettingsProviderService settingsProviderService,
		ILoggerService loggerService,
		IAudienceMeasurementService audienceMeasurementService,
		IPlaylistsRepository playlistsRepository,
		IProofOfDisplayService proofOfDisplayService,
		IFileStorageService fileStorageService,
		IProofOfDisplayCaptureTracker captureTracker,
		IProofOfDisplayEvidencesRepository proofOfDisplayEvidenceRepository,
		IStatusRepository statusRepository,
		IPlaybackService playbackService)
		: IRequestHandler<ProcessItemStartedCommand>
	{
		public async ValueTask<Unit> Handle(ProcessItemStartedCommand request, CancellationToken cancellationToken)
		{
			// Only a JObject payload is converted. Any other type, or null, gives null here, and
			// the handler then returns without doing anything.
			var itemStartStat = (request.Message as JObject)?.ToObject<ItemStartStat>();

			if (itemStartStat?.PlaylistId == null)
			{
				return Unit.Value;
			}

			// The playlist may not be found; the steps below each deal with a null playlist in
			// their own way.
			var playlist = playlistsRepository.GetSingleById(itemStartStat.PlaylistId);

			UpdateCurrentPlayingItem(itemStartStat, playlist);
			// This step is awaited before the audience step, so camera delays of up to the item
			// duration hold back the audience notification. An exception thrown here leaves
			// Handle, and the audience step is then skipped.
			await ProcessProofOfDisplayAsync(itemStartStat, playlist, cancellationToken);

			await ProcessAudienceMeasurementAsync(itemStartStat, playlist);

			return Unit.Value;
		}

		private void UpdateCurrentPlayingItem(ItemStartStat itemStartStat, Domain.AggregateModels.Playlists.Playlist playlist)
		{
			// PlaylistId is known to be non-null from the check in Handle. When the playlist was
			// not found, the version is sent as an empty string.
			playbackService.SetCurrentPlayingItem(new CurrentPlayingItem(
				itemStartStat.PlaylistId!,
				playlist?.Version ?? string.Empty,
				itemStartStat.ItemId,
				itemStartStat.CampaignId));
		}

		private async Task ProcessAudienceMeasurementAsync(ItemStartStat itemStartStat, Domain.AggregateModels.Playlists.Playlist playlist)
		{
			var settings = settingsProviderService.Settings;

			// Returns when settings are null, when the feature is off, or when no installation id
			// is configured.
			if (settings is not { EnableAudienceMeasurement: true, AudienceInstallationId: not null })
			{
				return;
			}

			try
			{
				// A null playlist, null items, or no item with this ItemId all end the method
				// without a notification.
				var currentPlayingItem = playlist?.Items?.FirstOrDefault(item => item.ItemId == itemStartStat.ItemId);

				if (currentPlayingItem == null)
				{
					return;
				}

				// When the item has no campaign, its item id is used instead; item 7 with no
				// campaign sends "7".
				var campaignId = currentPlayingItem.CampaignId?.ToString() ?? currentPlayingItem.ItemId.ToString();
				var installationId = settingsProviderService.Settings!.AudienceInstallationId!;
				var mediaIds = string.Join(",", currentPlayingItem.Controls.GetMediaIds());
				// Falls back to the item description when the controls name is null, empty or only
				// whitespace.
				var mediaName = string.IsNullOrWhiteSpace(currentPlayingItem.Controls.Name) 
					? currentPlayingItem.Description 
					: currentPlayingItem.Controls.Name;

				var request = new MediaPlaybackRequest(
					installationId,
					campaignId,
					currentPlayingItem.Description,
					playlist.PlaylistId,
					playlist.Name,
					mediaIds,
					mediaName);

				await audienceMeasurementService.NotifyMediaPlaybackAsync(request);
			}
			catch (ApiException ex)
			{
				// Log the error but do not crash the player as audience measurement is a non-critical feature
				loggerService.Error("Failed to notify audience measurement service", ex);
			}
			catch (Exception ex)
			{
				// Catch any other unexpected errors to prevent crashes from non-critical feature
				loggerService.Error("Unexpected error processing audience measurement", ex);
			}
		}

		/// <summary>
		/// Captures for one item, adds them to the tracker's cycle and, once the cycle covers the
		/// whole playlist, saves them as one evidence record and updates the status.
		/// </summary>
		private async Task ProcessProofOfDisplayAsync(
			ItemStartStat itemStartStat,
			Domain.AggregateModels.Playlists.Playlist? playlist,
			CancellationToken cancellationToken)
		{
			var settings = settingsProviderService.Settings;
			// Passing this check means settings is non-null and has at least one camera, which the
			// later settings! uses rely on.
			if (!IsProofOfDisplayCaptureAllowed(settings)) return;
			if (playlist == null) return;

			var status = statusRepository.Load();

			var cycleExists = captureTracker.HasActiveCycle(playlist.PlaylistId, playlist.Version);
			var podIntervalReached = IsIntervalReached(settings!, status, playlist.PlaylistId, playlist.Version);

			// An active cycle keeps capturing later items even when the interval check fails, so a
			// started cycle can reach every item.
			if (!cycleExists && !podIntervalReached)
			{
				return;
			}

			// When the tracker will not begin a capture for this item, nothing is captured or
			// saved on this call.
			if (!captureTracker.TryBeginCapture(playlist.PlaylistId, playlist.Version, itemStartStat.ItemId))
			{
				return;
			}

			// Defaults to 0 when the item is missing. With that value every camera delay is
			// clamped to 0, so capture is immediate.
			var itemDuration = playlist.Items?
				.FirstOrDefault(item => item.ItemId == itemStartStat.ItemId)
				?.Duration ?? 0;

			var captures = await CaptureAsync(settings!.Cameras, itemStartStat.ItemId, itemStartStat.CampaignId, itemDuration);
			// Captures are only held in the tracker here; nothing is persisted until the cycle
			// completes.
			captureTracker.RecordCaptures(playlist.PlaylistId, playlist.Version, captures);

			var playlistItemIds = playlist.Items?.Select(item => item.ItemId).ToList() ?? [];
			var playlistItemIdSet = playlistItemIds.ToHashSet();

			var cycleIsComplete = captureTracker.IsCycleComplete(playlist.PlaylistId, playlist.Version, playlistItemIdSet);

			if (!cycleIsComplete)
			{
				return;
			}

			// When the flush fails, no evidence is created and the status stays as it was.
			if (!captureTracker.TryFlushCycle(playlist.PlaylistId, playlist.Version, out var flushedCaptures))
			{
				return;
			}

			var expiresAt = DateTime.UtcNow.AddDays(settings!.PodRetentionLocalDays);
			// Must run before the status update below: that update sets the last playlist, version
			// and date that decide the trigger type.
			var triggerType = DetermineTriggerType(settings, status, playlist.PlaylistId, playlist.Version);

			var evidence = new ProofOfDisplayEvidence(
				playlistId: playlist.PlaylistId,
				playlistVersion: playlist.Version,
				expirationDate: expiresAt,
				triggerType: triggerType);

			// Each capture keeps its own id and file path and is linked to the new evidence by its
			// id.
			var cameraCaptures = flushedCaptures.Select(capture => new CameraCapture(
				id: capture.Id,
				evidenceId: evidence.Id,
				cameraId: capture.CameraId,
				cameraName: capture.CameraName,
				itemId: capture.ItemId,
				campaignId: capture.CampaignId,
				filePath: capture.FilePath,
				succeeded: capture.Succeeded)).ToList();

			evidence.AddCaptures(cameraCaptures);

			proofOfDisplayEvidenceRepository.Create(evidence);
			await proofOfDisplayEvidenceRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);

			// Written after the evidence save, so the next interval check counts from this
			// completed cycle.
			status.UpdateLastProofOfDisplayCapture(playlist.PlaylistId, playlist.Version);
			statusRepository.Update(status);
			await statusRepository.SaveChangesAsync(cancellationToken);
		}

		private async Task<ICollection<PendingCapture>> CaptureAsync(
			IEnumerable<CameraSettings> cameras,
			int itemId,
			int? campaignId,
			int itemDurationMilliseconds)
		{
			// All cameras run at the same time, each waiting its own clamped delay. WhenAll waits
			// for every capture, and one that throws faults the whole await.
			var captureTasks = cameras.Select(async camera =>
			{
				var effectiveDelayMs = GetEffectiveCaptureDelay(camera.DelaySeconds, itemDurationMilliseconds);
				if (effectiveDelayMs > 0)
				{
					await Task.Delay(effectiveDelayMs);
				}

				// One fresh Guid serves both as the capture id and as the key for its file path.
				var captureId = Guid.NewGuid();
				var filePath = fileStorageService.GetProofOfDisplayCaptureFilePath(captureId);
				var result = await proofOfDisplayService.CaptureAsync(camera, filePath);

				return new PendingCapture(
					Id: captureId,
					CameraId: camera.Id,
					CameraName: camera.Name,
					ItemId: itemId,
					CampaignId: campaignId,
					FilePath: filePath,
					Succeeded: result.Success);
			});

			return await Task.WhenAll(captureTasks);
		}

		/// <summary>
		/// Delays are capped so that capture happens at least 1000 ms before the item ends. Delay 5
		/// s with a 3000 ms item gives min(5000, 2000) = 2000. With a 10000 ms item it gives 5000,
		/// and with a 500 ms item it gives 0.
		/// </summary>
		private static int GetEffectiveCaptureDelay(int delaySeconds, int itemDurationMilliseconds)
		{
			const int MimimumRemainingTimeMilliseconds = 1000;

			var maximumAllowedDelayMilliseconds = Math.Max(0, itemDurationMilliseconds - MimimumRemainingTimeMilliseconds);
			var configuredDelayMilliseconds = delaySeconds * 1000;

			return Math.Min(configuredDelayMilliseconds, maximumAllowedDelayMilliseconds);
		}

		/// <summary>
		/// Checks run in priority order: startup first, then a channel version change, then
		/// interval as the fallback.
		/// </summary>
		private static ProofOfDisplayTriggerType DetermineTriggerType(
			Settings settings,
			Domain.AggregateModels.Status.Status status,
			string playlistId,
			string playlistVersion)
		{
			if (IsAppStartupTrigger(settings, status))
			{
				return ProofOfDisplayTriggerType.AppStartup;
			}

			if (IsChannelVersionChangeTrigger(status, playlistId, playlistVersion))
			{
				return ProofOfDisplayTriggerType.ChannelVersionChange;
			}

			return ProofOfDisplayTriggerType.Interval;
		}

		private static bool IsAppStartupTrigger(Settings settings, Domain.AggregateModels.Status.Status status)
		{
			// A player that has never captured counts as a startup trigger.
			if (status.LastProofOfDisplayCaptureDate is not { } lastCaptureUtc)
			{
				return true;
			}

			if (settings.LastStartDate is not { } lastStartDate)
			{
				return false;
			}

			// The last capture happened before the last app start, so this is the first capture
			// since startup.
			return lastCaptureUtc < lastStartDate;
		}

		private static bool IsChannelVersionChangeTrigger(
			Domain.AggregateModels.Status.Status status,
			string playlistId,
			string playlistVersion)
		{
			return status.LastProofOfDisplayPlaylistId != playlistId || status.LastProofOfDisplayPlaylistVersion != playlistVersion;
		}

		private static bool IsProofOfDisplayCaptureAllowed(Settings? settings)
		{
			// Rejects null settings, a disabled feature, or an empty camera list.
			if (settings is not { PodEnabled: true, Cameras.Count: > 0 })
			{
				return false;
			}

			return IsPodStartDateReached(settings) && IsValidDay(settings.PodFrequency, settings.PodValidDays) && IsWithinOperationHours(settings.OperationHours);
		}

		private static bool IsIntervalReached(
			Settings settings,
			Domain.AggregateModels.Status.Status status,
			string playlistId,
			string playlistVersion)
		{
			// The last capture date counts only for the same playlist id and version. Otherwise
			// null is passed, so a new playlist or version is due right away.
			DateTime? lastCapturedAt =
				status.LastProofOfDisplayPlaylistId == playlistId &&
				status.LastProofOfDisplayPlaylistVersion == playlistVersion
					? status.LastProofOfDisplayCaptureDate
					: null;

			return IsIntervalReached(settings, lastCapturedAt);
		}

		private static bool IsIntervalReached(Settings settings, DateTime? lastCapturedAt)
		{
			if (lastCapturedAt is not { } capturedAt)
			{
				return true;
			}

			switch (settings.PodFrequency)
			{
				// With a start date, the next capture is due at the capture day's midnight plus
				// PodInterval days plus the start time of day. Captured at 15:00 with interval 1
				// and start 08:00, it is due from 08:00 the next day.
				case 2: // Every day
					if (settings.PodStartDate == null)
					{
						// Without a start date, the interval is a rolling one of PodInterval days
						// since the last capture.
						return DateTime.UtcNow - capturedAt >= TimeSpan.FromDays(settings.PodInterval);
					}

					return DateTime.UtcNow >= capturedAt.Date.AddDays(settings.PodInterval) + (settings.PodStartDate.Value.TimeOfDay);

				case 3: // Every week
					// At most one capture per UTC day for the weekly frequency.
					if (capturedAt.Date == DateTime.UtcNow.Date)
					{
						return false;
					}

					if (settings.PodStartDate == null)
					{
						return true;
					}

					return DateTime.UtcNow.TimeOfDay >= settings.PodStartDate.Value.TimeOfDay;

				case 0: // Every hour
				case 1: // Every X hours
				default:
					// Unknown frequency values use this same rule, measured in PodInterval hours
					// since the last capture.
					return DateTime.UtcNow - capturedAt >= TimeSpan.FromHours(settings.PodInterval);
			}
		}

		private static bool IsPodStartDateReached(Settings settings)
		{
			if (settings.PodStartDate != null)
			{
				return DateTime.UtcNow >= settings.PodStartDate;
			}

			// PodStartDate null => no time restriction
			return true;
		}

		private static bool IsValidDay(int podFrequency, IReadOnlySet<DayOfWeek> podValidDays)
		{
			const int frequencyEveryWeek = 3;

			// The day filter applies only to the weekly frequency, 3.
			if (podFrequency != frequencyEveryWeek)
				return true;

			// PodValidDays has a list of enabled days => validate if current day is valid
			if (podValidDays.Count > 0)
				return podValidDays.Contains(DateTime.UtcNow.DayOfWeek);

			// PodValidDays list is empty => no day restriction
			return true;
		}

		private static bool IsWithinOperationHours(Domain.AggregateModels.Settings.OperationHours? operationHours)
		{
			if (operationHours == null)
			{
				// If operationHours is not set => no time restriction
				return true;
			}

			var now = DateTime.UtcNow;
			var currentDayTime = now.DayOfWeek switch
			{
				DayOfWeek.Monday => operationHours.Monday,
				DayOfWeek.Tuesday => operationHours.Tuesday,
				DayOfWeek.Wednesday => operationHours.Wednesday,
				DayOfWeek.Thursday => operationHours.Thursday,
				DayOfWeek.Friday => operationHours.Friday,
				DayOfWeek.Saturday => operationHours.Saturday,
				DayOfWeek.Sunday => operationHours.Sunday,
				_ => null
			};

			// A day with no ranges counts as closed, so no capture happens.
			if (currentDayTime == null)
			{
				return false;
			}

			// A zero-padded 24-hour "HH:mm" string sorts like a time under ordinal comparison, and
			// both ends are inclusive. For example, "09:05" falls within "08:00" to "17:30". The
			// times are taken in UTC.
			var currentTime = now.ToString("HH:mm");

			// Check if current time falls within any of the defined operation hour time ranges
			return currentDayTime.Any(daytime =>
				string.Compare(currentTime, daytime.StartTime, StringComparison.Ordinal) >= 0 &&
				string.Compare(currentTime, daytime.StopTime, StringComparison.Ordinal) <= 0);
		}
	}

	/// <summary>
	/// Mediator request with no response value that carries an arbitrary message object.
	/// </summary>
	public class ProcessProofOfPlayStatCommand(object message) : IRequest
	{
		public object Message { get; } = message;
	}
}
