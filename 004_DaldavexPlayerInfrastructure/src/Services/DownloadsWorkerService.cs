/*
 * Downloads pending media, fonts and web app packages on a BackgroundWorker thread and reports
 * their progress and results through mediator commands. CheckDownloadQueueAsync loads pending
 * items into two keyed queues and starts the worker. DoWork drains the media queue first, then the
 * web app queue, in batches taken with Dequeue(10), and fetches signed URLs for each batch before
 * downloading one task at a time. A shared item counter and one reusable progress object turn
 * per-file percentages into overall progress. Completion resets the progress and sends the lists
 * of downloaded ids.
 */
using Daldavex.Player.Application.Commands.Media;
using Daldavex.Player.Application.Commands.WebApps;
using Daldavex.Player.Application.DTOs.Api.Fonts;
using Daldavex.Player.Application.DTOs.Api.Multimedia;
using Daldavex.Player.Application.DTOs.Api.WebApps;
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.DTOs.Media;
using Daldavex.Player.Application.DTOs.WebApps;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Queries.Media;
using Daldavex.Player.Application.Queries.WebApps;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Common.Constants;
using Daldavex.Player.Infrastructure.Tools;
using Mediator;
using System.ComponentModel;

namespace Daldavex.Player.Infrastructure.Services
{
	public class DownloadsWorkerService : IDownloadsWorkerService
	{
		private readonly IDownloadService _downloadService;
		private readonly IFileStorageService _fileStorageService;
		private readonly IFontsService _fontsService;
		private readonly ILoggerService _loggerService;
		private readonly IMediator _mediator;
		private readonly IMultimediaService _multimediaService;
		private readonly IWebAppsApiService _webAppsApiService;

		/// <summary>
		/// Queues keyed by MultimediaId and WebAppId. Whatever stays in them after a run is
		/// downloaded on the next run.
		/// </summary>
		private readonly UniqueQueue<Guid, Multimedia> _pendingMultimediaUniqueQueue;
		private readonly UniqueQueue<Guid, PendingWebApp> _pendingWebAppsUniqueQueue;

		private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker();
		private readonly List<Guid> _downloadedMediaIds = new();
		private readonly List<Guid> _downloadedWebAppIds = new();
		/// <summary>
		/// One instance is reused for every report. ClearDownloadProgress zeroes it when a run
		/// ends.
		/// </summary>
		private readonly DownloadProgressEventArgs _downloadProgressEventArgs = new();
		/// <summary>
		/// One-based position of the item now downloading, counted across media, fonts and web
		/// apps. It is raised before each download and read by ProgressChanged.
		/// </summary>
		private int _actualItemIndex;

		public DownloadsWorkerService(IDownloadService downloadService, IFileStorageService fileStorageService,
			IFontsService fontsService, ILoggerService loggerService, IMultimediaService multimediaService,
			IWebAppsApiService webAppsApiService, IMediator mediator)
		{
			_downloadService = downloadService;
			_fileStorageService = fileStorageService;
			_fontsService = fontsService;
			_loggerService = loggerService;
			_multimediaService = multimediaService;
			_webAppsApiService = webAppsApiService;
			_mediator = mediator;

			_pendingMultimediaUniqueQueue = new UniqueQueue<Guid, Multimedia>(media => media.MultimediaId);
			_pendingWebAppsUniqueQueue = new UniqueQueue<Guid, PendingWebApp>(webApp => webApp.WebAppId);

			InitializeBackgroundWorker();
		}

		public async Task CheckDownloadQueueAsync()
		{
			// Returning while busy means new pending items are only picked up by a later call
			// after the current run has completed.
			if (_backgroundWorker.IsBusy)
				return;

			List<Multimedia> pendingMediaQueue = await _mediator.Send(new GetPendingMultimediaQuery());
			if (pendingMediaQueue.Count > 0)
			{
				_pendingMultimediaUniqueQueue.Enqueue(pendingMediaQueue);
			}

			List<PendingWebApp> pendingWebAppsQueue = await _mediator.Send(new GetPendingWebAppsQuery());
			if (pendingWebAppsQueue.Count > 0)
			{
				_pendingWebAppsUniqueQueue.Enqueue(pendingWebAppsQueue);
			}

			if (_pendingMultimediaUniqueQueue.Count > 0 || _pendingWebAppsUniqueQueue.Count > 0)
			{
				// The total is fixed when the run starts and is the divisor for GlobalProgress.
				_downloadProgressEventArgs.TotalItems = _pendingMultimediaUniqueQueue.Count + _pendingWebAppsUniqueQueue.Count;
				_backgroundWorker.RunWorkerAsync();
			}
		}

		private void InitializeBackgroundWorker()
		{
			_backgroundWorker.DoWork += BackgroundWorker_DoWork;
			_backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
			_backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
			_backgroundWorker.WorkerReportsProgress = true;
		}

		/// <summary>
		/// DoWork is synchronous, so the async batch loops are blocked on with Wait(). Media and
		/// fonts always finish before any web app starts.
		/// </summary>
		private void BackgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
		{
			_loggerService.Debug("Downloading media...");
			_downloadedMediaIds.Clear();
			_downloadedWebAppIds.Clear();
			// The start notice is sent without awaiting, so it does not delay the downloads.
			_ = Task.Run(async () =>
			{
				await _mediator.Send(new NotifyMediaDownloadStartedCommand());
			});

			var worker = sender as BackgroundWorker;
			ProcessMediaInQueueAsync(worker).Wait();
			ProcessWebAppsInQueueAsync(worker).Wait();
		}

		private void BackgroundWorker_ProgressChanged(object? sender, ProgressChangedEventArgs e)
		{
			_downloadProgressEventArgs.ActualIndex = _actualItemIndex;
			_downloadProgressEventArgs.ActualItemProgress = e.ProgressPercentage;
			// The finished items give a base percentage, and the current file's percent is scaled
			// to one item's share. For example, with TotalItems 4, item 2 at 50% gives 100·(1/4) +
			// 50/4 = 37.5, which the int cast truncates to 37.
			_downloadProgressEventArgs.GlobalProgress = (int)((100.0 * ((_actualItemIndex - 1) / (double)_downloadProgressEventArgs.TotalItems)) +
				((double)e.ProgressPercentage / _downloadProgressEventArgs.TotalItems));

			_loggerService.Debug(_downloadProgressEventArgs.ToString());

			// Each notice carries its own copy, so later reports or the completion reset do not
			// change it while it is sent.
			var progress = new DownloadProgressEventArgs
			{
				ActualIndex = _downloadProgressEventArgs.ActualIndex,
				TotalItems = _downloadProgressEventArgs.TotalItems,
				ActualItemProgress = _downloadProgressEventArgs.ActualItemProgress,
				GlobalProgress = _downloadProgressEventArgs.GlobalProgress
			};
			_ = Task.Run(async () =>
			{
				await _mediator.Send(new NotifyMediaDownloadProgressCommand(progress));
			});
		}

		private void BackgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
		{
			ClearDownloadProgress();

			// The lists are copied before the fire-and-forget send, so the clear below cannot
			// empty what the command carries. _downloadedWebAppIds is not cleared here; DoWork
			// clears it when the next run starts.
			List<Guid> downloadedMediaIds = _downloadedMediaIds.ToList();
			List<Guid> downloadedWebAppIds = _downloadedWebAppIds.ToList();
			_ = Task.Run(async () =>
			{
				await _mediator.Send(new NotifyMediaDownloadCompletedCommand(downloadedMediaIds, downloadedWebAppIds));
			});

			_downloadedMediaIds.Clear();
			_loggerService.Debug("Download completed!");
		}

		private void ClearDownloadProgress()
		{
			_downloadProgressEventArgs.GlobalProgress = 0;
			_downloadProgressEventArgs.TotalItems = 0;
			_downloadProgressEventArgs.ActualItemProgress = 0;
			_downloadProgressEventArgs.ActualIndex = 0;
			_actualItemIndex = 0;
		}

		private async Task ProcessMediaInQueueAsync(BackgroundWorker? worker)
		{
			while (_pendingMultimediaUniqueQueue.Count > 0)
			{
				// Items are removed from the queue as soon as they are taken. A batch that fails
				// at the API is therefore not retried unless a later query returns it again.
				IEnumerable<Multimedia> mediaItemsToDownload = _pendingMultimediaUniqueQueue.Dequeue(10);
				List<Multimedia> mediaList = mediaItemsToDownload.ToList();

				// An empty batch ends the loop, so it cannot spin while Count stays positive.
				if (!mediaList.Any())
					break;

				// Items whose MediaType contains "font" are requested from the fonts service by
				// name. All other items are requested from the multimedia service by id.
				List<MediaRequest> mediaRequests = mediaList
					.Where(media => !media.MediaType.Contains("font"))
					.Select(media => new MediaRequest(media.MultimediaId)).ToList();

				if (mediaRequests.Count > 0)
				{
					try
					{
						List<SignedMediaResourceResponse> signedMedia = await _multimediaService.GetMediaResourcesAsync(mediaRequests);

						foreach (var downloadTask in signedMedia.Select(media => new DownloadTask()
						{
							Id = media.MultimediaId,
							Url = media.Url,
							Name = media.Name,
							Extension = media.Extension,
							Md5 = media.Md5,
							Length = media.Length,
							DownloadPath = Path.Combine(_fileStorageService.GetMediaDirectory(), media.FullName.Trim()),
						})) 
						{
							// The counter advances per signed response, so progress follows what
							// the service returned rather than what was queued.
							_actualItemIndex++;
							await DownloadAsync(downloadTask, worker);							
						}
					}
					catch (ApiException apiException)
					{
						// An ApiException from fetching signed URLs ends the whole media loop. The
						// fonts in this batch are skipped, and later batches stay queued for the
						// next run.
						_loggerService.Warn("Error downloading media", apiException);
						break;
					}
				}

				List<FontRequest> fontRequests = mediaList
					.Where(media => media.MediaType.Contains("font"))
					.Select(media => new FontRequest(media.Name)).ToList();

				if (fontRequests.Count > 0)
				{
					try
					{
						List<SignedFontResourceResponse> signedFonts = await _fontsService.GetFontResourcesAsync(fontRequests);

						foreach (var downloadTask in signedFonts.Select(font => new DownloadTask()
						{
							Id = font.MultimediaId,
							Url = font.Url,
							Name = font.Name,
							Extension = font.Extension,
							Md5 = font.Md5,
							Length = font.Length,
							DownloadPath = Path.Combine(_fileStorageService.GetMediaDirectory(), font.FullName.Trim()),
						}))
						{
							_actualItemIndex++;
							await DownloadAsync(downloadTask, worker);
						}
					}
					catch (ApiException apiException)
					{
						// As with media, a font lookup failure stops all remaining media and font
						// batches for this run.
						_loggerService.Warn("Error downloading fonts", apiException);
						break;
					}
				}
			}
		}

		private async Task ProcessWebAppsInQueueAsync(BackgroundWorker? worker)
		{
			while (_pendingWebAppsUniqueQueue.Count > 0)
			{
				List<PendingWebApp> pendingWebApps = _pendingWebAppsUniqueQueue.Dequeue(10).ToList();

				if (!pendingWebApps.Any())
					break;

				try
				{
					List<SignedWebAppResourceResponse> signedWebApps = await _webAppsApiService
					.GetWebAppResourcesAsync(pendingWebApps.Select(webApp => webApp.WebAppId).ToList());

					// Web app packages are checked with SHA256, while media uses the default
					// algorithm of DownloadTask. They are saved as a zip at the path the file
					// storage service gives for that id.
					foreach (var downloadTask in signedWebApps.Select(webApp => new DownloadTask()
					{
						Id = webApp.Id,
						Url = webApp.Url,
						Name = string.Empty,
						Extension = ".zip",
						Md5 = webApp.Hash,
						HashAlgorithm = FileHashAlgorithm.SHA256,
						Length = webApp.Length,
						DownloadPath = _fileStorageService.GetWebAppZipPath(webApp.Id)
					}))
					{
						_actualItemIndex++;
						await DownloadWebAppAsync(downloadTask, worker);
					}
				}
				catch (ApiException apiException)
				{
					// Only the signed-URL lookup can reach this catch, because DownloadWebAppAsync
					// handles its own exceptions.
					_loggerService.Warn("Error downloading webapps", apiException);
					break;
				}
			}
		}

		/// <summary>
		/// Sends a success notice and records the id when the download completes. It sends a
		/// failure notice when the download fails and sends nothing in any other state. Exceptions
		/// are logged and swallowed so the rest of the batch continues.
		/// </summary>
		private async Task DownloadWebAppAsync(DownloadTask downloadTask, BackgroundWorker? worker)
		{
			// Each percentage the download service reports goes through ReportProgress and raises
			// ProgressChanged.
			var reportProgress = new Action<int>(worker.ReportProgress);
			try
			{
				DownloadProgressTask progress = await _downloadService.DownloadAsync(downloadTask, reportProgress);

				if (progress.IsCompleted)
				{
					await _mediator.Send(new NotifyWebAppDownloadResultCommand()
					{
						WebAppId = downloadTask.Id,
						Success = true
					});
					// The id is recorded only after the success notice has been awaited.
					_downloadedWebAppIds.Add(downloadTask.Id);
				}
				else if (progress.IsFailed)
				{
					await _mediator.Send(new NotifyWebAppDownloadResultCommand()
					{
						WebAppId = downloadTask.Id,
						Success = false
					});
				}
			}
			catch (Exception ex)
			{
				_loggerService.Error("Downloading pending webapp", ex);
			}
		}

		/// <summary>
		/// This is the media and font counterpart of DownloadWebAppAsync. It sends
		/// NotifyDownloadResultCommand and collects ids into _downloadedMediaIds. Its catch keeps
		/// one failing file from stopping the batch loop.
		/// </summary>
		private async Task DownloadAsync(DownloadTask downloadTask, BackgroundWorker? worker)
		{
			var reportProgress = new Action<int>(worker.ReportProgress);
			try
			{
				DownloadProgressTask progress = await _downloadService.DownloadAsync(downloadTask, reportProgress);

				if (progress.IsCompleted)
				{
					await _mediator.Send(new NotifyDownloadResultCommand()
					{
						MultimediaId = downloadTask.Id,
						Success = true
					});
					_downloadedMediaIds.Add(downloadTask.Id);
				}
				else if (progress.IsFailed)
				{
					await _mediator.Send(new NotifyDownloadResultCommand()
					{
						MultimediaId = downloadTask.Id,
						Success = false
					});
				}
			}
			catch (Exception ex)
			{
				// Errors from the download service or the result notice end up here, not in the
				// ApiException handlers of the batch loop.
				_loggerService.Error("Downloading pending multimedia", ex);
			}
		}
	}
}
